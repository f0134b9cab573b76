/*
 * Shows a monthly attendance grid. SetAttendanceReward titles the panel by user type and creates
 * one day item per table row on its first call, then reuses those items on later calls. It marks
 * the days up to the accrued count as past. When isFirst is set, it starts a half-second delayed
 * shake that then highlights today's item, and the close button is ignored until that delay has
 * run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_AttendanceReward : MonoBehaviour
{
	public AttendanceDayItem itemObject;
	public Transform listParent;

	public UISprite sprite_TodayOutline;
	public UILabel text_Title;

	public TweenRotation tremorTween;

	private AttendanceDayItem	todayItem;

	/// <summary>
	/// Stays true from the start of the shake until its delay ends, and OnClick_Close does nothing
	/// while it is set.
	/// </summary>
	private bool isProduction = false;

	/// <summary>
	/// Once set, later calls index rewardItemList instead of instantiating, so the first call
	/// decides how many items exist.
	/// </summary>
	private bool isCreateItem = false;

	private List<GameObject>	rewardItemList = new List<GameObject>();

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	public void SetAttendanceReward(byte userType, byte accruedCnt, bool isFirst = true)
	{
		// A user type not listed here leaves the title as it was.
		switch (userType)
		{
		case (byte)eAttendanceUserTypeServer.NORMAL:
			text_Title.text = Localization.Get("MAIN_ATTENDANCE_REWARD_TITLE");
			break;
		case (byte)eAttendanceUserTypeServer.NEW_PLAYER:
			text_Title.text = Localization.Get("MAIN_ATTENDANCE_REWARD_TITLE_2");
			break;
		case (byte)eAttendanceUserTypeServer.NEW_NT:
			text_Title.text = Localization.Get("MAIN_ATTENDANCE_REWARD_TITLE_3");
			break;
		}

		todayItem = null;

		List<Shared.AttendanceMonthlyItem> itemList = Shared.ThreadSafeSingleton<Shared.Global_AttendanceMonthlyTable>.Instance.GetAttendanceItemList(userType);

		for (int i = 0; i < itemList.Count; ++i)
		{
			GameObject newItem = null;
			if (!isCreateItem)
			{
				newItem = Instantiate(itemObject.gameObject) as GameObject;
				newItem.transform.parent = listParent;

				newItem.name = string.Format("Day_{0}", i);
				// Lays out seven items per row, 127 units apart, with each row 120 units lower.
				// For example, i = 9 lands at (254, -120).
				newItem.transform.localPosition = new Vector3(127 * (i % 7), -120 * (i / 7), 0);
				newItem.transform.localScale = Vector3.one;

				rewardItemList.Add(newItem);
			}
			else
			{
				newItem = rewardItemList[i];
			}

			bool isToday = false;
			bool isPast = false;

			// Item accruedCnt - 1 is today and counts as past, and every earlier item is past. For
			// example, accruedCnt = 3 makes items 0 and 1 past and item 2 today. With accruedCnt =
			// 0 the index is -2, so no item is past.
			if (i == accruedCnt - 1)
			{
				isToday = true;
				isPast = true;
			}
			else
			{
				int index = accruedCnt - 2;
				if (index >= 0)
				{
					isPast = i <= index ? true : false;
				}
			}

			AttendanceDayItem dayItem = newItem.GetComponent<AttendanceDayItem>();
			if (dayItem != null)
			{
				dayItem.SetItem(itemList[i].day, itemList[i].qty, itemList[i].itemindex, isPast, isFirst);
			}

			if (isToday == true)
			{
				todayItem = dayItem;

			}
		}

		if (isFirst == true)
		{
			isProduction = true;
			TremorProduction();
		}

		if (!isCreateItem)
		{
			isCreateItem = true;
		}

	}

	public void TremorProduction()
	{
		StartCoroutine(_TremorProduction());
	}

	/// <summary>
	/// The half-second wait keeps isProduction set. After it, the tween restarts from its first
	/// frame and today's item, if there is one, gets its highlight.
	/// </summary>
	private IEnumerator _TremorProduction()
	{
		yield return new WaitForSeconds(0.5f);

		isProduction = false;
		tremorTween.ResetToBeginning();
		tremorTween.enabled = true;
		tremorTween.PlayForward();
		
		if (todayItem != null)
		{
			todayItem.SetTodayItem();
		}
		
	}


	public void OnClick_Close()
	{
		if (isProduction == false)
		{
			SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
			gameObject.SetActive(false);
		}

	}
}
