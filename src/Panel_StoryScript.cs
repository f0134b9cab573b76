/*
 * Plays a sequence of story scripts, each tagged with a seq number and a draw type, by sending
 * every script whose seq equals the current position to one of four widgets or to a reward popup.
 * SetStoryScript must be called first: it stores the list, resets the position to 1, computes the
 * seq range and starts image setup for each script. Show then draws the current step. OnNext,
 * OnPrev and OnPage move the position and redraw, and any move out of range goes to OnEnd, which
 * hides everything and runs the queued callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_StoryScript : MonoBehaviour {

	public Animation m_animation;
	public StoryScriptUI CharacterSmall;
	public StoryScriptUI CharacterLeft;
	public StoryScriptUI CharacterRight;
	public StoryScriptIntro IntroStory;
	public StoryEditUI EditUI;
	private List<StoryScript> m_list_script = new List<StoryScript>();
	private int current_seq = 1;
	private int min_seq = 99999;
	private int max_seq = -1;
	/// <summary>
	/// Each SetStoryScript call adds its callback, null included; OnEnd drops all but the newest
	/// entry and runs that one, so only the most recent caller is notified.
	/// </summary>
	Queue<System.Action> m_callback_list = new Queue<System.Action>();

	//------------------------------------------------------------------------------
	public void SetStoryScript(List<StoryScript> list_script, System.Action callback = null) {
		// The list is kept by reference, so later changes to the caller's list show up here.
		m_list_script = list_script; m_callback_list.Enqueue(callback);
		current_seq = 1; SetMinMaxSeq(); InitCDNImage();
		CommonDataCenter.is_Vibrate = DataManager.GetData_Byte("Setting_Vibration") == 0;
	}

	/// <summary>
	/// Scans every script for the smallest and largest seq; seqs 1, 2, 2, 5 give min 1 and max 5.
	/// An empty list leaves the values 99999 and -1, so the first OnNext ends the story.
	/// </summary>
	private void SetMinMaxSeq() {
		min_seq = 99999; max_seq = -1;
		for (int i = 0; i < m_list_script.Count; i++) {
			var temp_script = m_list_script[i];
			// 큰 seq를 max로 설정합니다.
			if (max_seq < temp_script.seq) max_seq = temp_script.seq;
			// 작은 seq를 min으로 설정합니다.
			if (min_seq > temp_script.seq) min_seq = temp_script.seq;
		}
	}

	/// <summary>
	/// Image preparation is done per draw type; ITEM_POPUP scripts are skipped here and are handled
	/// only when their step is shown.
	/// </summary>
	private void InitCDNImage() {
		for (int i = 0; i < m_list_script.Count; i++) {
			var temp_script = m_list_script[i];
			switch (temp_script.drawType) {
			case eStoryScriptDrawType.SMALL:		CharacterSmall.InitCDNImage(temp_script);		break;
			case eStoryScriptDrawType.BIG_LEFT:	CharacterLeft.InitCDNImage(temp_script);		break;
			case eStoryScriptDrawType.BIG_RIGHT:	CharacterRight.InitCDNImage(temp_script);		break;
			case eStoryScriptDrawType.INTRO_STORY:	IntroStory.InitCDNImage(temp_script);		break;
			}
		}
	}

	//------------------------------------------------------------------------------
	public void OnNext(){
		current_seq ++;
		// Stepping past max_seq, e.g. from 5 to 6, ends the story instead of drawing an empty
		// step.
		if (current_seq > max_seq) { OnEnd(); return; }
		ShowCurrentScript();
	}

	public void OnPrev(){
		current_seq --;
		// Stepping below 1 also ends the story rather than staying on the first step.
		if (current_seq < 1) { OnEnd(); return; }
		ShowCurrentScript();
	}

	public void OnPage(int seq) {
		// The upper bound here is the script count; with 4 scripts, OnPage(5) ends the story, and
		// OnPage(0) is accepted but draws nothing unless a script has seq 0.
		if (seq < 0 || m_list_script.Count < seq) { OnEnd(); return; }
		current_seq = seq;
		ShowCurrentScript();
	}

	//------------------------------------------------------------------------------
	public void OnEnd(){
		// 모든 UI를 끝엣 상태로 변경시킵니다.
		current_seq = max_seq; HideAll();
		// Main의 처음으로 돌아갑니다.
		if (m_callback_list.Count > 1) {
			while (m_callback_list.Count > 1) {
				m_callback_list.Dequeue();
			}
		}
		// The callback runs before Hide, while the panel is still active.
		System.Action callback = m_callback_list.Dequeue();
		if (callback != null) callback();
		Hide();
	}

	//------------------------------------------------------------------------------
	public void ShowCurrentScript() {
		HideAll();	// 현재 스크립트 위젯만 보여야하므로 모든 스크립트 UI를 끕니다.
		// Every script is checked, so all scripts that share the current seq are drawn together in
		// one step.
		for (int i = 0; i < m_list_script.Count; i++){
			var temp_script = m_list_script[i];
			if (temp_script.seq == current_seq){							// 시퀀스가 일치하면 스크립트에 따라 보여줍니다.
				switch (temp_script.drawType) {
				case eStoryScriptDrawType.SMALL:		CharacterSmall.SetStoryScript(temp_script);		break;
				case eStoryScriptDrawType.BIG_LEFT:		CharacterLeft.SetStoryScript(temp_script);		break;
				case eStoryScriptDrawType.BIG_RIGHT:	CharacterRight.SetStoryScript(temp_script);		break;
				// HideAll does not touch this popup, so it is not closed when the step changes.
				case eStoryScriptDrawType.ITEM_POPUP:	SetItemPopup(temp_script);						break;
				case eStoryScriptDrawType.INTRO_STORY:	IntroStory.SetStoryScript(temp_script);			break;
				}
			}
		}
	}
	//------------------------------------------------------------------------------
	public void HideAll() {
		CharacterSmall.Hide();
		CharacterLeft.Hide();
		CharacterRight.Hide();
		IntroStory.Hide();
		EditUI.gameObject.SetActive(false);
	}

	private void SetItemPopup(StoryScript script) {
		UIPanel itemPopupPanel = PanelManager.GetPanel("Popup_RewardDetail");
		if(itemPopupPanel != null){
			UIPanel panel = gameObject.GetComponent<UIPanel>();
			if (panel != null) itemPopupPanel.depth = panel.depth + 10;//스토리를 볼려는데 팝업이 안보일 수 있기에 높게 깊이 준다.
			Popup_RewardDetail popupRewardDetail = itemPopupPanel.GetComponent<Popup_RewardDetail>();
			int itemIndex = 0;
			// For this draw type ImgName holds the item index as text; if it does not parse as an
			// integer, no popup is opened, though its depth may already have been raised.
			if(popupRewardDetail != null && int.TryParse(script.ImgName, out itemIndex)){
				popupRewardDetail.InitPopup(itemIndex, 1, true);//스토리 팝업이다.이펙트 재생시키지 않기 위해서.
				popupRewardDetail.Show();
			}
		}
	}

	//------------------------------------------------------------------------------
	public void Show() {
		// Widgets are filled before the panel is activated.
		ShowCurrentScript();
		this.gameObject.SetActive(true);
	}
	//------------------------------------------------------------------------------
	public void Hide() {
		this.gameObject.SetActive(false);
	}
}
