/*
 * Shows the final PVP result. setData fills the player's own per-hole table from
 * CommonDataCenter.arrMyEndHoleScore and starts the point animation in ResultPoint. It then lists
 * every player, sorted with PVPUserInfoUI_Score_Comparer, with summed strokes and scores. Each of
 * the three end buttons stops the animation, hides the panel, and sets isEndResultProcess and
 * strNextScene to say what should happen next.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_PVPScoreTotal : MonoBehaviour 
{
	public totalScore				ResultPoint;
	
	/// <summary>
	/// Index 0 holds the totals and indexes 1 and up hold one hole each, so each array needs one
	/// more entry than there are hole scores.
	/// </summary>
	public UILabel[] pa;
	public UILabel[] recod;
	public UILabel[] point;
	public UISprite[] Sprite_HitNum;
	public UIButton Button_GoToMain;
	public UIButton Button_GoToRoom;
	public UISprite Sprite_Touch;
	
	public GameObject[] pListItem;
	public UISprite[] pListBar;
	public UISprite[] pMedal;
	public ProfileImage[] pProfileImage;
	public UILabel[] pNameLabel;
	public UILabel[] pScoreLabel;
	
	public bool isEndResultProcess = false;
	public string strNextScene = string.Empty;
	private int totalPoint;
	private bool isPlayAni;
	 
	// Use this for initialization
	void Start ()
	{
		setData();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While the animation flag is set, any left click or tap skips to the final score.
		if(isPlayAni && Input.GetMouseButtonDown(0))
		{
			endAni();
		}
	}
	
	public void endAni()
	{
		isPlayAni = false;
		ResultPoint.endScore();
	}
	
	public void setData()
	{
		// The two navigation buttons appear only when exactly four hole scores exist; any other
		// count shows the touch prompt instead.
		if(CommonDataCenter.arrMyEndHoleScore.Count != 4)
		{
			Button_GoToMain.gameObject.SetActive(false);
			Button_GoToRoom.gameObject.SetActive(false);
			Sprite_Touch.gameObject.SetActive(true);
		}
		else
		{
			Button_GoToMain.gameObject.SetActive(true);
			Button_GoToRoom.gameObject.SetActive(true);
			Sprite_Touch.gameObject.SetActive(false);
		}
		
		int totalPar = 0;
		int totalNum = 0;
		totalPoint = 0;
		
		int totalExp = 0;
		int totalGold = 0;
		
		for(int i = 0; i < CommonDataCenter.arrMyEndHoleScore.Count ; ++i)
		{
			PVPServer.SC_UserEndHoleNotiAll info = (PVPServer.SC_UserEndHoleNotiAll)CommonDataCenter.arrMyEndHoleScore[i];
			
			// Par is looked up by the hole's map index; for example, pars 4, 3, 5 and 4 give a
			// total par of 16 in pa[0].
			int par = GameManager.course_info.GetHoleInfo(info.m_CurrentMapIndex).Par;
			totalPar += par;
			pa[i+1].text =  par.ToString();
			
			totalNum += info.m_ShotScore;
			recod[i+1].text = info.m_ShotScore.ToString();
			totalPoint += info.m_HoleScore;
			point[i+1].text = info.m_HoleScore.ToString();
			
			totalGold += info.m_GainGold;
			totalExp += info.m_GainExp;
		}
		
		NSUtils.SetSpriteNum(Sprite_HitNum, "tn_0", totalNum);
		pa[0].text = totalPar.ToString();
		recod[0].text = totalNum.ToString();
		point[0].text = totalPoint.ToString();
		ResultPoint.playScore(totalPoint, true);
		
		// Sorts a copy, so the order of the shared list in CommonDataCenter is not changed. The
		// pList arrays need at least as many entries as there are players.
		List<Shared.PVPUserInfoUI_Item> list = new List<Shared.PVPUserInfoUI_Item>(CommonDataCenter.m_PVPUserInfoUI_ItemList);
		list.Sort(new PVPUserInfoUI_Score_Comparer());
		
		for(int i = 0 ; i < list.Count ; ++i)
		{
			pListItem[i].SetActive(true);
			
			Shared.PVPUserInfoUI_Item info = list[i];
			
				
			int totalCount = 0;
			int totalScore = 0;
			
			// A player's strokes and points are the sums of their per-hole lists; for example,
			// counts 4 and 5 show as 9 strokes.
			for(int j = 0 ; j < info.count.Count ; ++j)
			{
				totalCount += info.count[j];
			}
			
			for(int j = 0 ; j < info.score.Count ; ++j)
			{
				totalScore += info.score[j];
			}
			
			Color grayColor = new Color(198.0f/255.0f, 198.0f/255.0f, 198.0f/255.0f, 1.0f);
			Color greenColor = new Color(21.0f/255.0f, 50.0f/255.0f, 98.0f/255.0f, 1.0f);
			Color blueCoor = new Color(0.0f/255.0f, 114.0f/255.0f, 54.0f/255.0f, 1.0f);

			// A player who gave up gets medal04, a gray bar and gray labels. Otherwise the medal
			// sprite is left as it is, and the bar marks the local user apart from the others.
			if(info.is_give_up == true)
			{
				pMedal[i].spriteName = "medal04";
				pListBar[i].spriteName = "np_box26_04";
				pNameLabel[i].color = grayColor;
				pScoreLabel[i].color = grayColor;
			}
			else
			{
				pNameLabel[i].color = greenColor;
				pScoreLabel[i].color = blueCoor;
			
				if(info.userCode == PacketManager.Instance.userCode.Get())
				{
					pListBar[i].spriteName = "np_box26_02";
				}
				else
				{
					pListBar[i].spriteName = "np_box26_03";
				}
			}
			
			pNameLabel[i].text = info.userNickname;
			pScoreLabel[i].text = totalCount + "타   " + totalScore + "점";
			
			pProfileImage[i].SetProfileImage(info.profileImageUrl, 33.0f, false, true, 0);
		}
	}

	public void OnClick_EndResult()
	{
		// Closing this way clears the flag and leaves strNextScene null, unlike the two buttons
		// below, which name a scene.
		isEndResultProcess = false;
		strNextScene = null;
		ResultPoint.endScore();
		gameObject.SetActive(false);
	}
	
	public void OnClick_EndResultGoToRoom()
	{
		isEndResultProcess = true;
		strNextScene = "Scene_ReadyGame";
		ResultPoint.endScore();
		gameObject.SetActive(false);
	}
	
	public void OnClick_EndResultGoToMain()
	{
		isEndResultProcess = true;
		strNextScene = "Scene_MainGlobal";
		ResultPoint.endScore();
		gameObject.SetActive(false);
	}

}
