// Part of the stand-in of the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>Which axes a body may not move or turn along.</summary>
	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeAll = 126,
	}

	/// <summary>A physics body: the values the code sets and reads. The stand-in runs no physics step, so
	/// a force changes the velocity as one step would, and nothing moves by itself.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public bool detectCollisions = true;
		public float mass = 1f;
		public RigidbodyConstraints constraints;

		public Vector3 position
		{
			get { return transform.position; }
		}

		/// <summary>Moves the body to position.</summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		/// <summary>Adds force / mass over one fixed step to the velocity, unless the body is kinematic.</summary>
		public void AddForce(Vector3 force)
		{
			if (isKinematic) return;
			velocity += force / mass * Time.fixedDeltaTime;
		}
	}
}
