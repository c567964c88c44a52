/*
 * Animates an object zooming out of the clicked item back to its resting place. Start stores
 * effectObject's resting position, and OnClickStartEffect arms the effect. In FixedUpdate, the
 * first step jumps to clickObject's position at 0.1 scale and shows MaskIm. Later steps inside a
 * time window move and grow the object with input blocked.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 放缩效果插件
/// start为出现即执行，执行完毕后start要手动改为false
/// clickObject 为点击时效果出现的位置
/// effectObject 为实际想要变成放缩效果的物品
/// mvspeed为移动速度
/// slspeed为放大速度
/// </summary>
public class ScaleEffect : MonoBehaviour {
    public GameObject effectObject;
    public GameObject clickObject;
    public GameObject MaskIm;
    public float dultime = 0.30f;
    public float mvspeed = 50;
    public float slspeed = 1.2f;

    public Vector3 oripos;
    public bool start;
    public bool moving = false;
    public float ltime = 0;
    
	void Awake () {
		
	}
    private void Start()
    {
        oripos = effectObject.transform.localPosition;
        MaskIm.SetActive(false);
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step. At 0.02 s the window is (0.3 + 0.1) *
    /// 1.2 = 0.48 s.
    /// </summary>
    void FixedUpdate () {
		if (start&&!moving)
        {
            MaskIm.SetActive(true);
            effectObject.transform.localPosition= clickObject.transform.localPosition;
            effectObject.transform.localScale = new Vector3(0.1f, 0.1f, 1);
            moving = true;
            ltime = Time.time;
        }
        else if(start &&moving && (Time.time-ltime)<(dultime+0.1f)*(60*Time.deltaTime))
        {
            CanvasGroup canvasGroup= effectObject.GetComponent<CanvasGroup>();
            if(canvasGroup==null)
            {
                effectObject.AddComponent<CanvasGroup>();
                canvasGroup = effectObject.GetComponent<CanvasGroup>();
            }
            if (canvasGroup != null)
            {
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
            Image image = effectObject.GetComponent<Image>();
            if (image != null)
            {
                image.raycastTarget = false;
            }
            // MoveTowards moves at most mvspeed units per step.
            effectObject.transform.localPosition = Vector3.MoveTowards(effectObject.transform.localPosition, oripos, mvspeed);
            if (effectObject.transform.localScale.x <= slspeed)
            {
                // Each step adds slspeed * step / dultime, which is 1.2 * 0.02 / 0.3 = 0.08.
                // Starting from 0.1, the scale passes 1.2 after 14 steps, and the next step
                // restores input and hides the mask.
                effectObject.transform.localScale = new Vector3(effectObject.transform.localScale.x + slspeed * Time.deltaTime / dultime, effectObject.transform.localScale.y + slspeed * Time.deltaTime / dultime, 1);
            }
            else
            {
                if (canvasGroup != null)
                {
                    canvasGroup.interactable = true;
                    canvasGroup.blocksRaycasts = true;
                }
                if (image != null)
                {
                    image.raycastTarget = true;
                }
                MaskIm.SetActive(false);
            }
        }
        
    }

    public void OnClickStartEffect()
    {
        start = true;
        // Clearing moving makes the next FixedUpdate restart from the first step, even
        // mid-animation.
        moving = false;
    }
}
