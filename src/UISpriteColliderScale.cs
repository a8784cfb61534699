/*
 * Sets the BoxCollider's x and y to colliderScale times the size recorded in Start, applied on the
 * first Update after each enable; z keeps its current value.
 */
using UnityEngine;


public class UISpriteColliderScale : MonoBehaviour 
{
    bool needScale = false;
    public float colliderScale = 1f;
    Vector3 originScale = Vector3.one;

    void Start()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            originScale = box.size;
        }
    }

    /// <summary>
    /// The rescale is deferred to Update because OnEnable runs before Start has recorded the
    /// original size.
    /// </summary>
    void OnEnable() { needScale = true; }

    void Update()
    {
        if (needScale)
        {
            needScale = false;

            RescaleCollider();
        }
    }

    /// <summary>
    /// Re-scale the attached collider.
    /// </summary>

    public void RescaleCollider ()
    {
        RescaleCollider(gameObject, colliderScale);
    }

    /// <summary>
    /// Re-scale the collider on the specified game object.
    /// </summary>

    public void RescaleCollider (GameObject go, float scale)
    {
        // Adds a widget collider when go has none; the recorded size belongs to this component's
        // object, even when go is another object.
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = NGUITools.AddWidgetCollider(go);

        float z = box.size.z;
        // Scaling always starts from the recorded size, so repeated calls do not compound.
        // Example: 100×40 at scale 1.5 gives 150×60.
        Vector3 originScale_Scale = originScale;
        originScale_Scale *= scale;
        box.size = new Vector3(originScale_Scale.x, originScale_Scale.y, z);
    }
}
