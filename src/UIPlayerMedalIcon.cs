/*
 * Holds one class tab's icons, rate label and selection checkbox.
 */
using UnityEngine;

public class UIPlayerMedalIcon : MonoBehaviour
{
    public GameObject disableIcon;
    public GameObject enableIcon;
    public UILabel collectRate;
    public UICheckbox checkbox;
}
