/*
 * Fills a seven-day attendance event panel from a list of daily rewards and plays a clear effect
 * for the current day. SetData shows each reward as a downloaded item image for clothes or as a
 * type icon otherwise, marks earlier days as cleared and starts EffectPlay, which animates the
 * current day after one second. OnClick_Close plays a sound, runs the callback given to SetData
 * and hides the panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Shared;

public class Panel_Attendance7Event : MonoBehaviour {

	// 초기 모션용 변수
	int dayIndex = -1;

	public UILabel[] label_Days;
	public UISprite[] sprite_EventItems;
	public UILabel[] label_EventDescs;
	public UILabel label_RemainTimeDesc;
	public GameObject[] imageParents;
	GameObject[] ImageObjects = new GameObject[7];

	public Animator[] clearEF_Animators;
	public GameObject[] clearEF_Particles;
	System.Action CloseCallback;

	//최초 생성시......
	void Awake()
	{
		// Hides every clear effect; clearEF_Animators needs at least as many entries as
		// clearEF_Particles.
		for (int i = 0; i < clearEF_Particles.Length; i++) {
			clearEF_Particles [i].SetActive (false);
			clearEF_Animators [i].enabled = false;
			clearEF_Animators [i].gameObject.SetActive (false);
		}

		dayIndex = -1;
	}
		
	void Update ()
	{

	}

	public void SetData(int day, List<EventWeekInfo> eventWeekInfoList, System.Action callback)
	{
		CloseCallback = callback;

		if (eventWeekInfoList == null) {
			return;
		}
			
		int i;
		// The UI arrays are indexed by list position, so each needs at least as many entries as
		// the list; ImageObjects holds seven.
		for (i = 0; i < eventWeekInfoList.Count; i++) {
			label_Days [i].text = string.Format (Localization.Get("POPUP_ATTENDANCE_7_EVENT_DAY"), i + 1);

			EventWeekInfo eventWeekInfo = eventWeekInfoList [i];
			eGlobal_ItemType itemType = NSUtils.GetItemTypeFromIndex (eventWeekInfo.itemIndex);

			if (itemType == eGlobal_ItemType.CLOTHES) {
				if (eventWeekInfo.itemIndex > 0) {
					// The previous image for this day is destroyed first, so repeated SetData
					// calls do not stack images.
					if (ImageObjects [i] != null) {
						GameObject.DestroyImmediate (ImageObjects [i]);
						ImageObjects [i] = null;
					}
					ImageObjects [i] = CDNImageDrawer.instance.Global_MakeItemImageObject (eventWeekInfo.itemIndex, CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM, imageParents [i], 4);
				}
				sprite_EventItems [i].gameObject.SetActive (false);
			}else {
				sprite_EventItems [i].gameObject.SetActive (true);
				sprite_EventItems [i].spriteName = NSUtils.GetSpriteName_TypeIconBig (eventWeekInfo.itemIndex);
				sprite_EventItems [i].MakePixelPerfect ();

				switch(itemType){
				case eGlobal_ItemType.CLOTHES_DRAW:
				case eGlobal_ItemType.CLOTHE_PACK:
					sprite_EventItems [i].transform.localScale = new Vector3 (0.45f, 0.45f, 1f);
					break;
				default:
					sprite_EventItems [i].transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
					break;
				}
			}

			ItemInfo itemInfo = Global_ItemTable.GetItemInfo (eventWeekInfo.itemIndex);
			if (itemInfo != null) {
				label_EventDescs [i].text = string.Format ("{0}\nX {1}", Localization.Get (itemInfo.item_name), eventWeekInfo.itemQty);
			} else {
				label_EventDescs [i].text = string.Empty;
			}

			// Days before the given day show their cleared animator object with the animator still
			// disabled; with day 3, entries 0 and 1 show it and entry 2 is animated by EffectPlay.
			if (i < day - 1) {
				clearEF_Animators [i].gameObject.SetActive (true);
			}
		}
		// dayIndex stays -1 when day is 0 or less, so no effect plays; a null list returns earlier
		// and leaves dayIndex unchanged.
		dayIndex = day - 1;
		if (dayIndex > -1) {
			StartCoroutine ("EffectPlay");
		}
	}
	IEnumerator EffectPlay(){
		yield return new WaitForSeconds (1f);
		clearEF_Particles [dayIndex].SetActive (true);
		clearEF_Animators [dayIndex].enabled = true;
		clearEF_Animators [dayIndex].gameObject.SetActive (true);
	}

	public void OnClick_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (CloseCallback != null) {
			CloseCallback ();
		}
		this.gameObject.SetActive(false);
	}
}
