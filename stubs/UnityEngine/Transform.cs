// Part of the stand-in of the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Place of a GameObject: local position, rotation and scale under a parent, and the list of children.
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
		Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
		Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		internal Transform()
		{
		}

		// Hierarchy

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		// A new parent keeps the world position, rotation and scale; it may change the activity in the hierarchy.
		void SetParent(Transform newParent)
		{
			if (newParent == m_Parent)
				return;
			for (Transform p = newParent; p != null; p = p.m_Parent)
				if (p == this)
				{
					Debug.LogError("Cannot make " + name + " a child of itself");
					return;
				}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = m_GameObject.activeInHierarchy;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null)
				newParent.m_Children.Add(this);
			position = pos;
			rotation = rot;
			Vector3 ps = m_Parent == null ? new Vector3(1f, 1f, 1f) : m_Parent.lossyScale;
			m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			bool nowActive = m_GameObject.activeInHierarchy;
			if (wasActive != nowActive)
				EngineLoop.HierarchyActiveChanged(m_GameObject, nowActive);
		}

		// Links a clone into its parent without moving it or raising any activation.
		internal void LinkParent(Transform newParent)
		{
			m_Parent = newParent;
			newParent.m_Children.Add(this);
		}

		// Drops the link to the parent when the object goes away.
		internal void Unlink()
		{
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = null;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public int GetChildCount()
		{
			return m_Children.Count;
		}

		public Transform GetChild(int index)
		{
			// Unity throws a UnityException with this message, so a catch written for that type
			// will not see this stub's exception.
			if (index < 0 || index >= m_Children.Count)
				throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
			return m_Children[index];
		}

		public IEnumerator GetEnumerator()
		{
			// This walks a copy taken now, unlike Unity, which reads the live children by index,
			// so reparenting children inside the loop behaves differently.
			return new List<Transform>(m_Children).GetEnumerator();
		}

		// Finds a child by name or by a path of names such as "a/b".
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform c in t.m_Children)
					if (c.m_GameObject.m_Name == part)
					{
						next = c;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		// Local values

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		// World values, from the parents' position, rotation and scale

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : Mul(m_Parent.rotation, m_LocalRotation); }
			set { m_LocalRotation = m_Parent == null ? value : Mul(Inverse(m_Parent.rotation), value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				if (m_Parent == null)
					return m_LocalScale;
				Vector3 p = m_Parent.lossyScale;
				return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
			}
		}

		public Vector3 forward
		{
			get { return Rotate(rotation, new Vector3(0f, 0f, 1f)); }
			set { rotation = Quaternion.LookRotation(value, new Vector3(0f, 1f, 0f)); }
		}

		public Vector3 right
		{
			get { return Rotate(rotation, new Vector3(1f, 0f, 0f)); }
		}

		// Conversions between local and world space

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
			Vector3 r = Rotate(m_LocalRotation, s);
			Vector3 inParent = new Vector3(r.x + m_LocalPosition.x, r.y + m_LocalPosition.y, r.z + m_LocalPosition.z);
			return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			Vector3 d = new Vector3(inParent.x - m_LocalPosition.x, inParent.y - m_LocalPosition.y, inParent.z - m_LocalPosition.z);
			Vector3 r = Rotate(Inverse(m_LocalRotation), d);
			return new Vector3(Div(r.x, m_LocalScale.x), Div(r.y, m_LocalScale.y), Div(r.z, m_LocalScale.z));
		}

		public Vector3 TransformDirection(Vector3 d)
		{
			return Rotate(rotation, d);
		}

		public Vector3 InverseTransformDirection(Vector3 d)
		{
			return Rotate(Inverse(rotation), d);
		}

		// Moving and turning

		public void Translate(Vector3 translation, Space relativeTo)
		{
			Vector3 d = relativeTo == Space.World ? translation : TransformDirection(translation);
			Vector3 p = position;
			position = new Vector3(p.x + d.x, p.y + d.y, p.z + d.z);
		}

		// Turns by Euler angles about the object's own axes.
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			m_LocalRotation = Mul(m_LocalRotation, Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle)));
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, new Vector3(0f, 1f, 0f));
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, new Vector3(0f, 1f, 0f));
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 p = position;
			Vector3 d = new Vector3(worldPosition.x - p.x, worldPosition.y - p.y, worldPosition.z - p.z);
			if (d.x == 0f && d.y == 0f && d.z == 0f)
				return;
			rotation = Quaternion.LookRotation(d, worldUp);
		}

		// Quaternion arithmetic on the plain fields

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f)
				return new Quaternion(0f, 0f, 0f, 1f);
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			// v' = v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}
	}
}
