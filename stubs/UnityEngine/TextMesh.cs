// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>Text shown in the world: the string set on it.</summary>
	public class TextMesh : Component
	{
		public string text;
	}

	/// <summary>Text shown on the screen: the string and its offset in pixels.</summary>
	public class GUIText : Behaviour
	{
		public string text;
		public Vector2 pixelOffset;
	}
}
