/*
 * Every frame, sizes and places a see-through orange cube (its own collider disabled) under this
 * object to match its BoxCollider. A click logs a click counter together with the object's
 * hierarchy path.
 */
using UnityEngine;

public class ShowCollider : MonoBehaviour
{
	public GameObject cube;
	/// <summary>
	/// Static, so the count is shared by every instance and keeps growing across all clicked
	/// objects.
	/// </summary>
	static int index = 0;

	void Update ()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		
		if (box == null)
			return;

		if (cube == null)
		{
			cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
			cube.layer = gameObject.layer;
			cube.renderer.material.color = new Color(1f, 0.4f, 0f, 0.4f);
			cube.renderer.material.shader = Shader.Find("Transparent/Diffuse");
			cube.transform.parent = transform;
			cube.collider.enabled = false;
		}
			
		Transform t = cube.transform;
		t.localPosition = box.center;
		t.localScale = box.size;
	}

    void OnClick()
    {
        ++index;
        NGUIDebug.Log(index.ToString() + NGUITools.GetHierarchy(gameObject));
    }
}
