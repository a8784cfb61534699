// Replacement of FXMaker's NcBillboard: turns its object to face the camera each frame, optionally spinning it.
using UnityEngine;

/// <summary>
/// Each frame the object looks the way the camera (cam, else Camera.main) looks. In ROTATE mode it
/// spins instead about its own m_RatationAxis (the Y axis, the only one); with stopWhenFaceCamera set,
/// the spin stops once the object faces the camera and it stays facing it.
/// </summary>
public class NcBillboard : MonoBehaviour
{
	public enum ROTATION
	{
		NONE,
		ROTATE
	}

	public enum AXIS
	{
		Y
	}

	private const float RotationDegreesPerSecond = 90f;

	public Camera cam;
	public bool stopWhenFaceCamera;
	public ROTATION m_RatationMode = ROTATION.NONE;
	public AXIS m_RatationAxis = AXIS.Y;

	private void Update()
	{
		Camera c = cam != null ? cam : Camera.main;
		if (c == null)
		{
			return;
		}
		Vector3 camForward = c.transform.forward;
		Quaternion facing = Quaternion.LookRotation(camForward);
		if (m_RatationMode == ROTATION.ROTATE)
		{
			float step = RotationDegreesPerSecond * Time.deltaTime;
			if (stopWhenFaceCamera && Vector3.Angle(transform.forward, camForward) <= step)
			{
				transform.rotation = facing;
			}
			else
			{
				transform.rotation = transform.rotation * Quaternion.Euler(new Vector3(0f, step, 0f));
			}
		}
		else
		{
			transform.rotation = facing;
		}
	}
}
