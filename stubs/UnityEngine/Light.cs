// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>A light: its colour.</summary>
	public class Light : Behaviour
	{
		public Color color = Color.white;
	}
}
