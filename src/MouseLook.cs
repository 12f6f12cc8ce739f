/*
 * Rotates the attached object from mouse movement each frame: yaw and pitch together, yaw only or
 * pitch only, with pitch kept between minimumY and maximumY.
 */
using UnityEngine;

// Camera-Control/Mouse Look
// Make the game object rotate based on the axes
[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{

	public enum RotationAxes
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}

	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15f;
	public float sensitivityY = 15f;
	
	public float minimumX = -360f;
	public float maximumX = 360f;
	
	public float minimumY = -60f;
	public float maximumY = 60f;
	
	/// <summary>
	/// Accumulated pitch, kept separately because localEulerAngles reads back in 0 to 360 and would
	/// break the clamp.
	/// </summary>
	private float rotationY = 0f;

	void Update ()
	{
		if (axes == RotationAxes.MouseXAndY)
		{
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
			
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			// Pitch is negated so that moving the mouse up tilts the view up; e.g. axis 2 at
			// sensitivity 15 adds 30 degrees, capped at 60.
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
        }
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	void Start ()
	{
		// Stops physics from turning the body against the mouse.
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
