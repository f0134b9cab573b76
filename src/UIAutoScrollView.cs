/*
 * Extends the scroll view with AutoScroll. It jumps the content to a start offset on the movement
 * axis and shifts the panel's clip offset by the same amount so clipping stays aligned. It then
 * springs the content to an end offset.
 */
using UnityEngine;

public class UIAutoScrollView : UIScrollView {

	public UIAutoScrollView()
	{
	}
	
	public void AutoScroll(float startConstraint, float endConstraint)
	{
		Vector3 pos = mTrans.localPosition;
		Vector3 startOffsetVec = Vector3.zero;
		Vector3 endOffsetVec = Vector3.zero;
		
		// Only the movement axis gets the constraints; for any other movement both offsets stay
		// zero, so the content jumps to and springs to the origin.
		if (movement == Movement.Horizontal)
		{
			startOffsetVec = new Vector3(startConstraint, 0, 0);
			endOffsetVec = new Vector3(endConstraint, 0, 0);
		}
		else if (movement == Movement.Vertical)
		{
			startOffsetVec = new Vector3(0, startConstraint, 0);
			endOffsetVec = new Vector3(0, endConstraint, 0);
		}
		
		mTrans.localPosition = startOffsetVec;
		
		Vector3		displacement = startOffsetVec - pos;
			
		// The clip offset moves opposite to the transform's displacement; for example, moving the
		// content by +40 on y lowers the clip y by 40, so the clipped area follows the content.
		Vector2 co = mPanel.clipOffset;
		co.x -= displacement.x;
		co.y -= displacement.y;
		mPanel.clipOffset = co;
		
		Bounds b = bounds;
		Vector3 constraint = mPanel.CalculateConstrainOffset(b.min, b.max);
		
		// Animates from the start offset to endOffsetVec; the strength ends as 8 because it is set
		// after Begin.
		SpringPanel.Begin(mPanel.cachedGameObject, endOffsetVec, 13f).strength = 8f;
		
		
	}
}
