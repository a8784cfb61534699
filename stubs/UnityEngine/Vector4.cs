// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>Four floats (the code keeps clip ranges in them).</summary>
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}
}
