// Stand-in for the Unity engine: Camera (projection math for screen/viewport/world points; Render draws nothing).
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_aspect = -1;
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				return Scene.s_all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		public float aspect { get { return m_aspect > 0 ? m_aspect : pixelWidth / pixelHeight; } set { m_aspect = value; } }
		float W { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float H { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public Rect pixelRect { get { return new Rect(rect.x * W, rect.y * H, rect.width * W, rect.height * H); } }
		public float pixelWidth { get { return rect.width * W; } }
		public float pixelHeight { get { return rect.height * H; } }
		/// <summary>
		/// Render draws nothing here, whereas Unity renders the camera's view.
		/// </summary>
		public void Render() { }

		// camera-space point for viewport (vx, vy) at depth z
		Vector3 Local(float vx, float vy, float z)
		{
			float hy = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector3((2 * vx - 1) * hy * aspect, (2 * vy - 1) * hy, z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v) { return transform.position + transform.rotation * Local(v.x, v.y, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 n = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(n, n - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float hy = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * l.z;
			return new Vector3(l.x / (hy * aspect) * 0.5f + 0.5f, l.y / hy * 0.5f + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
	}
}
