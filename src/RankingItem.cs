/*
 * Fills one row of a ranking list from a rank, a country code, a nickname and a prize amount, and
 * opens that player's profile when clicked. SetData compares the nickname with the logged-in
 * user's nickname. On a match it turns the text yellow and swaps the background and info-button
 * sprites for highlighted variants. The grade icon is derived from the prize amount, and the flag
 * comes from a table keyed by the lower-cased country code.
 */
using UnityEngine;
using Shared;

public class RankingItem : MonoBehaviour {
	public UILabel label_Ranking;
	public UISprite sprite_Ranking;
	public UISprite sprite_Grade;
	public UISprite sprite_Info;
	public UISprite sprite_Country;
	public UILabel label_Name;
	public UILabel label_Prize;
	public UILabel labelText;

	public UISprite[] sprite_ItemBackgrounds;

	private bool isMe;

	/// <summary>
	/// The index equals the rank, so ranks 1 to 3 map straight to their icons and entry 0 only pads
	/// the array.
	/// </summary>
	private readonly string[] rankingSpriteNames = new string[]{
		string.Empty
		,"icon_rank_01"
		,"icon_rank_02"
		,"icon_rank_03"
	};
	
	/// <summary>
	/// Index 2 is used only on the user's own row.
	/// </summary>
	private readonly string[] itemSpriteNames = new string[]{
		"box_30"
		,"box_35"
		,"box_36"
	};
	
	private readonly string[] infoSpriteNames = new string[]{
		"bt_02"
		,"bt_01"
	};
	
	private readonly string[] countrySpriteNames = new string[]{
		"Flag_Korea"
		,"Flag_Canada"
		,"Flag_China"
		,"Flag_France"
		,"Flag_Japan"
		,"Flag_Uk"
		,"Flag_Usa"
	};

	void Awake(){
		isMe = false;
	}
		
	// Update is called once per frame
	void Update () {
	}

	void OnEnable()
	{
		labelText.text = Localization.Get( "PVP_RANKING_INFO" );
	}
	
	public void SetData(int rank, string countryCodeName, string nickName, int prizeMoney){
		isMe = false;
		if(CommonDataCenter.m_userInfo.gameNick.Equals(nickName)){
			isMe = true;
		}
		
		// A rank of -1 shows a dash. Ranks up to 3 show a medal sprite instead of a number, so
		// only the label branches set a colour.
		if(rank == -1){
			label_Ranking.gameObject.SetActive(true);
			sprite_Ranking.gameObject.SetActive(false);
			
			label_Ranking.text = "-";
			label_Ranking.color = isMe ? Color.yellow : Color.white;
		}
		else if(rank <= 3){
			label_Ranking.gameObject.SetActive(false);
			sprite_Ranking.gameObject.SetActive(true);
			
			sprite_Ranking.spriteName = rankingSpriteNames[rank];
		}
		else{
			label_Ranking.gameObject.SetActive(true);
			sprite_Ranking.gameObject.SetActive(false);
			
			label_Ranking.text = rank.ToString();
			label_Ranking.color = isMe ? Color.yellow : Color.white;
		}
		
		GradeRangeItem item	= BattleGradeRange.GetGradeByPrizeMoney( prizeMoney );
		sprite_Grade.spriteName	= CommonDataCenter.GetGradeIconNameByCode( item.gradeCode );

		// When no row matches, the flag sprite keeps whatever it showed before.
		Global_CountryInfo countryRow = ThreadSafeSingleton<Global_CountryInfoTable>.Instance.GetInfo(countryCodeName.ToLower());

		if(countryRow != null)
		{
			sprite_Country.spriteName = countryRow.countryRes;
		}
		else
		{
		}

		label_Name.text = nickName;
		label_Name.color = isMe ? Color.yellow : Color.white;
		// The n0 format groups thousands with no decimals, e.g. 1234567 becomes "1,234,567" under
		// an English culture.
		label_Prize.text = string.Format("{0:n0}", prizeMoney);
		label_Prize.color = isMe ? Color.yellow : Color.white;
		
		// For another player, position 0 gets sprite 1 and every other position gets sprite 0. For
		// the user, positions 0 and 3 get sprite 2 and the rest get sprite 1.
		for(int pos = 0 ; pos < sprite_ItemBackgrounds.Length ; ++pos){
			if(pos == 0){
				sprite_ItemBackgrounds[pos].spriteName = isMe ? itemSpriteNames[2] : itemSpriteNames[1];
			}else if(pos == 3){
				sprite_ItemBackgrounds[pos].spriteName = isMe ? itemSpriteNames[2] : itemSpriteNames[0];
			}else
			{
				sprite_ItemBackgrounds[pos].spriteName = isMe ? itemSpriteNames[1] : itemSpriteNames[0];
			}
		}
		
		sprite_Info.spriteName = isMe ? infoSpriteNames[1] : infoSpriteNames[0];
		// The button's normalSprite is set as well, so the button keeps the chosen sprite when it
		// returns to its normal state.
		sprite_Info.GetComponent<UIButton>().normalSprite = sprite_Info.spriteName;
	}

	public void OnClick_UserInfo()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON, 0f);

		// These shared fields are set before the scene load so they are already in place when the
		// profile scene starts.
		CommonDataCenter.beforePanelName 			= "Panel_PVPRanking" ;
		CommonDataCenter.selectUserNickname 		= label_Name.text ;

		SceneChanger.instance.LoadLevelAndPushStack("Scene_ProfileInfo");
	}
}
