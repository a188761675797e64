// Stand-in for the TouchKit plugin: a small swipe recogniser that reads Input.touches every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

[Flags]
public enum TKSwipeDirection { Left = 1, Right = 2, Up = 4, Down = 8, All = Left | Right | Up | Down }

public class TKSwipeRecognizer
{
	public event Action<TKSwipeRecognizer> gestureRecognizedEvent;
	public int minimumNumberOfTouches = 1;
	public int maximumNumberOfTouches = 1;
	// Travel of the touches' average needed, as a share of the screen's shorter side.
	public float minimumDistance = 0.1f;
	public TKSwipeDirection swipesToDetect;
	public TKSwipeDirection completedSwipeDirection;
	internal bool m_fired;

	public TKSwipeRecognizer(TKSwipeDirection swipesToDetect)
	{
		this.swipesToDetect = swipesToDetect;
	}

	// Fires once a gesture when its touch count is within limits and it travelled far enough, mostly along one axis.
	internal void Check(Vector2 travel, int touchCount)
	{
		if (m_fired || touchCount < minimumNumberOfTouches || touchCount > maximumNumberOfTouches) return;
		float ax = Math.Abs(travel.x), ay = Math.Abs(travel.y);
		if (travel.magnitude < minimumDistance * Math.Min(Screen.width, Screen.height) || Math.Max(ax, ay) < 2 * Math.Min(ax, ay)) return;
		TKSwipeDirection dir = ax > ay ? (travel.x > 0 ? TKSwipeDirection.Right : TKSwipeDirection.Left) : (travel.y > 0 ? TKSwipeDirection.Up : TKSwipeDirection.Down);
		if ((swipesToDetect & dir) == 0) return;
		m_fired = true;
		completedSwipeDirection = dir;
		if (gestureRecognizedEvent != null) gestureRecognizedEvent(this);
	}

	public override string ToString()
	{
		return "[TKSwipeRecognizer] " + completedSwipeDirection + " with " + minimumNumberOfTouches + "-" + maximumNumberOfTouches + " touches";
	}
}

public class TouchKit : MonoBehaviour
{
	static TouchKit s_instance;
	static List<TKSwipeRecognizer> s_recognizers = new List<TKSwipeRecognizer>();
	Dictionary<int, Vector2> m_starts = new Dictionary<int, Vector2>();
	int m_peakTouches;

	public static void addGestureRecognizer(TKSwipeRecognizer recognizer)
	{
		if (s_instance == null)
		{
			GameObject go = new GameObject("TouchKit");
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<TouchKit>();
		}
		s_recognizers.Add(recognizer);
	}

	public static void removeAllGestureRecognizers()
	{
		s_recognizers.Clear();
	}

	// A gesture runs from the first touch down to the last touch up; its touch count is the most touches seen.
	void Update()
	{
		Touch[] touches = Input.touches;
		Vector2 travel = Vector2.zero;
		foreach (Touch t in touches)
		{
			if (t.phase == TouchPhase.Began || !m_starts.ContainsKey(t.fingerId)) m_starts[t.fingerId] = t.position;
			travel += t.position - m_starts[t.fingerId];
		}
		if (touches.Length > 0)
		{
			m_peakTouches = Math.Max(m_peakTouches, touches.Length);
			foreach (TKSwipeRecognizer r in s_recognizers.ToArray()) r.Check(travel / touches.Length, m_peakTouches);
		}
		foreach (Touch t in touches)
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) m_starts.Remove(t.fingerId);
		if (m_starts.Count > 0) return;
		m_peakTouches = 0;
		foreach (TKSwipeRecognizer r in s_recognizers) r.m_fired = false;
	}

	void OnDestroy()
	{
		if (s_instance == this) s_recognizers.Clear();
	}
}
