/*
 * Scrolls a UITexture's material offset by offsetPerSec per second, and resets the offset to zero
 * on enable and disable.
 */
using UnityEngine;


[RequireComponent (typeof(UITexture))]
public class UITextureUV : MonoBehaviour
{
	private UITexture uit;
	public Vector2 offsetPerSec = Vector2.one;

	void Awake ()
	{
		uit = GetComponent<UITexture> ();
	}

	void OnEnable ()
	{
		uit.material.mainTextureOffset = Vector2.zero;
	}

	void OnDisable ()
	{
		uit.material.mainTextureOffset = Vector2.zero;
	}

	void FixedUpdate ()
	{
		if (uit.material != null) {
			Vector2 offset = uit.material.mainTextureOffset;
			// Inside FixedUpdate, deltaTime is the fixed step, so (1,1) shifts one full texture
			// width and height per second.
			offset += offsetPerSec * Time.deltaTime;
			uit.material.mainTextureOffset = offset;
		}
	}
}
