using System;
using UnityEngine;

/// <summary>
/// Make the serialized field to a dummy field that targetting to a living object, then find out the real-time target object by its ID.
/// <para>for example:</para>
/// <para>[Late]  public Transform TransformA; --> to find a live object</para>
/// <para>[Late]  public GameObject ObjectB;</para>
/// <para>[Late]  public BoxCollider ColliderC;</para>
/// This attribute can work well with MonoBehaviour only.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class LateAttribute : Attribute
{
    /// <summary>
    /// Name of the field that receives the search result; it stays null when the parameterless
    /// constructor is used.
    /// </summary>
    public string TargetIdField;
    /// <summary>
    /// Tag the field with this attribute, to be cached only.
    /// </summary>
    public LateAttribute()
    {
    }

    /// <summary>
    /// If designated a field name for caching, like identification, then the new cache will store the searching result into it.
    /// </summary>
    public LateAttribute(string targetIdField)
    {
        this.TargetIdField = targetIdField;
    }
}
