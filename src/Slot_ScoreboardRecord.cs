/*
 * Fills one leaderboard slot with the rank, a movement arrow with its amount, the id, the record
 * and the points. The record's sign sets both its text and its colour.
 */
using UnityEngine;
using Shared;

public class Slot_ScoreboardRecord : MonoBehaviour 
{
	public	GameObject			Content;
	public	UILabel				Text_Rank;
	public	UISprite			Sprite_Updown;
	public	UILabel				Text_Updown;
	public	UILabel				Text_ID;
	public	UILabel				Text_Record;
	public	UILabel				Text_Point;
	
	public void InitSlot(int rank, int updown, string id, int record, int point)
	{
		Text_Rank.text	= rank.ToString();
		// The arrow sprite is chosen by the sign of the movement.
		if(updown > 0)
		{
			Sprite_Updown.spriteName = "ob_38";
		}
		else if(updown < 0)
		{
			Sprite_Updown.spriteName = "ob_39";
		}
		else
		{
			Sprite_Updown.spriteName = "ob_40";
		}
		// The three arrow sprites can differ in size, so the sprite is resized to the native size
		// of the new one.
		Sprite_Updown.MakePixelPerfect();
		
		Text_Updown.text	= updown.ToString();
		Text_ID.text		= id;
		Text_Record.text	= record.ToString();
		Text_Point.text		= point.ToString();
		
		// This overwrites the plain text set above, so 3 shows "+3", -2 shows "-2", and 0 shows
		// "0".
		if(record > 0)
		{
			Text_Record.text	= string.Format("+{0}", record);
		}
		else
		{
			Text_Record.text	= string.Format("{0}", record);
		}
		
		bool isStroke	= false;
		// GetRecordColor returns the colour and reports through isStroke whether an outline is
		// needed. The outline is cleared otherwise, so a reused slot drops any outline from an
		// earlier record.
		Text_Record.color	= NSUtils.GetRecordColor(record, ref isStroke, true);

		if(isStroke == true)
		{
			Text_Record.effectStyle = UILabel.Effect.Outline;
			Text_Record.effectColor	=	NSUtils.color_RecordStroke;
		}
		else
		{
			Text_Record.effectStyle = UILabel.Effect.None;
		}
	}
	
	public void	SetActive(bool isActive)
	{		
		Content.SetActive(isActive);
	}
}
