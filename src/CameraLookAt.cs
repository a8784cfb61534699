using UnityEngine;

/// <summary>
/// This code is used to target an object to look at, which can be customized to suit each camera.
/// </summary>

public class CameraLookAt : MonoBehaviour
{
	public GameObject lookObj;
	
	void Start () { LookAt(); }

	/// <summary>
	/// Every so often refresh the look-target of the camera in case the object moves.
	/// Doing this every 10th frame should be more than enough to offset the loss in precision.
	/// </summary>

	void LateUpdate ()
	{
		// The target is refreshed every 10th frame only, so a moving target can lag by up to nine
		// frames.
		if (Time.frameCount % 10 == 0) LookAt();
	}

	/// <summary>
	/// Look at our target object.
	/// </summary>

	void LookAt ()
	{
		// Nothing happens without a target or a camera component.
		if (lookObj && camera) camera.transform.LookAt(lookObj.transform);
	}
}
