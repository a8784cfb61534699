// Part of the stand-in of the Unity engine.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A shader named by its path; Find gives one with that name.</summary>
	public class Shader : Object
	{
		Shader(string name)
		{
			this.name = name;
		}

		public static Shader Find(string name)
		{
			return new Shader(name);
		}
	}

	/// <summary>A material: its shader and the colours set on it, kept by property name. A new material has
	/// "_Color" white.</summary>
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		public Vector2 mainTextureOffset;

		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
			m_Colors["_Color"] = Color.white;
		}

		/// <summary>A copy of source: its shader, name and values.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			mainTextureOffset = source.mainTextureOffset;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		/// <summary>True when a value of that name is set on the material.</summary>
		public bool HasProperty(string propertyName)
		{
			return m_Colors.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color value) { m_Colors[propertyName] = value; }

		/// <summary>The colour set under that name, or clear black.</summary>
		public Color GetColor(string propertyName)
		{
			Color c;
			return m_Colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}
	}
}
