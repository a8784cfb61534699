// Part of the stand-in of the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>What a camera clears before it draws.</summary>
	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3,
	}

	/// <summary>A camera: the values the code sets and reads, and the plain screen/world maths from its transform.
	/// It draws nothing.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;

		/// <summary>The part of the screen the camera draws to, 0 to 1 each way.</summary>
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The old name of orthographic.</summary>
		public bool isOrthoGraphic { get { return orthographic; } }

		/// <summary>The enabled camera on an active object tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					if (go == null || !go.activeInHierarchy) continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		/// <summary>The old name of main.</summary>
		public static Camera mainCamera { get { return main; } }

		/// <summary>rect in screen pixels.</summary>
		public Rect pixelRect
		{
			get
			{
				float w = Screen.width, h = Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}

		float Aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		// half the height of the view at the given distance in front of the camera
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0) * distance;
		}

		/// <summary>Viewport (0..1, 0..1, distance) to a world point.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfH * Aspect, (position.y * 2f - 1f) * halfH, position.z);
			return transform.position + transform.TransformDirection(local);
		}

		/// <summary>Screen pixels (x, y, distance) to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewport(position));
		}

		/// <summary>A world point to screen pixels, z being the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformDirection(position - transform.position);
			float halfH = HalfHeight(local.z);
			float vx = 0.5f, vy = 0.5f;
			if (halfH != 0f)
			{
				vx = local.x / (halfH * Aspect) * 0.5f + 0.5f;
				vy = local.y / halfH * 0.5f + 0.5f;
			}
			Rect p = pixelRect;
			return new Vector3(p.x + vx * p.width, p.y + vy * p.height, local.z);
		}

		/// <summary>The ray from the camera through a screen point: from the near plane, straight ahead when
		/// orthographic, else away from the camera's position.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = ScreenToViewport(position);
			viewport.z = nearClipPlane;
			Vector3 start = ViewportToWorldPoint(viewport);
			Vector3 direction = orthographic ? transform.forward : start - transform.position;
			return new Ray(start, direction);
		}

		Vector3 ScreenToViewport(Vector3 position)
		{
			Rect p = pixelRect;
			float vx = p.width != 0f ? (position.x - p.x) / p.width : 0f;
			float vy = p.height != 0f ? (position.y - p.y) / p.height : 0f;
			return new Vector3(vx, vy, position.z);
		}

		/// <summary>Drawing: the stand-in has no renderer, so nothing is drawn.</summary>
		public void Render()
		{
		}
	}
}
