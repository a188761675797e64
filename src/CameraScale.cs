/*
 * Fits the camera's viewport to the XAspect:YAspect ratio at start: on a narrower screen it
 * shrinks the height and centres it vertically, and on a wider one it shrinks the width and
 * centres it horizontally.
 */
using UnityEngine;

public class CameraScale : MonoBehaviour {
	
	public float XAspect = 16f;
	public float YAspect = 9f;
	
	void Start () 
	{
		float IdealRatio = XAspect / YAspect;
		float AspectRatio = (float)Screen.width / (float)Screen.height;
		float CurRatio = AspectRatio / IdealRatio;
		Camera APerspectiveCamera = gameObject.GetComponent<Camera>();
		// For example, a 4:3 screen against 16:9 gives CurRatio 0.75, so the viewport height
		// becomes 0.75 and y becomes 0.125.
		if(CurRatio < 1.0f)
		{
			Rect rect = APerspectiveCamera.rect;
			rect.width = 1f;
			rect.height = CurRatio;
			rect.x = 0;
			rect.y = (1- CurRatio)/2f;
			APerspectiveCamera.rect = rect;
		}
		else
		{
			float scalewidth = 1f / CurRatio;
			Rect rect = APerspectiveCamera.rect;
			rect.width = scalewidth;
			rect.height = 1f;
			rect.x = (1f - scalewidth)/2f;
			rect.y = 0;;
			APerspectiveCamera.rect = rect;
		}
	}
	
}
