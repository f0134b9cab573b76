using UnityEngine;

public class UseSkillItemButton : MonoBehaviour
{
	public UISprite	SkillIcon;
	public UISprite BackGround;
	public UISprite BackGround_NoItem;
	
	private int mIndex = 0;
	private string mImg = "";
	
	void Start()
	{
	}	
	public int GetData()
	{
		return mIndex;
	}
	public void SetData(int index)
	{
	    mIndex = index;
		mImg = "";
		if((index >= 500) &&(index < 600))
		{
			mImg = Shared.SkillTable.GetInfo(index).img;
		}
		if( mImg != "")
		{
			SkillIcon.spriteName = mImg;
			SkillIcon.MakePixelPerfect();
			NGUITools.SetActive(BackGround.gameObject,true);
			NGUITools.SetActive(BackGround_NoItem.gameObject,false);
		}
		else
		{
			NGUITools.SetActive(BackGround.gameObject,false);
			NGUITools.SetActive(BackGround_NoItem.gameObject,true);
		}
		if( CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame )
		{
			NGUITools.SetActive(gameObject,false);	
		}
		else// PVP모드일경우 무조건 켜짐(웨이트 스킬 사용 중에는 켜지면 안됨, EnableButton()쪽에서 처리)
		{
			NGUITools.SetActive(gameObject,true);	
		}

		if(index == 108 && GameManager.shot_number == 1) // 원퍼인 경우
		{
			BackGround.color = new Color(0.5f, 0.5f, 0.5f);
			SkillIcon.color = new Color(0.5f, 0.5f, 0.5f);
		}
		else
		{
			BackGround.color = new Color(1.0f, 1.0f, 1.0f);
			SkillIcon.color = new Color(1.0f, 1.0f, 1.0f);
		}


	}
	public void OnClick()
	{
		if(mIndex != 0)
		{			
			#if UNITY_EDITOR
			Debug.Log ("InGame SkillItemButton OnClick SkillNum : " + mIndex);
			#endif
		}
	}
}
