/*
 * Shows the bonus for finishing a PVP hole: the reward count from the hole-out bonus table and a
 * hole result badge, and hides itself when the score is over par. Gem effects start off and are
 * switched by ActiveEffect.
 */
using UnityEngine;

using Shared;

public class InGameUI_PVPReward : MonoBehaviour
{
	public UISprite sprite_HoleResult;
	public UILabel text_PVPReward;
	public GameObject Gem_EF;
	public GameObject GemGet_EF;

	void Awake() 
	{
		// 이펙트 끄기
		ActiveEffect(false);
	}

	void Update()
	{

	}

	public void SetPVPReward(int par, int shot_count)
	{
		// 보상 텍스트
		Global_PvpHoleOutBonus holeOutBonus = ThreadSafeSingleton<Global_PvpHoleOutBonusTable>.Instance.GetBonusByShotValue(par, shot_count);
		if (null != holeOutBonus)
		{
			text_PVPReward.text = string.Format("[FFF300]X {0}", holeOutBonus.item_qty);
		}

        // A one-shot hole counts as a hole in one whatever the par; otherwise strokes minus par
        // picks the badge, so 3 on a par 5 gives -2, an eagle, and any score above par hides the
        // panel.
        int holeResult = shot_count - par;
        if (shot_count == 1)
            sprite_HoleResult.spriteName = NSUtils.ToSpriteNameHoleResultType(eHoleResultType.HOLE_IN_ONE);
        else if (holeResult == 0)
            sprite_HoleResult.spriteName = NSUtils.ToSpriteNameHoleResultType(eHoleResultType.PAR);
        else if (holeResult == -1)
            sprite_HoleResult.spriteName = NSUtils.ToSpriteNameHoleResultType(eHoleResultType.BIRDIE);
        else if (holeResult == -2)
            sprite_HoleResult.spriteName = NSUtils.ToSpriteNameHoleResultType(eHoleResultType.EAGLE);
        else if (holeResult <= -3)
            sprite_HoleResult.spriteName = NSUtils.ToSpriteNameHoleResultType(eHoleResultType.ALBATROSS);
        else
        {
            this.gameObject.SetActive(false);
            return;
        }

        // The badge is reset to its native size, then cut to 60 percent with truncation, so 205 by
        // 90 becomes 123 by 54.
        sprite_HoleResult.MakePixelPerfect();
        sprite_HoleResult.width = (int)(sprite_HoleResult.width * 0.6f);
        sprite_HoleResult.height = (int)(sprite_HoleResult.height * 0.6f);

        this.gameObject.SetActive(true);
	}

	public void ActiveEffect(bool isActive)
	{
		// Does nothing unless both effects are assigned.
		if (null == Gem_EF || null == GemGet_EF)
			return;
		
		Gem_EF.SetActive(isActive);
		GemGet_EF.SetActive(isActive);
	}
}
