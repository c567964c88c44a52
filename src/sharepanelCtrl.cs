/*
 * Slides the object in FixedUpdate between its Awake position and showpos. The click handlers only
 * set the direction and start the move, so the object must already be active for anything to
 * happen.
 */
using UnityEngine;

/// <summary>
/// 分享面板的滑入滑出：OnClickStartMove滑到showpos，OnClickStartBack滑回原位后隐藏
/// </summary>
public class sharepanelCtrl : MonoBehaviour
{
    public Vector3 showpos;
    public float speed = 100;
    private Vector3 oripos;
    private bool moving;
    private bool back;

    void Awake()
    {
        oripos = transform.localPosition;
    }

    void FixedUpdate()
    {
        if (!moving) return;
        Vector3 target = back ? oripos : showpos;
        // speed is a distance per FixedUpdate step, not per second. The move ends once MoveTowards
        // lands exactly on the target.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed);
        if (transform.localPosition == target)
        {
            moving = false;
            if (back)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void OnClickStartMove()
    {
        back = false;
        moving = true;
    }

    public void OnClickStartBack()
    {
        back = true;
        moving = true;
    }
}
