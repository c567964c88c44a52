/*
 * Swaps which of the two road objects is active. Each method hides one road and shows the other.
 */
using UnityEngine;

/// <summary>
/// 道路方向：两条路同一时间只显示一条
/// </summary>
public class roadCtrl : MonoBehaviour
{
    public GameObject leftroad;
    public GameObject rightroad;

    public void Left2Right()
    {
        leftroad.SetActive(false);
        rightroad.SetActive(true);
    }

    public void Right2Left()
    {
        rightroad.SetActive(false);
        leftroad.SetActive(true);
    }
}
