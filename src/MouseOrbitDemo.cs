/*
 * Orbits this object around a target under mouse control. Start seeds yaw and pitch from the
 * current rotation. Each LateUpdate adds the mouse deltas to those angles, clamps the pitch, and
 * places the object at a fixed distance behind the target along the new rotation.
 */
using UnityEngine;

public class MouseOrbitDemo : MonoBehaviour
{
    
    public Transform target;
    public float distance = 8.0f;
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;
    public float yMinLimit = -90f;
    public float yMaxLimit = 90f;
    float x = 0.0f;
    float y = 0.0f;
    // Use this for initialization
    void Start()
    {
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
        // eulerAngles read back lie in 0..360; a pitch above 180 is a negative one.
        y = angles.x > 180 ? angles.x - 360 : angles.x;

		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
    }
    void LateUpdate()
    {
        if (target)
        {
            // The 0.02f factor scales the axis reading. A Mouse X of 1 with xSpeed 250 adds 5
            // degrees of yaw in that frame.
            x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
            y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            // Rotating (0, 0, -distance) puts the object distance units back along its own forward
            // axis from the target, so it always faces the target.
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

            transform.rotation = rotation;
            transform.position = position;

        }
    }
    
    static float ClampAngle (float angle, float min, float max) {
		// Only one turn is unwrapped before the clamp, and the clamp has the final say.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
