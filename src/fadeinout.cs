/*
 * Moves a CanvasGroup's alpha toward a target in each Update. The most recent Awake becomes the
 * static instance.
 */
using UnityEngine;

/// <summary>
/// 全屏遮罩的淡入淡出：fadeinset使遮罩从不透明渐隐（之后不再挡住点击），fadeoutset反之
/// </summary>
public class fadeinout : MonoBehaviour
{
    public static fadeinout instance;
    public float fadetime = 0.5f;
    private CanvasGroup cg;
    private float target;
    private bool fading;

    void Awake()
    {
        instance = this;
        cg = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        if (!fading) return;
        float step = Time.deltaTime / fadetime;
        // Alpha moves by deltaTime/fadetime per frame and is clamped at the target. For example,
        // 0.02 s frames with fadetime 0.5 take 25 frames. On arrival the fade stops, and raycasts
        // stay blocked only if the target is above 0.
        cg.alpha = target > cg.alpha ? System.Math.Min(target, cg.alpha + step) : System.Math.Max(target, cg.alpha - step);
        if (cg.alpha == target)
        {
            fading = false;
            cg.blocksRaycasts = target > 0;
        }
    }

    public void fadeinset()
    {
        StartFade(1, 0);
    }

    public void fadeoutset()
    {
        StartFade(0, 1);
    }

    private void StartFade(float from, float to)
    {
        cg.alpha = from;
        target = to;
        cg.blocksRaycasts = true;
        fading = true;
    }
}
