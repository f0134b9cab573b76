/*
 * Displays the player's own friendly-match record from a PVPRecordInfo data holder. The sign of
 * symbol picks one of three sprite pairs, and the record, win and game counts, and points are
 * written to labels.
 */
using UnityEngine;

public class PVPRecordInfo
{
	public int symbol = 0;
	public int record = 0;
	public int winCount = 0;
	public int gameCount = 0;
	public int point = 0;
}

public class PVP_MyRecordInfo : MonoBehaviour
{
	public UISprite sprite_MyRecord;
	public UISprite sprite_RecordSymbol;
	public UILabel label_MyRecord;
	public UILabel label_MyRecordDesc;
	public UILabel label_MyRecordPoint;
	
	private readonly string[] rankingSpriteNames = new string[]
	{
		string.Empty,
		"icon_rank_01", "icon_rank_02", "icon_rank_03"
	};
	
	private readonly string[] itemSpriteNames = new string[]
	{
		"box_30", "box_35", "box_36"
	};
	
	private readonly string[] infoSpriteNames = new string[]
	{
		"bt_02", "bt_01"
	};
	

	void Awake()
	{	
	
	}

	void Update() 
	{
	
	}
	
	public void SetData(PVPRecordInfo info)
	{
		// Only the sign matters, so symbols of 5 and 1 look the same.
		if(info.symbol == 0)
		{
			sprite_MyRecord.spriteName = "fm_30";
			sprite_RecordSymbol.spriteName = "fm_34";
		}
		else if(info.symbol > 0)
		{
			sprite_MyRecord.spriteName = "fm_31";
			sprite_RecordSymbol.spriteName = "fm_35";
		}
		else if(info.symbol < 0)
		{
			sprite_MyRecord.spriteName = "fm_32";
			sprite_RecordSymbol.spriteName = "fm_36";
		}
		
		// The n0 format adds group separators, so 12345 shows as 12,345 in an English culture.
		label_MyRecord.text = string.Format("{0:n0}", info.record);
		label_MyRecordDesc.text = string.Format(Localization.Get("PVP_FRIENDLY_MATCH_WINS_GAMES_INFO"), info.winCount, info.gameCount);
        label_MyRecordPoint.text = string.Format("{0:n0}{1}", info.point, Localization.Get("PVP_TITLE_POINT"));
	}
}
