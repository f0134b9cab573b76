/*
 * Places a floating marker, with a profile image, over another PVP player's ball. Init must run
 * first: it binds the label to the list entry whose slotNum equals idx, and Update does nothing
 * until that entry is found. Each frame Update follows that player's ball trailer, maps its
 * position into a 1136x640 UI space and orders overlapping labels by total score. The static
 * enable flag is shared by every label and hides them all at once.
 */
using UnityEngine;
using Shared;
using GARVEDEX;
using System.Net.Sockets;

public class PVPUserLabel : MonoBehaviour
{
	public static bool enable = true;
	public int idx;
	private bool is_img_loaded = false;
	public ProfileImage profileImage;
	private bool is_init = false;
	public UISprite background;
	private Shared.PVPUserInfoUI_Item pui = null;
	void Start()
	{
	}

	private Vector3 cur_ball_pos = new Vector3(0, 0, 1001);
	private bool is_moving = false;
	private float elapsed_time = 0;
	private readonly float moving_time = 2.0f;
	public void Init()
	{
		if (CommonDataCenter.GameMode != eGameMode.PvpModeGame) return;
		if (idx >= CommonDataCenter.m_PVPUserInfoUI_ItemList.Count) return;

		pui = null;
		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			if (idx == CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum)
			{
				pui = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
				break;
			}
		}
		if (pui == null) return;
		// The local user gets no label, and neither does a player whose played hole count is below
		// the finish count.
		if (pui.userCode == PacketManager.Instance.userCode.Get()) return;
		if (pui.playHoleCount < CommonDataCenter.Provider.FinishHoleCount) return;

		if (!is_img_loaded)
		{
			profileImage.SetProfileImage(pui.profileImageUrl, 31, false, true);
			is_img_loaded = true;
		}

		// If the player has made at most one stroke on the current hole, the stored ball position
		// goes back to the tee.
		if (pui.playHoleCount < CommonDataCenter.m_TotalHoleCount && pui.count[pui.playHoleCount] <= 1)
		{
			pui.ball_pos = new Vec3(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
			cur_ball_pos = Ground.TEE_POSITION;
		}

		is_init = true;

		if (GameManager.IsInMapView() || GameManager.IsInTopViewPutt())
			gameObject.SetActive(true);
		else
			gameObject.SetActive(false);
	}

	void Update()
	{
		if (!is_init) return;

		if (!enable)
		{
			gameObject.SetActive(false);
			return;
		}

		Vector3 pos = GameManager.GetUserData(pui.slotNum).ballTrailer.transform.position;
		if (pui.playHoleCount > CommonDataCenter.Provider.FinishHoleCount)
		{
			gameObject.SetActive(false);
			return;
		}
		else
			gameObject.SetActive(true);

		Vector3 pointInScreen = CameraManager.WorldToScreen(pos);
		pointInScreen.z = 0;
		pointInScreen.x -= Screen.width / 2;
		// For example, with screen and camera both 1920 wide, x 1920 becomes (1920-960)*1136/1920
		// + 568 = 1136, the right edge.
		pointInScreen.x *= 1136f / CameraManager.GetCameraWidth();
		pointInScreen.x += 1136f / 2;
		pointInScreen.y -= Screen.height / 2;
		pointInScreen.y *= 640f / CameraManager.GetCameraHeight();
		pointInScreen.y -=  640 / 2;
		transform.localPosition = pointInScreen;

		background.depth = 10;
		// Depth starts at 10 and drops by one for each player with a strictly higher total, so the
		// leader's label is drawn on top. With two players ahead the depth is 8, and tied players
		// share a depth.
		for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].GetTotalScore() > pui.GetTotalScore())
				background.depth--;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
