using UnityEngine;

/// <summary>
/// Added to a star to make it pop once: it swells to popScale and settles back to its size over
/// duration seconds, then switches itself off.
/// </summary>
public class PopStar : MonoBehaviour
{
	public float popScale = 1.5f;
	public float duration = 0.5f;

	Vector3 m_baseScale;
	float m_time;

	void Start()
	{
		m_baseScale = transform.localScale;
	}

	void Update()
	{
		m_time += Time.deltaTime;
		float t = Mathf.Clamp01(m_time / duration);
		transform.localScale = m_baseScale * Mathf.Lerp(1f, popScale, Mathf.Sin(t * Mathf.PI));
		if (t >= 1f)
		{
			transform.localScale = m_baseScale;
			enabled = false;
		}
	}
}
