/*
 * On a pointer press, casts a ray from the working camera through the press point. Where the ray
 * hits a collider, it spawns a short-lived particle effect. It also offers a helper that searches
 * an object and its parents for a component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BraceletClickItemController : MonoBehaviour, IPointerDownHandler{
    public Camera m_workingCamera;
    public EditorMoveItemController moveController;

    void Awake(){
        // A camera left unset in the inspector falls back to the main camera.
        if (m_workingCamera == null){
            m_workingCamera = Camera.main;
        }
    }
    
    public void Initialize(NUItem editorItem){
    }

    public void OnPointerDown(PointerEventData eventData) {
        Debug.Log("Click event dispatcher");

        // The screen position is passed with z = 0, which makes the ray start at the camera's near
        // plane.
        Vector3 point = new Vector3(eventData.position.x, eventData.position.y, 0);
        Ray ray = m_workingCamera.ScreenPointToRay(point);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit)){
            // The spawned effect is placed at the hit point and destroyed 1.5 seconds later, so
            // repeated clicks don't pile up objects.
            GameObject obj = (GameObject)Instantiate(Resources.Load("Particles/ClickStarParticles", typeof(GameObject)));
            obj.transform.position = hit.point;
            Destroy(obj, 1.5f);
        }
    }

    void Update() {
    }

    /// <summary>
    /// Checks the object itself first and then each ancestor in turn, and returns the nearest
    /// match. It returns null if nothing matches or if go is null.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component 
    {
        if (go == null) return null;
     
        var comp = go.GetComponent<T>();
     
        if (comp != null)
            return comp;
         
        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
      }
}
