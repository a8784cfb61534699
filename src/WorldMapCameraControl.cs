/*
 * Pans the world-map camera by dragging with pointer 0. Each held frame moves the camera against
 * the pointer's movement since the previous frame, and press and release only reset the stored
 * position. Start caches the background collider's bounds, and CheckBorderline tests whether a
 * screen-edge midpoint ray hits something on the UI layer.
 */
using UnityEngine;

public class WorldMapCameraControl : MonoBehaviour
{
    public float translationSpeed = 1f;

    public enum BorderLine
    {
        LEFT,
        RIGHT,
        TOP,
        BOTTOM,
    }

    private Bounds m_bgBound;
    public GameObject BackGroudObj;

    // Use this for initialization
    void Start()
    {
        // Reads the collider of BackGroudObj, so that object needs a collider when Start runs.
        m_bgBound = BackGroudObj.collider.bounds;
    }


    /// <summary>
    /// Pointer position from the previous frame; resetting it on press keeps the first held frame
    /// from jumping by the distance since the last drag.
    /// </summary>
    Vector2 LastMousePos;


    // Update is called once per frame
    void LateUpdate()
    {
        if (GameInput.OnPressed(0))
        {
            LastMousePos = GameInput.GetMousePoint(0);
        }
        else if (GameInput.OnHeld(0))
        {
            float dx = GameInput.GetMousePoint(0).x - LastMousePos.x;
            float dy = GameInput.GetMousePoint(0).y - LastMousePos.y;

            // Scales the pixel delta to a 1024 by 768 reference so the same fraction of the screen
            // gives the same speed on any resolution. It is then multiplied by frame time and
            // subtracted, so the content follows the pointer. A 100-pixel drag on a 2048-wide
            // screen gives 50, and at a 0.02-second frame the camera x moves by -1.
            var movePos = new Vector3((dx * 1024f / Screen.width), (dy * 768f / Screen.height), 0);
            this.transform.position -= movePos * Time.deltaTime;

            LastMousePos = GameInput.GetMousePoint(0);
        }
        else if (GameInput.OnReleased(0))
        {
            LastMousePos = GameInput.GetMousePoint(0);
        }
    }

    /// <summary>
    /// Casts a camera ray from the midpoint of the chosen screen edge and returns true when it hits
    /// any collider on Global.LAYER_UI. Screen.height / 2 and Screen.width / 2 are integer
    /// divisions.
    /// </summary>
    bool CheckBorderline(BorderLine type)
    {
        Vector3 pos = Vector3.zero;
        switch (type)
        {
            case BorderLine.LEFT:
                pos = new Vector3(0, Screen.height / 2);
                break;
            case BorderLine.RIGHT:
                pos = new Vector3(Screen.width, Screen.height / 2);
                break;
            case BorderLine.TOP:
                pos = new Vector3(Screen.width / 2, 0);
                break;
            case BorderLine.BOTTOM:
                pos = new Vector3(Screen.width / 2, Screen.height);
                break;
        }
        RaycastHit hitinfo;
        Ray ray = this.camera.ScreenPointToRay(pos);
        if (Physics.Raycast(ray, out hitinfo, float.PositiveInfinity, 1 << Global.LAYER_UI))
            return true;
        return false;
    }
}
