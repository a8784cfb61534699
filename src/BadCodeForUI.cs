/*
 * Each frame writes to the attached UILabel the army name of whichever battle side is not the
 * local player's, picked by m_isMyself and passed through GlobalFunction.GetNameWithoutColor;
 * nothing is written until both sides exist.
 */
using UnityEngine;

public class BadCodeForUI : MonoBehaviour
{

	// Use this for initialization
    private UILabel lable;
	void Start () {
        lable = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {

        if (lable && SlgManager.Attacker != null && SlgManager.BeAttacker != null && lable != null)
        {
            if (SlgManager.Attacker.m_isMyself)
            {
                lable.text = GlobalFunction.GetNameWithoutColor(SlgManager.BeAttacker.GetArmyName());
            }
            else
            {
                lable.text = GlobalFunction.GetNameWithoutColor(SlgManager.Attacker.GetArmyName());
            }
        }
	}
}
