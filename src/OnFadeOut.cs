/*
 * Deactivates its GameObject when OnFadeOutComplete is called.
 */
using UnityEngine;

public class OnFadeOut : MonoBehaviour
{
    public void OnFadeOutComplete()
    {
        gameObject.SetActive(false);
    }
}
