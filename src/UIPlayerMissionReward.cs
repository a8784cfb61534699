/*
 * Inspector references for one reward slot: icon, count label, two backgrounds.
 */
using UnityEngine;

public class UIPlayerMissionReward : MonoBehaviour {

    public UISprite icon;
    public UILabel num;
    public GameObject resourceBG;
    public GameObject relicBG;
}
