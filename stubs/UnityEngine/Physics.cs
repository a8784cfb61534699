// Part of the stand-in of the Unity engine.

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; }
		public Vector3 normal { get; }
		public Collider collider { get; }
	}

	// The physics world of the stand-in holds no shapes: rays and casts hit nothing.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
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
