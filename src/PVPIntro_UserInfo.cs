/*
 * Shows one player's name banner in an AI, PVP or VS match. Init looks up the player by slot to
 * fill the name, the color line, the country flag and the shot count. It also sets how long the
 * banner holds and slides it in with a position tween. SetAlpha is a coroutine that fades the
 * name, background and color line in over moving_time, holds for stop_time, then fades them out
 * over fading_time; this class does not start it itself.
 */
using UnityEngine;
using System.Collections;

using Shared;

public class PVPIntro_UserInfo : MonoBehaviour {
	public UILabel label;
	public UISprite background;
	public UISprite colorLine;
	public UISprite country;
	public UILabel shotCount;
	
	TweenPosition posProduction;
	
	/// <summary>
	/// Computed by Init; a negative value makes SetAlpha skip the hold entirely.
	/// </summary>
	float stop_time;	//정지 시간
	readonly float moving_time = 0.4f;		//등장 시간
	readonly float fading_time = 0.2f;		//퇴장 시간
	
	bool is_intro = true;

	/// <summary>
	/// Indexed by the slot number passed to Init, so that slot must be 0 to 3.
	/// </summary>
	string[] colorLine_spriteName = new string[] { "name_r","name_y","name_g","name_b" };
	readonly Color[] colorText = new Color[] { 
		new Color( 255f/255f, 66f/255f, 66f/255f ),
		new Color( 255f/255f, 228f/255f, 0f/255f ),
		new Color( 31f/255f, 205f/255f, 31f/255f ),
		new Color( 0f/255f, 205f/255f, 238f/255f )
	};
	
	
	void Awake() {
		posProduction = GetComponent<TweenPosition>();
	}

	/// <summary>
	/// The banner is hidden unless the mode is AI, PVP or VS; idx is the player's slot number.
	/// </summary>
	public void Init( int idx , bool isIntro , bool isHoleEnd , int shot_count , float playing_time ) {
		
		if( CommonDataCenter.GameModeGlobal == eGameModeGlobal.AI ){
			// If no AI user has slot idx, the label keeps its previous text.
			for( int i = 0; i < CommonDataCenter.m_AIUserInfoList.Count; ++i){
				if(CommonDataCenter.m_AIUserInfoList[i].slotNum == idx ){
					label.text =CommonDataCenter.m_AIUserInfoList[i].userNickname;
					break;
				}
			}
			colorLine.spriteName = colorLine_spriteName[ idx ];
			
			if(isIntro) shotCount.gameObject.SetActive( false );
			 else shotCount.gameObject.SetActive( true );
			
			is_intro = isIntro;
			
			// With no shot count, a 4-second intro is split evenly among the players; otherwise
			// the banner lasts playing_time minus the slide and fade times.
			if( shot_count == 0){
				shotCount.gameObject.SetActive( false );
				// Example: 2 players gives 4/2 - 0.4 - 0.2 = 1.4 s of pause.
				stop_time = ( 4f / CommonDataCenter.m_AIUserInfoList.Count ) - moving_time - fading_time;
			}else{
				shotCount.gameObject.SetActive( true );
				shotCount.text = string.Format( "{0} Shot", NSUtils.AddOrdinal( shot_count )  );
				stop_time = playing_time - moving_time - fading_time;
			}
			
			if( posProduction ){
				// Slides horizontally from x -390 to x -90 at a fixed y of 90.
				posProduction.from = new Vector3( -390f, 90f, 0f );
				posProduction.to = new Vector3( -90f, 90f, 0f );
				posProduction.ResetToBeginning();
				posProduction.enabled = true;
				posProduction.PlayForward();
				posProduction.duration = moving_time;
			}
			
			gameObject.SetActive( true );
			
		}else if( CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || GameManager.instance.isVsMode ){
			// Used as the country when no PVP item has slot idx.
			string countryCode = "kr";
			for( int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i){
				PVPUserInfoUI_Item pvpUserInfoUI_Item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
				if(pvpUserInfoUI_Item.slotNum == idx ){
					label.text =  string.Format("Lv.{0}   {1}",UserInfo.GetLevelByExp( pvpUserInfoUI_Item.exp), pvpUserInfoUI_Item.userNickname);
					countryCode = pvpUserInfoUI_Item.countryCode;
					break;
				}
			}
			colorLine.spriteName = colorLine_spriteName[ idx ];
			
			// In the intro the label is centred at y 0; otherwise it moves up to y 15 to make room
			// for the shot count.
			if(isIntro) {
				shotCount.gameObject.SetActive( false );
				Vector3 temp_label_pos = label.transform.localPosition;
				label.transform.localPosition = new Vector3( temp_label_pos.x, 0f, temp_label_pos.z  );
			}else{
				shotCount.gameObject.SetActive( true );
				Vector3 temp_label_pos = label.transform.localPosition;
				label.transform.localPosition = new Vector3( temp_label_pos.x, 15f, temp_label_pos.z  );
			}
			is_intro = isIntro;
			
			if( shot_count == 0){
				shotCount.gameObject.SetActive( false );
				stop_time = ( 4f / CommonDataCenter.m_PVPUserInfoUI_ItemList.Count ) - moving_time - fading_time;
			}else{
				shotCount.gameObject.SetActive( true );
				shotCount.text = string.Format( "{0} Shot", NSUtils.AddOrdinal( shot_count )  );
				stop_time = playing_time - moving_time - fading_time;
			}
			
			if( posProduction ){
				posProduction.from = new Vector3( -390f, 90f, 0f );
				posProduction.to = new Vector3( -90f, 90f, 0f );
				posProduction.ResetToBeginning();
				posProduction.enabled = true;
				posProduction.PlayForward();
				posProduction.duration = moving_time;
			}
			
			// The flag is shown only in PVP and hidden in VS. In PVP with an unknown country code,
			// the flag keeps its previous state.
			if( CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP ){
				Global_CountryInfo info = Global_CountryInfoTable.Instance.GetInfo( countryCode.ToLower() );
				if( info != null ){
					country.enabled = true;
					country.spriteName = info.countryRes;
				}
			}else{
				country.enabled = false;
			}
			
			gameObject.SetActive( true );

		}else{
			gameObject.SetActive( false );
		}
	}
	
	
	IEnumerator SetAlpha()
	{
		// Alpha rises with elapsed time over moving_time; the shot count and country sprites are
		// not faded.
		float elapsedTime = 0f;
		while ( elapsedTime <= moving_time )
		{
			elapsedTime += Time.deltaTime;
			Color alpha = new Color(255f/255f, 255f/255f, 255f/255f, elapsedTime/moving_time);
			
			label.color = alpha;
			background.color = alpha;
			colorLine.color = alpha;
			yield return null;
		}
		
		//정지 시간
		elapsedTime = 0f;
		while( elapsedTime <= stop_time ){
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		// Fade-out mirrors the fade-in, with alpha falling from 1 toward 0 over fading_time.
		elapsedTime = 0f;
		while ( elapsedTime <= fading_time )
		{
			elapsedTime += Time.deltaTime;
			Color alpha = new Color(255f/255f, 255f/255f, 255f/255f, 1f - elapsedTime/fading_time);
			
			label.color = alpha;
			background.color = alpha;
			colorLine.color = alpha;
			yield return null;
		}
	}
}
