/*
 * Moves its object in a straight line from one point to another over flyTime, then toward a third
 * point over disappearTime while fading the first child renderer's alpha, then destroys it.
 * SetPositions must be called before it starts moving.
 */
using UnityEngine;

public class FlyToTarget : MonoBehaviour {
	public float flyTime = 3f;
	public float disappearTime = 1f;

	private Vector3 fromPos;
	private Vector3 toPos;
	private Vector3 disappearPos;
	private float timer;

	public void SetPositions(Vector3 from, Vector3 to, Vector3 disappear) {
		fromPos = from;
		toPos = to;
		disappearPos = disappear;
	}

	void Start()
	{
		timer = 0;
	}

	void Update () {
		timer += Time.deltaTime;
		if (timer < flyTime) {
			transform.position = Vector3.Lerp(fromPos, toPos, timer / flyTime);
		}
		else if (timer < flyTime + disappearTime) {
			// With flyTime 3 and disappearTime 1, at 3.5 s the object is halfway to the disappear
			// point with alpha 0.5.
			transform.position = Vector3.Lerp(toPos, disappearPos, (timer - flyTime) / disappearTime);

			Renderer mRenderer = GetComponentInChildren<Renderer>();
			if (mRenderer && mRenderer.material.HasProperty("_Color")) {
				Color color = mRenderer.material.color;
				mRenderer.material.color = new Color(color.r, color.g, color.b, 1 - (timer - flyTime) / disappearTime);
			}
		}
		else {
			Destroy(this.gameObject);
		}
	}
}
