// Stands in for the Unity engine: the Camera's settings and its projection math (screen 800x1280 or
// the target texture); Render draws nothing.
namespace UnityEngine
{
	public partial class Camera
	{
		Matrix4x4? m_projection;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_projection.HasValue) return m_projection.Value;
				if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
				float h = orthographicSize, w = h * aspect;
				return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
			}
			// A set matrix stays for good, since this stub has no ResetProjectionMatrix; in Unity
			// that call returns the camera to the matrix derived from its settings.
			set { m_projection = value; }
		}

		Matrix4x4 cameraToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
				m.m02 = -m.m02; m.m12 = -m.m12; m.m22 = -m.m22;
				return m;
			}
		}

		Matrix4x4 worldToCameraMatrix { get { return cameraToWorldMatrix.inverse; } }

		public void Render() { }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 c = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
			float w = c.w == 0f ? 1f : c.w;
			return new Vector3((c.x / w + 1f) * 0.5f, (c.y / w + 1f) * 0.5f, -v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = WorldToViewportPoint(position);
			return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }

		// Camera-space points at the near and far planes under a viewport point.
		void Unproject(Vector3 viewport, out Vector3 near, out Vector3 far)
		{
			Matrix4x4 inv = projectionMatrix.inverse;
			float x = viewport.x * 2f - 1f, y = viewport.y * 2f - 1f;
			near = inv.MultiplyPoint(new Vector3(x, y, -1f));
			far = inv.MultiplyPoint(new Vector3(x, y, 1f));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 near, far;
			Unproject(position, out near, out far);
			float t = far.z == near.z ? 0f : (-position.z - near.z) / (far.z - near.z);
			return cameraToWorldMatrix.MultiplyPoint3x4(Vector3.LerpUnclamped(near, far, t));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near, far;
			Unproject(position, out near, out far);
			Matrix4x4 m = cameraToWorldMatrix;
			Vector3 a = m.MultiplyPoint3x4(near);
			return new Ray(a, m.MultiplyPoint3x4(far) - a);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
