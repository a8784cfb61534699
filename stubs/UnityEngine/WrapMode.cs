// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>How an animation or curve behaves past its end.</summary>
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8,
	}

	/// <summary>Whether a move or turn is in world or local axes.</summary>
	public enum Space
	{
		World = 0,
		Self = 1,
	}

	/// <summary>Shapes that GameObject.CreatePrimitive makes.</summary>
	public enum PrimitiveType
	{
		Cube = 3,
	}
}
