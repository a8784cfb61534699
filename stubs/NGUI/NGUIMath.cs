// Part of the replacement of NGUI.
using System;
using UnityEngine;

/// <summary>
/// Measuring of widget areas and the damping used by dragging.
/// </summary>
public static class NGUIMath
{
	/// <summary>
	/// The area the active widgets under t (t included) cover, in t's local space.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform t)
	{
		return CalculateRelativeWidgetBounds(t, t);
	}

	/// <summary>
	/// The area the active widgets under child cover, in root's local space.
	/// </summary>
	internal static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>()) AddWidget(ref b, ref any, w, root);
		return b;
	}

	/// <summary>
	/// The area the active widgets under t (t included) cover, in world space.
	/// </summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform t)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>()) AddWidget(ref b, ref any, w, null);
		return b;
	}

	// Grows b by the corners of w, in root's space (world space when root is null).
	static void AddWidget(ref Bounds b, ref bool any, UIWidget w, Transform root)
	{
		Vector3 min, max;
		w.GetLocalCorners(out min, out max);
		Transform wt = w.cachedTransform;
		Vector3[] corners =
		{
			new Vector3(min.x, min.y, 0f), new Vector3(min.x, max.y, 0f),
			new Vector3(max.x, min.y, 0f), new Vector3(max.x, max.y, 0f),
		};
		foreach (Vector3 c in corners)
		{
			Vector3 p = wt.TransformPoint(c);
			if (root != null) p = root.InverseTransformPoint(p);
			if (!any)
			{
				b = new Bounds(p, Vector3.zero);
				any = true;
			}
			else b.Encapsulate(p);
		}
	}

	/// <summary>
	/// Slows velocity down as friction of the given strength would over deltaTime seconds, and returns
	/// the distance covered meanwhile. A velocity v left alone covers v / strength in all.
	/// </summary>
	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		float keep = (float)Math.Exp(-strength * deltaTime);
		Vector3 offset = velocity * ((1f - keep) / strength);
		velocity = velocity * keep;
		return offset;
	}

	/// <summary>
	/// How far content spanning [contentMin, contentMax] must move along one axis to fit the area
	/// [areaMin, areaMax]: content larger than the area must cover it, smaller content must lie inside it.
	/// </summary>
	internal static float ConstrainOffset(float contentMin, float contentMax, float areaMin, float areaMax)
	{
		if (contentMax - contentMin > areaMax - areaMin)
		{
			if (contentMin > areaMin) return areaMin - contentMin;
			if (contentMax < areaMax) return areaMax - contentMax;
		}
		else
		{
			if (contentMin < areaMin) return areaMin - contentMin;
			if (contentMax > areaMax) return areaMax - contentMax;
		}
		return 0f;
	}
}
