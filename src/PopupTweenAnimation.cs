/*
 * Gives a popup an NGUI open and close animation. A scale tween and an alpha tween are found or
 * added at Awake, and both share one overshooting curve and a 0.2 second duration. Show methods
 * restart the tweens forward, while hide methods play them in reverse and set bExit. FinishTween
 * is hooked only to the alpha tween's finish and deactivates the object once a reverse run
 * completes.
 */
using UnityEngine;

public class PopupTweenAnimation : MonoBehaviour
{
    private AnimationCurve _TweenCurve = null;
	private TweenScale localTweenScale = null;
	private TweenAlpha localTweenAlpha = null;

    private bool bExit = false;

	// Use this for initialization
	void Awake ()
    {
		// The curve reaches 1.08 at 76% of the run and then settles at 1.0, so the tween factor
		// overshoots its end before coming back.
		_TweenCurve = new AnimationCurve( new Keyframe(0.0f, 0.0f, 2.0f, 2.0f), new Keyframe(0.76f, 1.08f, 1.26f, 1.26f), new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));
		localTweenScale = this.gameObject.GetComponent( typeof(TweenScale) ) as TweenScale;
        if( localTweenScale == null )
        {
            localTweenScale = this.gameObject.AddComponent( typeof(TweenScale) ) as TweenScale;
        }
        localTweenScale.from = new Vector3( 0.8f, 0.8f, 0.8f );
        localTweenScale.to = Vector3.one;
        localTweenScale.duration = 0.2f;
        localTweenScale.animationCurve = _TweenCurve;

		localTweenAlpha = this.gameObject.GetComponent( typeof(TweenAlpha) ) as TweenAlpha;
        if( localTweenAlpha == null )
        {
            localTweenAlpha = this.gameObject.AddComponent( typeof(TweenAlpha) ) as TweenAlpha;
        }
		localTweenAlpha.from = 0.25f;
		localTweenAlpha.to = 1.0f;
        localTweenAlpha.duration = 0.2f;
		localTweenAlpha.animationCurve = _TweenCurve;
		// Only the alpha tween reports completion, so every hide path must reverse the alpha tween
		// or the object is never deactivated.
		localTweenAlpha.AddOnFinished( FinishTween );
	}

	public  void TweenAlphaShow()
	{
		bExit = false;
		if( localTweenAlpha != null )
		{
            localTweenAlpha.PlayForward();
            localTweenAlpha.enabled = true;
			// ResetToBeginning after PlayForward restarts the run from its start value. A show
			// that interrupts a half-finished hide therefore begins again from the start, not from
			// the current point.
			localTweenAlpha.ResetToBeginning();
		}
	}

	public void TweenAlphaHide()
	{
		bExit = true;
		
		if( localTweenAlpha != null )
		{			
			localTweenAlpha.PlayReverse();
		}
	}

    public void TweenShow()
    {
		bExit = false;
		if( localTweenScale != null )
		{
            localTweenScale.PlayForward();
            localTweenScale.enabled = true;
			localTweenScale.ResetToBeginning();
            localTweenAlpha.PlayForward();
            localTweenAlpha.enabled = true;
            localTweenAlpha.ResetToBeginning();
		}
	}
	
	public void TweenHide()
	{
		bExit = true;
		
		if( localTweenScale != null )
		{			
			localTweenScale.PlayReverse();
            localTweenAlpha.PlayReverse();
		}
	}
	
	public void FinishTween()
	{
		// Finish also fires after a forward run, and bExit being false then keeps the popup open.
		// The flag is cleared after use so a later forward finish does not close the popup.
		if( bExit )
        {
        	gameObject.SetActive( false );
        	bExit = false;
        }
	}
}
