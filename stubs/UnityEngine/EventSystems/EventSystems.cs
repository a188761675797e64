// Stand-in for the Unity engine's EventSystems: the host's pointer presses, moves and releases are raycast
// from Camera.main and dispatched to the handler interfaces.
using System;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public abstract class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		void OnEnable() { if (current == null) current = this; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public float distance;
		public Vector3 worldPosition;
		public Vector2 screenPosition;
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerEnter, pointerPress, pointerDrag;
		public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
		public Vector2 position, delta, pressPosition, scrollDelta;
		public Camera enterEventCamera, pressEventCamera;
		public bool eligibleForClick, dragging;
	}

	// Called by Host.PointerDown/PointerMove/PointerUp. Each interface's handler is the first object
	// from the given object up through its parents with an active, enabled component having it. An exception
	// from a handler is logged, as the engine does, and the dispatch goes on.
	internal static class PointerDispatch
	{
		static PointerEventData s_Data;

		static bool Run<T>(GameObject go, Action<T> f)
		{
			bool any = false;
			if (go == null || !go.activeInHierarchy) return false;
			foreach (Component c in go.GetComponents<Component>())
				if (c is T && (!(c is Behaviour) || ((Behaviour)c).enabled))
				{
					any = true;
					try { if (f != null) f((T)(object)c); }
					catch (Exception e) { Debug.LogException(e); }
				}
			return any;
		}

		static GameObject Find<T>(GameObject go)
		{
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
				if (Run<T>(t.gameObject, null)) return t.gameObject;
			return null;
		}

		static RaycastResult Cast(PointerEventData e, Vector2 p)
		{
			Camera cam = Camera.main;
			RaycastResult r = new RaycastResult { screenPosition = p };
			RaycastHit hit;
			if (cam != null)
			{
				Ray ray = cam.ScreenPointToRay(p);
				if (Physics.Raycast(ray, out hit, Mathf.Infinity, Physics.AllLayers)) // a PhysicsRaycaster sees every layer
				{
					r.gameObject = hit.collider.gameObject; r.worldPosition = hit.point;
					r.distance = Vector3.Distance(ray.origin, hit.point);
				}
			}
			e.delta = p - e.position; e.position = p;
			e.pointerCurrentRaycast = r; e.pointerEnter = r.gameObject; e.enterEventCamera = cam;
			return r;
		}

		// Up goes to the press target alone: the down handler found on press, else the click handler.
		static void Release(PointerEventData e)
		{
			Run<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
		}

		internal static void Down(Vector2 screen)
		{
			PointerEventData e = s_Data = new PointerEventData(EventSystem.current) { position = screen, pressPosition = screen, eligibleForClick = true };
			GameObject go = Cast(e, screen).gameObject;
			e.pointerPressRaycast = e.pointerCurrentRaycast; e.pressEventCamera = e.enterEventCamera;
			GameObject pressed = Find<IPointerDownHandler>(go);
			Run<IPointerDownHandler>(pressed, h => h.OnPointerDown(e));
			e.pointerPress = pressed != null ? pressed : Find<IPointerClickHandler>(go);
			e.pointerDrag = Find<IDragHandler>(go);
		}

		internal static void Move(Vector2 screen)
		{
			PointerEventData e = s_Data;
			if (e == null) return;
			Cast(e, screen);
			if (e.pointerDrag == null) return;
			if (!e.dragging) { Run<IBeginDragHandler>(e.pointerDrag, h => h.OnBeginDrag(e)); e.dragging = true; }
			if (e.pointerPress != null && e.pointerPress != e.pointerDrag)
			{
				Release(e);
				e.eligibleForClick = false; e.pointerPress = null;
			}
			Run<IDragHandler>(e.pointerDrag, h => h.OnDrag(e));
		}

		// As Unity orders it: up, click (released over the pressed object), then end drag.
		internal static void Up(Vector2 screen)
		{
			PointerEventData e = s_Data;
			if (e == null) return;
			s_Data = null;
			GameObject click = Find<IPointerClickHandler>(Cast(e, screen).gameObject);
			Release(e);
			if (e.eligibleForClick && e.pointerPress != null && e.pointerPress == click) Run<IPointerClickHandler>(click, h => h.OnPointerClick(e));
			e.eligibleForClick = false; e.pointerPress = null;
			if (e.dragging) Run<IEndDragHandler>(e.pointerDrag, h => h.OnEndDrag(e));
			e.dragging = false; e.pointerDrag = null;
		}
	}
}
