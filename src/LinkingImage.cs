/*
 * 旋转
 * */


using UnityEngine;

public class LinkingImage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }
    //匀速自旋
    void FixedUpdate()
    {
        // Spins clockwise at 300 degrees per second. Inside FixedUpdate, Time.deltaTime is the
        // fixed step.
        this.transform.localEulerAngles = new Vector3(0, 0, this.transform.localEulerAngles.z - 300 * Time.deltaTime);
    }

}
