/*
 * Keeps one debug panel alive across scene loads and turns its buttons into GM commands. Start
 * points every UIButtonMessage under function at this object, and each handler sends a fixed
 * command string through NetworkGMCommand without using its argument.
 */
using UnityEngine;

public class DebugUI : MonoBehaviour
{
    public GameObject function;

    private static DebugUI Inst;

    /// <summary>
    /// The first instance claims Inst and survives scene loads, and any later copy sees Inst set to
    /// another object and destroys itself.
    /// </summary>
    void Awake()
    {
        if (Inst == null)
        {
            Inst = this;

            DontDestroyOnLoad(this.gameObject);
        }

        if (Inst != this)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        UIButtonMessage[] msg =	function.GetComponentsInChildren<UIButtonMessage>();

        for (int i = 0; i < msg.Length; i++)
        {
            msg[i].target = this.gameObject;
        }
    }

    public void AddResource(string a)
    {
        NetworkGMCommand.GMCommand("fullresource");
    }

    public void AddCommand(string a)
    {
        NetworkGMCommand.GMCommand("command");
    }

    public void LevelUp(string a)
    {
        NetworkGMCommand.GMCommand("levelup");
    }
}
