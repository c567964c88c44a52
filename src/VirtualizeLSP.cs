/*
 * Runs a loading screen that survives scene changes: a button handler sets SLControl.scenenum and
 * starts an async load, and FixedUpdate advances a displayed percentage that is only loosely tied
 * to the real progress. Scene activation is held back until the display reaches 100 and Unity
 * reports 0.9 progress. After the load is done, the object hides and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VirtualizeLSP : MonoBehaviour
{
    /// <summary>
    /// 异步加载场景
    /// </summary>
    AsyncOperation asyncOperation;
    AsyncOperation asyncUnload;

    /// <summary>
    /// 展示文本框
    /// </summary>
    public Text loading;
    /// <summary>
    /// 展示值
    /// </summary>
    private float showval = 0;

    /// <summary>
    /// 更新时间
    /// </summary>
    const float UpdateTime = 0.01f;
    /// <summary>
    /// 上次时间
    /// </summary>
    float lastTime = 0.0f;

    /// <summary>
    /// 加载条
    /// </summary>
    public Slider slider;

    void Start()
    {
        // The object has to outlive the load so that FixedUpdate can finish the bar and release
        // activation.
        DontDestroyOnLoad(this.gameObject);
        this.slider.value = 0;
    }
    private void OnGUI()
    {
    }
    IEnumerator loadScene(string sceneName)
    {
        // Started through StartCoroutine with the method name as a string, so the name there must
        // match this method.
        asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        yield return asyncOperation;
    }

    //一键返回主菜单键的点击回调函数
    public void OnClickReturnStartMenu()
    {
        SLControl.scenenum = 0;
        this.showval = 0;
        StartCoroutine("loadScene", "sceneStartMenu");
    }



    //第一个按钮，主页面点击触发关卡1的无存储加载
    public void OnClickStartChangeScene()
    {
        SLControl.scenenum = 2;
        this.showval = 0;
        StartCoroutine("loadScene", "sceneMystery_Charpter2");
    }
    //第二个按钮，主页面点击触发关卡2的无存储加载
    public void OnClickStartChangeScene2Cpt1()
    {
        SLControl.scenenum = 1;
        this.showval = 0;
        StartCoroutine("loadScene", "sceneMystery_Charpter1_child");
    }

    void FixedUpdate()
    {
        if (asyncOperation != null)
        {
            // This is set false on every step so activation stays held; the check at the end of
            // FixedUpdate runs later in the same step and can turn it on.
            asyncOperation.allowSceneActivation = false;
        }
        //异步场景加载完成时可执行取消加载操作--显示的进度人为控制
        if (asyncOperation != null && !asyncOperation.isDone && showval < 100)
        {
            // The counter rises by at most one point per physics step (limited further by
            // UpdateTime) up to 90 while real progress is under 0.9. If the load has not reached
            // 0.9 by then, the bar waits at 90. Once it has, the else branch carries the counter
            // on to 100.
            if (Time.time - this.lastTime >= UpdateTime && this.asyncOperation.progress < 0.9f && showval < 90)
            {
                this.lastTime = Time.time;
                this.showval += 1;
                this.loading.text = showval.ToString("#00") + "% ";
                this.slider.value = showval / 100;
            }
            else
            {
                if (Time.time - this.lastTime >= UpdateTime && this.asyncOperation.progress >= 0.9f)
                {
                    this.lastTime = Time.time;
                    this.showval += 1;
                    this.loading.text = showval.ToString("#00") + "% ";
                    this.slider.value = showval / 100;
                }
            }
        }
        else if (asyncOperation != null && asyncOperation.isDone && this.gameObject.activeSelf)
        {
            // Once the new scene is active, the loader hides and removes itself.
            loading.text = "100.00%";
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
        }
        // Activation requires exactly 100, so even an instant load shows the bar counting from 0
        // to 100 one point at a time.
        if (showval == 100 && this.asyncOperation.progress >= 0.9f)
        {
            asyncOperation.allowSceneActivation = true;
        }

    }
}
