/*
 * Renders a prop into a texture for use as an icon. TakePicture saves the prop's transform and
 * layer, then moves it to the staging spot or a per-tag override, puts its hierarchy on the "RTT"
 * layer and renders the camera once. It then copies the pixels into a new Texture2D and restores
 * the prop and the active render texture. The camera is disabled in Start, so it only renders when
 * TakePicture calls Render.
 */
using UnityEngine;

[System.Serializable]
public class IconOffest
{
    public string tag;
    public Transform transform;
}

public class IconRenderer : MonoBehaviour 
{
    public Camera camera;
    public Material[] Backgrounds;
    public GameObject PropLocation;
    public GameObject Background;
    public RenderTexture RT;
    /// <summary>
    /// Entries whose tag matches override the staging transform; if several match, the last one
    /// wins.
    /// </summary>
    public IconOffest[] Offesets;

    void Start()
    {
        camera.enabled = false;
    }

    public Texture2D TakePicture(GameObject prop, int backgroundNumber, string tag)
    {
        // The temporary object only holds the prop's original transform values and is destroyed
        // before returning.
        GameObject tempoGO = new GameObject();
        tempoGO.transform.position = prop.transform.position;
        tempoGO.transform.rotation = prop.transform.rotation;
        tempoGO.transform.localScale = prop.transform.localScale;
        int originalLayer = prop.layer;
        
        RenderTexture PreviousTarget = RenderTexture.active;
        // backgroundNumber must be a valid index into Backgrounds.
        Background.renderer.material = Backgrounds[backgroundNumber];
        
        prop.transform.position = PropLocation.transform.position;
        prop.transform.rotation = PropLocation.transform.rotation;
        prop.transform.localScale = PropLocation.transform.localScale;

        foreach (IconOffest icon in Offesets)
        {
            if (icon.tag == tag)
            {
                prop.transform.position = icon.transform.position;
                prop.transform.rotation = icon.transform.rotation;
                prop.transform.localScale = icon.transform.localScale;
            }
        }

        SetLayersRecursively(prop, LayerMask.NameToLayer("RTT"));

        // ReadPixels reads from the active render texture, so the camera's target is made active
        // around Render and read, then the previous one is restored.
        RenderTexture.active = camera.targetTexture;
        camera.Render();

        Texture2D Preview = new Texture2D(camera.targetTexture.width, camera.targetTexture.height);
        Preview.ReadPixels(new Rect(0, 0, camera.targetTexture.width, camera.targetTexture.height), 0, 0);
        Preview.Apply();
        RenderTexture.active = PreviousTarget;

        prop.transform.position = tempoGO.transform.position;
        prop.transform.rotation = tempoGO.transform.rotation;
        prop.transform.localScale = tempoGO.transform.localScale;

        SetLayersRecursively(prop, originalLayer);

        Destroy(tempoGO);

        return Preview;
    }

    /// <summary>
    /// Sets the layer on go and, depth first, on every descendant.
    /// </summary>
    public static void SetLayersRecursively(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayersRecursively(child.gameObject, layer);
        }
    }
}
