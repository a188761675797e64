using UnityEngine;

public class CameraTracking : MonoBehaviour {
	public float zoomOutFOV = 40;
	public float zoomInFOV = 35;
	public float transitionSpeed = 2;
	public Transform camLeft;
	public Transform camRight;
	
	public float relativeDistance = 0.5f;
	public GameObject target;
	
	// distance between the camera and the target character
	private float distance;
	
	// original distance between camera and target located in Awake
	private float origDist;
	
	private Vector3 relativePt;
	
	void Awake()
	{
		// target must already be assigned here; origDist is the distance the zoom compares
		// against.
		origDist = Vector3.Distance(target.transform.position, transform.position);
	}

	void Update () 
	{

		// get distance between camera and following target
		distance = Vector3.Distance(target.transform.position, transform.position);
		
		// zoom camera in and out if target goes out of bounds, as indicated by the distance between the
		// camera and the target. Otherwise, keep at the desired FOV.
		if(distance > origDist)
		{
			// The FOV change applies to Camera.main, which need not be this object's camera. At 60
			// fps with transitionSpeed 2, each frame closes about 3% of the gap.
			Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, zoomInFOV, transitionSpeed * Time.deltaTime);
		}
		
		else
		{
			Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, zoomOutFOV, transitionSpeed * Time.deltaTime);
		}
		
		// The target is taken into camera space, where positive x means it is to the camera's
		// right.
		relativePt = transform.InverseTransformPoint(target.transform.position);
		
		// implements the behavior of the camera as it should pan left, right, and not move vertically (y-axis)
	 	if (relativePt.x > relativeDistance)
		{
			transform.position = Vector3.Lerp(transform.position, camLeft.position, 
				transitionSpeed * Time.deltaTime);
			transform.rotation = Quaternion.Slerp(transform.rotation, camLeft.rotation, transitionSpeed * Time.deltaTime);
		}
		else if (relativePt.x < -relativeDistance)
		{
			transform.position = Vector3.Lerp(transform.position, camRight.position, 
				transitionSpeed * Time.deltaTime);
			transform.rotation = Quaternion.Slerp(transform.rotation, camRight.rotation, transitionSpeed * Time.deltaTime);
		}
				
	}
}
