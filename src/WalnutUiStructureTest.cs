/*
 * On start, instantiates the raidHistoryUI prefab and uses its WalnutUiStructure component to look
 * up the entry named empty000, once as a WalnutUiStructure and once as a GameObject.
 */
using UnityEngine;

public class WalnutUiStructureTest : MonoBehaviour {
    public WalnutUiStructure structure;
    public GameObject raidHistoryUI;

	void Start () {

        GameObject obj = Instantiate(raidHistoryUI) as GameObject;
		if (obj != null) {
            WalnutUiStructure structure = obj.GetComponent<WalnutUiStructure>();
			if (structure != null) {
                WalnutUiStructure u = structure.GetObj<WalnutUiStructure>("empty000");
				if (u != null) {}
			
				GameObject go = structure.GetObj<GameObject>("empty000");
				if (go != null) {}
			}
		}
	}
}
