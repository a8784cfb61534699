/*
 * Declares a Unity MonoBehaviour component that adds no members of its own.
 */
using UnityEngine;

public class NIAPEventListener : MonoBehaviour
{
}
