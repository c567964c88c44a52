using UnityEngine;
/*
音效播放器控制脚本
*/
public class MusicControl : MonoBehaviour
{
    public AudioSource aus;//audiosource组件
    public AudioClip[] clips;//音效片段

    //背景音源
    public GameObject bgmObject;

    // Awake的优先级高于start
    void Awake()
    {
        aus = this.GetComponent<AudioSource>();
        aus.volume = SLControl.yxMusicVolume;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Volumes are re-read every frame, so a settings change applies at once.
        aus.volume = SLControl.yxMusicVolume;
        if (this.bgmObject != null)
        {
            this.bgmObject.GetComponent<AudioSource>().volume = SLControl.bgMusicVolume;
        }
    }
    //按索引播放对应的音效
    public void playSoundEffectbn(int i)
    {
        // Any index out of range plays nothing, including the default -1 used by callers.
        if (i >= 0 && i < clips.Length)
        {
            // Assigning a clip replaces any sound already playing on this one source.
            aus.clip = clips[i];
            aus.Play();
        }


    }
}
