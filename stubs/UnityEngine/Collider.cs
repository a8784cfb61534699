// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>A shape for hits and contacts: whether it is on, and the box round it, which the stand-in's
	/// Physics.Raycast hits.</summary>
	public class Collider : Component
	{
		public bool enabled = true;

		/// <summary>The world box round the shape; for the bare Collider, a point at the object's position.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		/// <summary>The point of bounds nearest to position.</summary>
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			Vector3 lo = b.min, hi = b.max;
			return new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
		}

		/// <summary>The Rigidbody on this object, or null.</summary>
		public Rigidbody attachedRigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		// a local box (centre, size) placed by the transform: moved, scaled and turned, the result boxed again
		protected Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Vector3 scale = transform.lossyScale;
			Quaternion rot = transform.rotation;
			Vector3 c = transform.position + rot * new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
			Vector3 half = new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z) * 0.5f;
			Vector3 ax = rot * new Vector3(half.x, 0f, 0f);
			Vector3 ay = rot * new Vector3(0f, half.y, 0f);
			Vector3 az = rot * new Vector3(0f, 0f, half.z);
			Vector3 ext = new Vector3(
				System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
				System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
				System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z));
			return new Bounds(c, ext * 2f);
		}
	}

	/// <summary>A box: centre and size in local space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return WorldBox(center, size); }
		}
	}

	/// <summary>A capsule along the local y axis: centre, radius and height.</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public override Bounds bounds
		{
			get { return WorldBox(center, new Vector3(radius * 2f, System.Math.Max(height, radius * 2f), radius * 2f)); }
		}
	}

	/// <summary>A contact between two bodies: the other collider.</summary>
	public class Collision
	{
		public Collider collider;
	}
}
