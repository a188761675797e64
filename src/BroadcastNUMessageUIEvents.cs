using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Forwards the pointer click and drag events it receives as the "UIEvent" broadcast that the
/// editor click and move controllers listen to.
/// </summary>
public class BroadcastNUMessageUIEvents : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public void OnPointerClick(PointerEventData data)
	{
		NUBroadcastMessenger<string, string, PointerEventData>.Broadcast("UIEvent", "ClickHandler", "OnPointerClick", data);
	}

	public void OnBeginDrag(PointerEventData data)
	{
		NUBroadcastMessenger<string, string, PointerEventData>.Broadcast("UIEvent", "DragHandler", "OnBeginDrag", data);
	}

	public void OnDrag(PointerEventData data)
	{
		NUBroadcastMessenger<string, string, PointerEventData>.Broadcast("UIEvent", "DragHandler", "OnDrag", data);
	}

	public void OnEndDrag(PointerEventData data)
	{
		NUBroadcastMessenger<string, string, PointerEventData>.Broadcast("UIEvent", "DragHandler", "OnEndDrag", data);
	}
}
