// Stand-in for UnityEngine's Camera (the engine is not here).
namespace UnityEngine
{
	// Renders nothing; its projection maths work from its transform, its settings and the screen
	// size.
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// The enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera cam in Object.FindObjectsOfType<Camera>())
				{
					if (cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.CompareTag("MainCamera"))
						return cam;
				}
				return null;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height != 0f ? p.width / p.height : 1f;
			}
		}

		// Half the view's height and width at one unit in front (perspective) or in all (orthographic).
		void HalfExtents(out float halfWidth, out float halfHeight)
		{
			halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			halfWidth = halfHeight * aspect;
		}

		// z in the result is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfWidth, halfHeight;
			HalfExtents(out halfWidth, out halfHeight);
			float scale = orthographic || local.z == 0f ? 1f : local.z;
			return new Vector3(0.5f + local.x / (scale * halfWidth) * 0.5f, 0.5f + local.y / (scale * halfHeight) * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfWidth, halfHeight;
			HalfExtents(out halfWidth, out halfHeight);
			float scale = orthographic ? 1f : position.z;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth * scale, (position.y - 0.5f) * 2f * halfHeight * scale, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			Vector3 v = new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
			return ViewportToWorldPoint(v);
		}

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
	}
}
