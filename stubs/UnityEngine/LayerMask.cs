// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>A bit mask of layers, made from an int. The stand-in's physics takes its masks as ints, and
	/// nothing reads this one back, so it keeps no bits.</summary>
	public struct LayerMask
	{
		public static implicit operator LayerMask(int intVal)
		{
			return new LayerMask();
		}
	}
}
