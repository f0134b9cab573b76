/*
 * Shows a popup of feedback tips from a global table as a scrolled list, with a row of round
 * indicator sprites, one per tip. Activate builds the list and indicators on its first call,
 * selects a random tip and enables the object, which makes OnEnable replay the opening tweens.
 * SetFeedback moves the highlighted indicator and the scrollbar together, and OnChange_value calls
 * it when scrolling centers a different item. OnBtn_Close plays the tweens backwards and sets
 * isExit, so FinishTweenScale deactivates the popup only after a close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Shared;

public class InGame_Popup_FailFeedBack : MonoBehaviour
{
	public Feedback_Item item;

	public UIGrid item_grid;
	public UIScrollView drag_panel;
	public UIScrollBar item_scrollbar;
	public UIGrid round_grid;
	public UISprite sprite_round;

	/// <summary>
	/// Index of the tip whose round sprite is highlighted; SetFeedback resets this one before
	/// moving to the new index.
	/// </summary>
	private int round_idx = 0;
	/// <summary>
	/// Set only by OnBtn_Close, so FinishTweenScale ignores the end of the opening forward play.
	/// </summary>
	private bool isExit = false;

	private List<GameTip> tipFeedback = new List<GameTip>();
	private List<UISprite> rounds = new List<UISprite>();

	void OnEnable()
	{
		this.isExit = false;

		// Plays both tweens forward and then rewinds them, so every opening animates from the
		// start values even if a reverse close left them elsewhere.
		this.gameObject.GetComponent<TweenScale> ().PlayForward ();
		this.gameObject.GetComponent<TweenAlpha> ().PlayForward ();
		this.gameObject.GetComponent<TweenScale> ().enabled = true;
		this.gameObject.GetComponent<TweenAlpha> ().enabled = true;
		
		this.gameObject.GetComponent<TweenScale> ().ResetToBeginning ();
		this.gameObject.GetComponent<TweenAlpha> ().ResetToBeginning ();
	}
	
	void OnDisable()
	{
		this.isExit = false;
	}
	
	public void Activate()
	{
		// The list is built on the first opening only; a later opening starts on another random tip.
		if (this.tipFeedback.Count == 0)
			Init_FeedBack_List ();
		else
			this.SetFeedback (UnityEngine.Random.Range(0, this.tipFeedback.Count));
		this.gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Adds one Feedback_Item and one round sprite clone for each tip, in the same order, so the
	/// tip, item and indicator for index i line up for SetFeedback.
	/// </summary>
	private void Init_FeedBack_List()
	{
		ClearGameTipList ();
		
		List<GameTip> feedbackList = Global_GameTipTable.GetAllFeedBack ();
		
		for (int i=0; i<feedbackList.Count; ++i)
		{
			GameTip info = feedbackList[i];
			this.tipFeedback.Add(info);

			Feedback_Item item = Instantiate(this.item) as Feedback_Item;
			item.transform.parent = this.item_grid.transform;
			item.transform.localScale = Vector3.one;
			item.name = string.Format("FeedBack_Item_{0}", i);
			item.Init_Item(info, i);

			UISprite round = Instantiate(this.sprite_round) as UISprite;
			round.transform.parent = this.round_grid.transform;
			round.transform.localScale = Vector3.one;
			round.name = string.Format("FeedBack_Item_Round{0}", i);
			rounds.Add(round);
		}

		// The template is hidden only after all clones were made from it while it was still
		// active.
		this.sprite_round.gameObject.SetActive(false);
		// One scrollbar step per tip, matching the i/(n-1) values that SetFeedback writes.
		item_scrollbar.numberOfSteps = feedbackList.Count;
		this.item_grid.Reposition();
		this.round_grid.Reposition();
		this.SetFeedback (UnityEngine.Random.Range(0,feedbackList.Count));
	}
	
	private void ClearGameTipList()
	{
		this.tipFeedback.Clear();
		this.rounds.Clear();
	}
	
	/// <summary>
	/// The index must be between 0 and Count-1 because it indexes rounds; on the first call
	/// round_idx is still 0, so rounds[0] is reset before the new one is highlighted.
	/// </summary>
	private void SetFeedback(int index)
	{
		this.rounds[this.round_idx].spriteName = "ob_58";
		this.round_idx = index;

		// Maps index to scrollbar value i/(n-1). With 5 tips, index 3 gives 3/4 = 0.75. With
		// one tip the divisor is zero.
		this.item_scrollbar.value = this.round_idx / (this.tipFeedback.Count - 1.0f);

		this.rounds[this.round_idx].spriteName = "ob_57";
	}
	
	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON, 0);

		this.isExit = true;

		this.gameObject.GetComponent<TweenScale> ().PlayReverse ();
		this.gameObject.GetComponent<TweenAlpha> ().PlayReverse ();
	}
	
	public void FinishTweenScale()
	{
		if (this.isExit)
		{
			this.gameObject.SetActive (false);
			this.isExit = false;
		}
	}

	/// <summary>
	/// Returns early when nothing is centered or when the centered item's order already equals
	/// round_idx, so the indicator and scrollbar are updated only when the centered item changes.
	/// </summary>
	public void OnChange_value()
	{
		GameObject centered = this.item_grid.GetComponent<UICenterOnChild> ().centeredObject;
		
		if (centered == null)
		{
			return ;
		}
		
		int order = centered.GetComponent<Feedback_Item> ().Get_Order ();
		
		if (order == this.round_idx)
		{
			return;
		}
		
		this.SetFeedback (order);
	}
}
