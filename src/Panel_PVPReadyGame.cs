/*
 * Sets up the ready screen shown before a course game. SetData picks the start button look for the
 * game mode, fills in the hole images and the player's gold, and then hides the transparent
 * loading overlay. StartGamePlayResponseFunc handles the server's start-stage reply: it shows
 * popups for known error codes, and on success it resets the shared game data, waits briefly,
 * closes the panel and asks the game to replay.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class Panel_PVPReadyGame : MonoBehaviour
{
	public GameObject HoleImageParent;
	public UISprite Sprite_PVPHoleNumber;
	
	public UIButton Btn_StartGame;
	public UISprite Sprite_Free;
	public UISprite Sprite_Hole;
	public UISprite Sprite_ThisHole;
	public UISprite Sprite_HoleNum;
	public UILabel Text_Gold;
	public GameObject Effect_CourseGameStart;
	
	public BoxCollider totalCollider;

	/// <summary>
	/// Set to true only after a successful start reply, just before the panel closes.
	/// </summary>
	private bool isEndResultProcess = false;

	public void SetData()
	{
		// Starts with totalCollider off; it is enabled only once a start reply succeeds.
		totalCollider.gameObject.SetActive(false);

		if (CommonDataCenter.GameMode == Shared.eGameMode.PvpModeGame)
		{
			Btn_StartGame.normalSprite = "result_button_30_normal";
			Sprite_Free.gameObject.SetActive(false);
		}
		else
		{
            Btn_StartGame.normalSprite = "start_normal";
			Sprite_Free.gameObject.SetActive(true);
		}
		
		setHoleNumber();
		// The n0 format adds group separators and no decimals, so 12345 gold is shown as "12,345"
		// in an en-US culture.
		Text_Gold.text = string.Format("{0:n0}", CommonDataCenter.GetGOLD());
		
		LoadingPanelManager.HideTransparentCheckAll();
	}
	
	void OnDestroy()
	{
		
	}

    /// <summary>
    /// 홀별 코스 이미지
    /// </summary>
	public void setHoleNumber()
	{
		// PVP games change nothing here. Modes other than PVP, Ama and Pro are also left as they
		// are.
		if (CommonDataCenter.GameMode == Shared.eGameMode.PvpModeGame)
		{
		}
		else if(CommonDataCenter.GameMode ==  Shared.eGameMode.AmaModeGame
				||CommonDataCenter.GameMode == Shared.eGameMode.ProModeGame)
		{
			Shared.ICourseHoleInfo holeInfo = GameManager.course_info.GetHoleInfo(GameManager.hole_index);
			
			// Builds the name by string concatenation, so hole_index 3 gives "hole_03" and
			// hole_index 10 gives "hole_010".
			string spriteFileName = "hole_0" + GameManager.hole_index;
			
			Sprite_PVPHoleNumber.gameObject.SetActive(false);
			Sprite_HoleNum.gameObject.SetActive(true);
			Sprite_HoleNum.spriteName = spriteFileName;
			Sprite_HoleNum.MakePixelPerfect();
			
			Sprite_Hole.gameObject.SetActive(true);
			Sprite_ThisHole.gameObject.SetActive(true);

			// The course image comes from the hole's meta data and is placed under
			// HoleImageParent.
			CDNImageDrawer.instance.MakeHoleImageObject(holeInfo.Meta.courseImgName, CDNImageDrawer.eHoleImageDrawerType.WHOLE, HoleImageParent, 0);
		}
	}
	
	public void OnButton_GameStart()
	{
		PopupManager.ViewPopup2("아직 지원하지 않는 기능입니다.", null,null,PopupColorType.Blue);
	}
	
	System.Collections.IEnumerator StartPvpModeGameResponseFunc(WWW www)
	{
		yield return www;
	}
	
	System.Collections.IEnumerator StartGamePlayResponseFunc(WWW www)
	{
		yield return www;
		
		// A network error skips all handling and shows nothing to the player.
		if(www.error == null)
		{
			GARVEDEX.SC_StartStageGlobal packet = JsonMapper.ToPacketObject<GARVEDEX.SC_StartStageGlobal>(
				www.text, 
				PacketManager.Instance.asy, 
				PacketManager.Instance.compressCD,
				true);

			// A reply that cannot be parsed, or has no error_info, ends the coroutine without any
			// message.
			if(packet == null || packet.error_info == null)
				yield break;

			if(packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
			{
				if(packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
				}			
				else if(packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
				{
					PacketManager.Instance.ShowNotExistsProgressGame();
				}
				else if(packet.error_info.error_code == Shared.eErrorCode.ERR_YOU_HAVE_ALREADY_JOIN_IN_GAME)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_69"), null, PopupColorType.Blue,false);
				}
				else  if(packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_EXISTS_GAME_INDEX)
				{
					PopupManager.ViewPopup1(Localization.Get("POPUP1_70"), null, PopupColorType.Blue,false);
				}
				else
				{
					PacketManager.Instance.SendErrorReport(packet.error_info);
				}
				yield break;
			}

			// On success, the shared game data is reset before the replay starts: the game uid,
			// the environment and the picked random box are cleared, and the server's player order
			// is stored.
			CommonDataCenter.game_uid = 0;
			CommonDataCenter.m_PlayerOrder = packet.playerOrder;
			CommonDataCenter.game_environment = new Shared.GameEnvironment();
			CommonDataCenter.m_userInfo.picked_random_box = 0;
			
			totalCollider.gameObject.SetActive(true);
			
			// totalCollider stays on during this pause; the panel then closes and the replay
			// message is sent.
			yield return new WaitForSeconds(1.5f);

			isEndResultProcess = true;
			gameObject.SetActive(false);
			GameManager.SendMessageStatic(InGameMessage.ON_BTN_REPLAY_GAME);
		}
	}
}
