/*
 * Declares an empty UIControl subclass that adds no fields or behaviour.
 */
using UnityEngine;

public class UIVipIconChange : UIControl
{

}
