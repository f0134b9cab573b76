/*
 * Displays one day cell of the attendance check. SetItem fills the day number, the reward amount
 * and the item icon, and shows the clear mark on cleared days. SetTodayItem plays the stamp sound
 * and turns on the animated clear effect for today's cell.
 */
using UnityEngine;
using Shared;

/// <summary>
/// 출석 체크 날짜 Item 스크립트입니다.
/// </summary>
public class AttendanceDayItem : MonoBehaviour {
	public UILabel text_Day;
	public UILabel text_Reward;

	public UISprite sprite_Item;

	public Animator clearEF_Animator;
	public GameObject clearEF_Particle;

	void Awake() {
		text_Day.text = string.Empty;
		text_Reward.text = string.Empty;

		// 오늘날을 제외한 complete 파티클 제거
		clearEF_Particle.SetActive(false);
		clearEF_Animator.enabled = false;
        clearEF_Animator.gameObject.SetActive(false);
    }

	public void SetItem(int day, int value, int kind, bool isClear, bool isFirst) {
		text_Day.text = day.ToString();
		// The n0 format adds group separators and no decimals, so 1500 shows as X1,500 under a
		// culture that uses commas.
		text_Reward.text = string.Format("X{0:n0}", value);

		sprite_Item.spriteName = NSUtils.GetSpriteName_TypeIconBig(kind);
        
        if(isFirst == false)
        {
            clearEF_Particle.SetActive(false);
            clearEF_Animator.enabled = false;
        }

		if (isClear) {
			clearEF_Animator.gameObject.SetActive(true);
		}
	}

	public void SetTodayItem() {
		SoundManager.PlayEffectSound(eEffectSound.STAMP);
		clearEF_Particle.SetActive(true);
		clearEF_Animator.enabled = true;
		clearEF_Animator.gameObject.SetActive(true);
	}
}
