// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>A bit mask of layers; converts to and from int.</summary>
	public struct LayerMask
	{
		int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}
	}
}
