/*
 * Animates an icon between its expanded spot and CollapsedPosition. OnChangeMode starts a
 * transition only from a settled state in the opposite mode, and it stores a callback. Update then
 * advances mProgress, moves x and y along the two curves and lerps scale between one and zero. On
 * reaching 1 it settles and calls the callback with its parameter. SetOrigin supplies the expanded
 * position, and SetMode snaps straight to collapsed.
 */
using UnityEngine;

public class CharmIconAnimation : MonoBehaviour
{
	public enum CharmIconAnimationEnum
	{
		SwitchToExpanded,
		Expanded,
		SwitchToCollapsed,
		Collapsed
	}
	
	public Vector3 CollapsedPosition = Vector3.zero;
	public AnimationCurve CollapseHorizontal;
	public AnimationCurve CollapseVertical;
	
	void Start ()
	{
		
	}
	
	/// <summary>
	/// Progress per second, so a transition lasts about 1/6 s (6 × 0.1667 ≈ 1).
	/// </summary>
	float CollapseSpeed = 6.0f;
	
	System.Action<int> mOnDone;
	int mOnDoneParam;

    CharmIconAnimationEnum mState = CharmIconAnimationEnum.Expanded;
	public Vector3 mLastExpandedPosition;
	float mProgress = 0.0f;
	Vector3 scaleExpanded = Vector3.one;
	Vector3 scaleCollapsed = Vector3.zero;
	
	public void SetOrigin(Vector3 origin)
	{
		mLastExpandedPosition = origin;
	}
	
	void Update ()
	{
		if(mState == CharmIconAnimationEnum.SwitchToCollapsed)
		{
			mProgress = Mathf.Clamp01(mProgress + Time.deltaTime * CollapseSpeed);
			
			// Clamp01 makes exactly 1.0 reachable, so this test fires once, and the position below
			// is still applied on that last frame.
			if(mProgress == 1.0f)
			{
				mState = CharmIconAnimationEnum.Collapsed;
				
				//Call OnDone function
				if(mOnDone != null) {
					mOnDone(mOnDoneParam);
				}
			}
			
			Vector3 pos = this.transform.localPosition;
			pos.x = Mathf.Lerp(mLastExpandedPosition.x, CollapsedPosition.x, CollapseHorizontal.Evaluate(mProgress));
			pos.y = Mathf.Lerp(mLastExpandedPosition.y, CollapsedPosition.y, CollapseVertical.Evaluate(mProgress));
			// z jumps straight to the collapsed depth rather than following a curve.
			pos.z = CollapsedPosition.z;
			this.transform.localPosition = pos;
			
			this.transform.localScale = Vector3.Lerp(scaleExpanded, scaleCollapsed, mProgress);
		}
		else if(mState == CharmIconAnimationEnum.SwitchToExpanded)
		{
			mProgress = Mathf.Clamp01(mProgress + Time.deltaTime * CollapseSpeed);
			
			if(mProgress == 1.0f)
			{
				mState = CharmIconAnimationEnum.Expanded;
				
				//Call OnDone function
				if(mOnDone != null) {
					mOnDone(mOnDoneParam);
				}
			}
			
			Vector3 pos = this.transform.localPosition;
			// The curves are evaluated at 1 − progress, so expanding replays the collapse path in
			// reverse: at progress 0.25 they read 0.75.
			pos.x = Mathf.Lerp(mLastExpandedPosition.x, CollapsedPosition.x, CollapseHorizontal.Evaluate(1.0f - mProgress));
			pos.y = Mathf.Lerp(mLastExpandedPosition.y, CollapsedPosition.y, CollapseVertical.Evaluate(1.0f - mProgress));
			pos.z = mLastExpandedPosition.z; //Expand to its original position
			this.transform.localPosition = pos;
			
			this.transform.localScale = Vector3.Lerp(scaleCollapsed, scaleExpanded, mProgress);
		}
	}
	
	public void OnChangeMode(bool expand, System.Action<int> callback, int param)
	{
		// Calls made during a transition, or that ask for the current mode, are ignored and their
		// callback is not stored.
		if((mState == CharmIconAnimationEnum.Expanded && expand == false))
		{
			mProgress = 0.0f;
			mState = CharmIconAnimationEnum.SwitchToCollapsed;
			mOnDone = callback;
			mOnDoneParam = param;
		}
		else if((mState == CharmIconAnimationEnum.Collapsed && expand == true))
		{
			mProgress = 0.0f;
			mState = CharmIconAnimationEnum.SwitchToExpanded;
			mOnDone = callback;
			mOnDoneParam = param;
		}
	}
	
	public void SetMode(bool expand) {
		// SetMode(true) changes nothing; only collapsing is applied.
		if(expand == false)
		{
			this.transform.localPosition = CollapsedPosition;
			this.transform.localScale = scaleCollapsed;
			mState = CharmIconAnimationEnum.Collapsed;
		}
	}
}
