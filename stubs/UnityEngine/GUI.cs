// Part of the stand-in of the Unity engine.
namespace UnityEngine
{
	/// <summary>A look for immediate-mode controls (held only).</summary>
	public class GUISkin : ScriptableObject
	{
	}

	/// <summary>A layout hint (the stand-in lays nothing out).</summary>
	public class GUILayoutOption
	{
	}

	/// <summary>Immediate-mode controls. The stand-in has no screen and no clicks: a button is never pressed.</summary>
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}

	/// <summary>Immediate-mode controls laid out in rows. The stand-in draws nothing and takes no input: a
	/// button is never pressed, and fields and sliders give back the value they show.</summary>
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			return text;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return value;
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}
	}

	/// <summary>Debug drawing in the editor's scene view: the colour set; the draw calls draw nothing.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}
}
