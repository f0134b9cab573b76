/*
 * Renders one row of the match-streak list: win badge, outcome background, gradient-coloured
 * outcome text, game number, ordinal ranking and a link icon for streak rows. GetMatchStreakItem
 * searches rows by the index given to SetData. A LOSE row without a streak link registers its
 * index with PVP_FriendlyMatch, so that FailedProductionStart can later show the link effect on
 * it.
 */
using UnityEngine;

public class PVP_MatchStreakItem : MonoBehaviour
{
	public GameObject winIconObj;
	public GameObject linkEffectObj;
	
	public UISprite sprite_ItemBG;
	public UISprite sprite_LinkIcon;
	
	public UILabel label_WinCount;
	public UILabel label_GameCount;
	public UILabel label_Ranking;
	public UILabel label_Outcome;
	
	/// <summary>
	/// Stays -1 until SetData runs, so a row that was never filled matches no index lookup.
	/// </summary>
	private int _itemIndex = -1;
	
	public int itemIndex
	{
		get
		{
			return _itemIndex;
		}
	}
	
	/// <summary>
	/// Entries 0 to 2 serve WIN, HOLD and LOSE. For the stroke, WIN uses entry 0, while HOLD and
	/// LOSE both use entry 1.
	/// </summary>
	private readonly Color[] itemColorTop = new Color[]
	{
		new Color(150/255f, 239/255f, 22/255f),
		new Color(232/255f, 249/255f, 185/255f),
		new Color(255/255f, 66/255f, 0f),
		new Color(255/255f, 284/255f, 115/255f)
	};
	
	private readonly Color[] itemColorBottom = new Color[]
	{
		new Color(123/255f, 217/255f, 1/255f),
		new Color(206/255f, 241/255f, 108/255f),
		new Color(215/255f, 16/255f, 14/255f),
		new Color(255/255f, 214/255f, 11/255f)
	};
	
	private readonly Color[] itemColorStroke = new Color[]
	{
		new Color(48/255f, 59/255f, 59/255f),
		new Color(45/255f, 56/255f, 56/255f)
	};
	
	void OnEnable()
	{
		// Each time the row is enabled, the link effect starts hidden. Only FailedProductionStart
		// turns it on.
		linkEffectObj.SetActive(false);
	}

	void Update() 
	{
	
	}
	
	public void SetData(int index, bool isWinCheck, eMatchOutcome matchOutcome, int winCount, int gameCount, int ranking, bool streakCheck)
	{
		_itemIndex = index;
		
		if(isWinCheck)
		{
			winIconObj.SetActive(true);
			label_WinCount.text = winCount.ToString();
		}
		else
		{
			winIconObj.SetActive(false);
		}
		
		// An outcome other than these three keeps the background and colours left from the row's
		// previous data.
		switch(matchOutcome)
		{
			case eMatchOutcome.WIN:
				sprite_ItemBG.spriteName = "fm_03";
				label_Outcome.gradientTop = itemColorTop[0];
				label_Outcome.gradientBottom = itemColorBottom[0];
				label_Outcome.effectColor = itemColorStroke[0];
			break;
			
			case eMatchOutcome.HOLD:
				sprite_ItemBG.spriteName = "fm_04";
				label_Outcome.gradientTop = itemColorTop[1];
				label_Outcome.gradientBottom = itemColorBottom[1];
				label_Outcome.effectColor = itemColorStroke[1];
			break;
			
			case eMatchOutcome.LOSE:
				sprite_ItemBG.spriteName = "fm_05";
				label_Outcome.gradientTop = itemColorTop[2];
				label_Outcome.gradientBottom = itemColorBottom[2];
				label_Outcome.effectColor = itemColorStroke[1];
			break;
		}
		
		label_GameCount.text = string.Format(Localization.Get("PVP_FRIENDLY_MATCH_STREAK_GAME_INDEX"), gameCount);
		label_Ranking.text = NSUtils.AddOrdinal(ranking);
		
		label_Outcome.text = matchOutcome.ToString();
		
		if(streakCheck)
		{
			sprite_LinkIcon.enabled = true;
		}
		else
		{
			sprite_LinkIcon.enabled = false;
			
			// Only a LOSE row without a streak link records its index. If several rows qualify,
			// the last one set is kept.
			if(matchOutcome == eMatchOutcome.LOSE)
			{
				if(PVP_FriendlyMatch.instance != null)
					PVP_FriendlyMatch.instance.failedProductionIndex = index;
			}
		}
	}
	
	public void FailedProductionStart()
	{
		if(linkEffectObj != null)
			linkEffectObj.SetActive(true);
	}
}
