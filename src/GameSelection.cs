/*
 * Restarts the glow animator's "In" state from its beginning each time this object is enabled;
 * Hide fires the animator's "Hide" trigger.
 */
using UnityEngine;

public class GameSelection : MonoBehaviour
{
    public Animator BackgroundGlow;

    private void OnEnable()
    {
        Debug.Log("Play background glow");
        BackgroundGlow.Play("In", 0, 0);
    }

    public void Hide()
    {
        Debug.Log("Hide background glow");
        BackgroundGlow.SetTrigger("Hide");
    }
}
