/*
 * Keeps one shared SmartFox client in a static field. Reading or assigning Connection first
 * creates a host GameObject carrying this component when none exists, so OnApplicationQuit can
 * disconnect the client when the application exits.
 */
using UnityEngine;
using Sfs2X;

public class SmartFoxConnection : MonoBehaviour
{
    private static SmartFoxConnection mInstance;

    private static SmartFox smartFox;

    public static SmartFox Connection
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("SmartFoxConnection").AddComponent(typeof(SmartFoxConnection)) as SmartFoxConnection;
            }

            return smartFox;
        }
        set
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("SmartFoxConnection").AddComponent(typeof(SmartFoxConnection)) as SmartFoxConnection;
            }

            smartFox = value;
        }
    }

    public static bool IsInitialized
    {
        get
        {
            // True once a client has been assigned, whether or not it is connected.
            return (smartFox != null);
        }
    }

    // Process a clean exit
    private void OnApplicationQuit()
    {
        if (smartFox.IsConnected)
        {
            smartFox.Disconnect();
        }
    }
}
