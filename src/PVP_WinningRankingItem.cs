/*
 * Draws one ranking row, and also serves as the player's own row. Init shows placeholder values,
 * while SetData fills in a rank entry. Both pick yellow text and highlighted backgrounds and info
 * sprite when the row belongs to the player. SetData decides that by comparing the nickname with
 * the player's game nick. Clicking the info button stores that nickname and opens the profile
 * scene.
 */
using UnityEngine;
using Shared;

public class PVP_WinningRankingItem : MonoBehaviour
{
	public UILabel label_Ranking;
	public UISprite sprite_Ranking;
	public UISprite sprite_Info;
	public UISprite sprite_Country;
	public UILabel label_Name;
	public UILabel label_WinAndGame;
	public UILabel label_Score;
	public UILabel labelText;
	public UISprite[] sprite_ItemBackgrounds;

	/// <summary>
	/// Indexed by rank for the top three; index 0 is an empty name.
	/// </summary>
	readonly string[] rankingSpriteNames = new string[] { string.Empty, "icon_rank_01", "icon_rank_02", "icon_rank_03" };
	readonly string[] itemSpriteNames = new string[] { "box_30", "box_35", "box_36" };
	readonly string[] infoSpriteNames = new string[] { "bt_02", "bt_01" };

	bool isMe = false;

	void Awake()
    {
		isMe = false;
    }

	void OnEnable()
	{
		labelText.text = Localization.Get( "PVP_RANKING_INFO" );
	}

	void Update()
	{

	}

	/// <summary>
	/// The info button is disabled here so a placeholder row cannot open a profile; SetData enables
	/// it again.
	/// </summary>
	public void Init( bool me = false )
	{
		isMe = me;

		label_Ranking.gameObject.SetActive( true );
		sprite_Ranking.gameObject.SetActive( false );
		label_Ranking.text = "-";
		label_Ranking.color = isMe == true ? Color.yellow : Color.white;

		sprite_Country.gameObject.SetActive( false );
		label_Name.text = "-";
		label_Name.color = isMe == true ? Color.yellow : Color.white;
		label_WinAndGame.text = "-";
		label_WinAndGame.color = isMe == true ? Color.yellow : Color.white;
		label_Score.text = "0";
		label_Score.color = isMe == true ? Color.yellow : Color.white;

		// For the player, backgrounds 0 and 2 get itemSpriteNames[2] and the rest get [1]. For
		// others, background 0 gets [1] and the rest get [0].
		for( int i = 0; i < sprite_ItemBackgrounds.Length; i++ )
		{
			if( i == 0 )
			    sprite_ItemBackgrounds[i].spriteName = isMe == true ? itemSpriteNames[2] : itemSpriteNames[1];
			else if( i == 2 )
				sprite_ItemBackgrounds[i].spriteName = isMe == true ? itemSpriteNames[2] : itemSpriteNames[0];
			else
				sprite_ItemBackgrounds[i].spriteName = isMe == true ? itemSpriteNames[1] : itemSpriteNames[0];
		}

		sprite_Info.spriteName = isMe == true ? infoSpriteNames[1] : infoSpriteNames[0];
		sprite_Info.GetComponent<UIButton>().normalSprite = sprite_Info.spriteName;
		sprite_Info.GetComponent<UIButton>().enabled = false;
	}

	public void SetData( int rank, string countryCodeName, string nickName, int winCount, int playNum, int score )
	{
		// Reset first so a row once marked as the player is not left highlighted for another
		// nickname.
		isMe = false;
		if( CommonDataCenter.m_userInfo.gameNick.Equals( nickName ) )
			isMe = true;

		// A rank of -1 means unranked and is shown as "-".
		if( rank == -1 )
		{
			label_Ranking.gameObject.SetActive( true );
			sprite_Ranking.gameObject.SetActive( false );
			label_Ranking.text = "-";
			label_Ranking.color = isMe == true ? Color.yellow : Color.white;
		}
		else if( rank <= 3 )
		{
			label_Ranking.gameObject.SetActive( false );
			sprite_Ranking.gameObject.SetActive( true );
			sprite_Ranking.spriteName = rankingSpriteNames[rank];
		}
		else
		{
			label_Ranking.gameObject.SetActive( true );
			sprite_Ranking.gameObject.SetActive( false );
			label_Ranking.text = rank.ToString();
			label_Ranking.color = isMe == true ? Color.yellow : Color.white;
		}

		sprite_Country.gameObject.SetActive( true );

		// The country code is lowercased before lookup. If no entry is found, the previous country
		// sprite stays.
		Global_CountryInfo localInfo = Shared.ThreadSafeSingleton<Global_CountryInfoTable>.Instance.GetInfo( countryCodeName.ToLower() );
		if( localInfo != null )
			sprite_Country.spriteName = localInfo.countryRes;

		label_Name.text = nickName;
		label_Name.color = isMe == true ? Color.yellow : Color.white;
		// The n0 format groups digits, so 1234 wins of 5678 games read "1,234 / 5,678" under a
		// comma-grouping culture.
		label_WinAndGame.text = string.Format( "{0:n0} / {1:n0}", winCount, playNum );
		label_WinAndGame.color = isMe == true ? Color.yellow : Color.white;
		label_Score.text = string.Format( "{0:n0}", score );
		label_Score.color = isMe == true ? Color.yellow : Color.white;

		for( int i = 0; i < sprite_ItemBackgrounds.Length; i++ )
		{
			if( i == 0 )
				sprite_ItemBackgrounds[i].spriteName = isMe == true ? itemSpriteNames[2] : itemSpriteNames[1];
			else if( i == 2 )
				sprite_ItemBackgrounds[i].spriteName = isMe == true ? itemSpriteNames[2] : itemSpriteNames[0];
			else
				sprite_ItemBackgrounds[i].spriteName = isMe == true ? itemSpriteNames[1] : itemSpriteNames[0];
		}

		sprite_Info.spriteName = isMe == true ? infoSpriteNames[1] : infoSpriteNames[0];
		sprite_Info.GetComponent<UIButton>().normalSprite = sprite_Info.spriteName;
		sprite_Info.GetComponent<UIButton>().enabled = true;
	}

	public void OnClick_UserInfo()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );

		CommonDataCenter.m_IsWithChallengers = true;
		CommonDataCenter.beforePanelName = "Popup_WinningRanking";
		// The nickname is taken from the label, so it is whatever the last SetData or Init wrote
		// there.
		CommonDataCenter.selectUserNickname = label_Name.text;

		SceneChanger.instance.LoadLevelAndPushStack( "Scene_ProfileInfo" );
	}
}
