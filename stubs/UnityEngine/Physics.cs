// Part of the stand-in of the Unity engine.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; }
		public Collider collider { get; internal set; }
	}

	// The physics world of the stand-in: a ray hits the colliders of active objects by their bounds; the other
	// casts hit nothing.
	public static class Physics
	{
		/// <summary>The nearest enabled collider on the mask's layers whose bounds the ray enters within distance
		/// (a ray starting inside a box does not hit it); the hit's normal is not worked out.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			float nearest = distance;
			foreach (GameObject go in EngineLoop.LiveObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					float t;
					if (c.enabled && Enters(ray, c.bounds, out t) && t <= nearest)
					{
						nearest = t;
						hitInfo.point = ray.origin + ray.direction * t;
						hitInfo.collider = c;
					}
				}
			}
			return hitInfo.collider != null;
		}

		// the slab test: the distance at which the ray enters the box, if it does ahead of its origin
		static bool Enters(Ray ray, Bounds b, out float enter)
		{
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			return enter >= 0f && enter <= exit;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			return new RaycastHit[0];
		}

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layermask)
		{
			return false;
		}
	}
}
