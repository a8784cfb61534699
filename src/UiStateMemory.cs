/*
 * Snapshots every descendant's active flag and local position once, keyed by GameObject instance
 * ID, and Reset restores them. Record runs from Start and does nothing on later calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiStateMemory : MonoBehaviour
{
    bool hasRecord = false;
    Dictionary<int, bool> stateList = new Dictionary<int, bool>();
    Dictionary<int, Vector3> posList = new Dictionary<int, Vector3>();

    void Start()
    {
        Record();
    }

    public void Record()
    {
        // Record can run only once; a second pass would call Dictionary.Add with keys already
        // present, which throws.
        if (hasRecord)
            return;

        hasRecord = true;
        RecordObjectsState(transform);
    }

    void RecordObjectsState(Transform trans)
    {
        for (var index = 0; index < trans.GetChildCount(); index++)
        {
            var child = trans.GetChild(index);
            stateList.Add(child.gameObject.GetInstanceID(), child.gameObject.activeSelf);
            posList.Add(child.gameObject.GetInstanceID(), child.gameObject.transform.localPosition);
            RecordObjectsState(child);
        }
    }

    /// <summary>
    /// Objects not in the snapshot keep their current state, but their own children are still
    /// visited.
    /// </summary>
    public void Reset()
    {
        if (null != stateList &&
            stateList.Count > 0)
        {
            ResetObjectsState(transform);
        }
    }

    void ResetObjectsState(Transform trans)
    {
        for (var index = 0; index < trans.GetChildCount(); index++)
        {
            var child = trans.GetChild(index);
            if (stateList.ContainsKey(child.gameObject.GetInstanceID()) == true)
            {
                child.gameObject.SetActive(stateList[child.gameObject.GetInstanceID()]);
                child.gameObject.transform.localPosition = posList[child.gameObject.GetInstanceID()];
            }
            ResetObjectsState(child);
        }
    }
}
