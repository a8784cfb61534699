/*
 * Gives one pointer API over Unity Input. On Android and iPhone, idx selects a touch. On other
 * platforms, idx is passed to the mouse-button calls and key queries are live. An out-of-range
 * touch index yields false, Global.InvalidPosition, zero or -1 rather than an exception.
 */
using UnityEngine;

public class GameInput {

    public static bool OnHeld(int idx)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                if (idx < Input.touchCount)
                {
                    // Began is excluded, so on the first frame of a touch only OnPressed reports
                    // it.
                    return Input.GetTouch(idx).phase == TouchPhase.Moved
                     || Input.GetTouch(idx).phase == TouchPhase.Stationary;
                }
                return false;

         default:
                return Input.GetMouseButton(idx);
        }
    }

    public static int GetInputCount()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                return Input.touchCount;

            default:
                // Desktop always reports one pointer, even with no button down.
                return 1;
        }        
    }

    public static bool OnPressed(int idx)
    {
 
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                if (idx < Input.touchCount)
                {
                    return Input.GetTouch(idx).phase == TouchPhase.Began;
                }
                return false;

            default:
                return Input.GetMouseButtonDown(idx);
        }
    }

    public static bool OnReleased(int idx)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                if (idx < Input.touchCount)
                {
                    // Only Ended counts; a touch that ends as Canceled is never reported as
                    // released.
                    return Input.GetTouch(idx).phase == TouchPhase.Ended;
                }
                return false;

            default:
                return Input.GetMouseButtonUp(idx);
        }
    }

    public static bool OnKeyPressed(KeyCode _key)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                // Keyboard queries always return false on mobile.
                return false;

            default:
                return Input.GetKeyDown(_key);
        }
    }

    public static bool OnKeyReleased(KeyCode _key)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                return false;

            default:
                return Input.GetKeyUp(_key);
        }
    }



    public static Vector2 GetMousePoint(int idx)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:          
                if (idx < Input.touchCount)
                {
                    return Input.GetTouch(idx).position;
                }
                // Asking for a touch that does not exist returns the shared invalid-position
                // marker, so callers must compare against it.
                return Global.InvalidPosition;

        default:
                return Input.mousePosition;
        }
    }

    public static Vector2 GetTouchDeltaPosition(int idx)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                if (idx < Input.touchCount)
                {
                    return Input.GetTouch(idx).deltaPosition;
                }
                return Global.InvalidPosition;

            default:
                // Desktop has no per-touch delta and returns zero.
                return Vector2.zero;
        }
    }

    public static float GetTouchDeltaTime(int idx)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                if (idx < Input.touchCount)
                {
                    return Input.GetTouch(idx).deltaTime;
                }
                return 0.0f;

         default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Touch indices shift when other fingers lift, so this maps a stable fingerId to its current
    /// index, or to -1 when it is absent or on desktop.
    /// </summary>
    public static int FindTouchIndexWithFingerId(int fingerId)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                for (int i = 0; i < Input.touchCount; ++i)
                {
                    if (Input.GetTouch(i).fingerId == fingerId)
                    {
                        return i;
                    }
                }
                return -1;

            default:
                return -1;
        }

    }
 
}
