// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>A bit mask of layers, made from an int. The stand-in has no physics to test layers against,
	/// and nothing reads the mask back, so it keeps no bits.</summary>
	public struct LayerMask
	{
		public static implicit operator LayerMask(int intVal)
		{
			return new LayerMask();
		}
	}
}
