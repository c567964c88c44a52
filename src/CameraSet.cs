using UnityEngine;

public class CameraSet : MonoBehaviour
{
    // Start is called before the first frame update
    private Camera thiscamera;
    void Start()
    {
        // Needs a Camera on the same GameObject; GetComponent returns null without one, and the
        // next line then throws.
        thiscamera = GetComponent<Camera>();
        thiscamera.orthographic = true;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
