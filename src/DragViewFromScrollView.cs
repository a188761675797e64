/*
 * Forwards drag gestures that start inside a horizontal ScrollRect to an
 * EditorPanelScrollViewCell, so an item can be pulled out of the list instead of scrolling it.
 * During OnDrag it first finds the cell under the pointer and keeps it only if that cell's canDrag
 * is true. Once the pointer is over something whose nearest cell differs from the remembered one,
 * it turns off horizontal scrolling and relays the drag to the cell. OnEndDrag restores scrolling,
 * ends the cell's drag and forgets the cell.
 */
using NinjaUtilityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DragViewFromScrollView : MonoBehaviour,
            IBeginDragHandler, IDragHandler, IEndDragHandler {

    GameObject m_DraggingIcon;
    RectTransform m_DraggingPlane;
    public EditorPanelScrollViewCell scrollViewCell;
    public ScrollRect m_ScrollRect;
    
    public bool dragOnSurfaces = true;

    public void OnBeginDrag (PointerEventData eventData) {
    }

    public void OnDrag (PointerEventData data) {
        // Adoption happens only while no cell is remembered, so the first drag frame over a cell
        // picks it and later frames go to the else branch.
        if(data.pointerCurrentRaycast.gameObject && scrollViewCell == null) {
            Debug.Log("Pointer on Layer: "+data.pointerCurrentRaycast.gameObject.layer);
            if(scrollViewCell == null) {  
                scrollViewCell = FindInParents<EditorPanelScrollViewCell>(data.pointerCurrentRaycast.gameObject);
            }
            if(scrollViewCell != null && !scrollViewCell.canDrag) {
                scrollViewCell = null;
            }
        }
        else if(FindInParents<EditorPanelScrollViewCell>(data.pointerCurrentRaycast.gameObject) != scrollViewCell) {
            // Horizontal still being true marks the first forwarded frame, so the cell's
            // OnBeginDrag runs once before scrolling is switched off below.
            if(m_ScrollRect.horizontal) {
                scrollViewCell.OnBeginDrag(data);
            }
           
            m_ScrollRect.horizontal = false;
            scrollViewCell.OnDrag(data);
        }
    }
    void SetDraggedPosition(PointerEventData data) {
    }

    public void OnEndDrag (PointerEventData eventData) {
        m_ScrollRect.horizontal = true;

        if(scrollViewCell != null)
        {
            scrollViewCell.OnEndDrag(eventData);
            scrollViewCell = null;
        }
    }

    /// <summary>
    /// Checks go itself first, then walks up the parents and returns the first T found; returns
    /// null for a null go or when no ancestor has one.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        
        var comp = go.GetComponent<T>();

        if(comp != null)
            return comp;
        
        Transform t_ = go.transform.parent;
        while (t_ != null && comp == null)
        {
            comp = t_.gameObject.GetComponent<T>();
            t_ = t_.parent;
        }
        return comp;
    }
}
