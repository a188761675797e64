// Stand-in for the Unity engine: RectTransform and RectTransformUtility as plain math; no layout.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(.5f, .5f);
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}

	public static class RectTransformUtility
	{
		// Where the screen point's ray meets the rect's plane (inside the rect or not, as Unity does).
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
			float d;
			if (!new Plane(rect.rotation * Vector3.back, rect.position).Raycast(ray, out d)) return false;
			worldPoint = ray.GetPoint(d);
			return true;
		}
	}
}
