// Part of the stand-in of the Unity engine.

namespace UnityEngine
{
	/// <summary>What draws an object: whether it is on, and its materials.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;

		Material[] m_Materials = new Material[0];
		// the instance id of the renderer whose own copies m_Materials are (a copy of the object has another id)
		int m_MaterialsOwner;

		/// <summary>This renderer's own copies of its materials, made on first use, so that changing them leaves
		/// other users of the same materials (such as copies of this object) alone. A renderer without
		/// materials gets one new material.</summary>
		public Material[] materials
		{
			get
			{
				if (m_MaterialsOwner != GetInstanceID())
				{
					if (m_Materials.Length == 0) m_Materials = new Material[] { new Material((Shader)null) };
					for (int i = 0; i < m_Materials.Length; i++)
					{
						if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
					}
					m_MaterialsOwner = GetInstanceID();
				}
				return (Material[])m_Materials.Clone();
			}
		}

		public Material material
		{
			get { return materials[0]; }
			set
			{
				m_Materials = new Material[] { value };
				m_MaterialsOwner = GetInstanceID();
			}
		}
	}

	/// <summary>Draws a mesh bent by bones.</summary>
	public class SkinnedMeshRenderer : Renderer
	{
	}

	/// <summary>Draws a line through points; nothing is drawn and nothing reads the points back.</summary>
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position)
		{
		}
	}
}
