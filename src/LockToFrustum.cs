using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps this object pinned to a chosen edge of the camera's view at its current depth, recomputed
/// every frame.
/// </summary>
public class LockToFrustum : MonoBehaviour
{
	public enum eHorizSide { None, Left, Right }
	public enum eVertSide { None, Top, Bottom, Middle }

	public Camera AttachCamera;
	public eHorizSide HorizSide;
	public eVertSide VertSide;
	public Vector3 Offset;
	// the offset placed by the last Attach, taken off again before the next one measures
	Vector3 appliedOffset;

	IEnumerator Start()
	{
		if ( AttachCamera == null )
		{
			Debug.LogWarning( "No camera to attach to." );
			enabled = false;
			yield break;
		}

		// Waiting until the end of the frame lets the camera settle before the first placement.
		yield return new WaitForEndOfFrame();

		Attach();
	}

	void Update()
	{
		Attach();
	}

	void Attach()
	{
		// distance from camera to this thing, less the depth offset applied last frame
		Plane near = new Plane( AttachCamera.transform.forward, AttachCamera.transform.position );
		float dist = near.GetDistanceToPoint( transform.position ) - appliedOffset.z;
		// An object lying on the camera plane falls back to a fixed depth of 94.
		if ( dist == 0 )
		{
			dist = 94;
		}

		// calc frustum size
		float height = 2.0f * dist * Mathf.Tan( AttachCamera.fieldOfView * 0.5f * Mathf.Deg2Rad );
		// Frustum height at the depth is 2·d·tan(fov/2); e.g. d 10 at fov 60 gives about 11.5, and
		// width is that times the aspect.
		float width = height * AttachCamera.aspect;

		// determine position in local camera space, less the offset applied last frame
		Vector3 pos = AttachCamera.transform.InverseTransformPoint( transform.position ) - appliedOffset;
		if ( HorizSide == eHorizSide.Left || HorizSide == eHorizSide.Right )
		{
			// Horizontal or vertical set to None keeps the current camera-space coordinate.
			float dir = ( HorizSide == eHorizSide.Left ) ? -1 : 1;
			pos.x = dir * width * 0.5f;
		}

		if ( VertSide == eVertSide.Top || VertSide == eVertSide.Bottom )
		{
			float dir = (VertSide == eVertSide.Top) ? 1 : -1;
			pos.y = dir * height * 0.5f;
		}
		else if ( VertSide == eVertSide.Middle )
		{
			pos.y = 0;
		}

		pos.z = dist;

		// apply offset
		pos.x += Offset.x;
        pos.y += Offset.y;
        pos.z += Offset.z;

        // transform from camera space to world space
        pos = AttachCamera.transform.TransformPoint( pos );

		transform.position = pos;
		appliedOffset = Offset;
	}

}
