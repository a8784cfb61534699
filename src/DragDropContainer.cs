/*
 * Empty MonoBehaviour listed in the component menu; it has no fields or logic.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Drag & Drop Container")]
public class DragDropContainer : MonoBehaviour { }
