using UnityEngine;

/// <summary>
/// While enabled, turns its camera with the device's gyroscope; disabling it puts the camera back
/// as it was.
/// </summary>
public class GyroCamera : MonoBehaviour
{
	// The attitude is relative to a device lying flat; the base turns it to look ahead.
	Quaternion m_baseRotation = Quaternion.Euler(90f, 0f, 0f);
	Quaternion m_startRotation;

	void OnEnable()
	{
		Input.gyro.enabled = true;
		m_startRotation = transform.localRotation;
	}

	void OnDisable()
	{
		transform.localRotation = m_startRotation;
	}

	void Update()
	{
		// The gyroscope reports a right-handed attitude; flipping z and w makes it Unity's
		// left-handed one.
		Quaternion attitude = Input.gyro.attitude;
		transform.localRotation = m_baseRotation * new Quaternion(attitude.x, attitude.y, -attitude.z, -attitude.w);
	}
}
