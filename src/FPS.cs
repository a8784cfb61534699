/*
 * Counts frames in windows of just over one second of real time and shows the last complete count
 * on an optional UILabel; the component survives scene loads.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    private float timeA;
    public int fps = 0;
    public int lastFPS = 0;
    public UILabel lable;

    // Use this for initialization
    void Start()
    {
        timeA = Time.realtimeSinceStartup; DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        float timeB = Time.realtimeSinceStartup;
        if (timeB - timeA <= 1f)
        {
            fps++;
        }
        else
        {
            // The frame that closes a window skipped fps++, so it is added here: 59 increments
            // give 60.
            lastFPS = fps + 1;
            timeA = timeB;
            fps = 0;
        }
    }

    void LateUpdate()
    {
        if (lable != null)
        {
            lable.text = "" + lastFPS;
        }
    }
}
