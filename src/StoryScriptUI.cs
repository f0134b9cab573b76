using UnityEngine;
using System.Collections.Generic;
using Shared;
using System;

/// <summary>
/// Shows one story line at a time: a character portrait, its animation, and typewriter text.
/// m_parent moves the story on.
/// </summary>
public class StoryScriptUI : MonoBehaviour
{
	/// <summary>
	/// These tokens in localized text are replaced when a line is shown, by the nickname, the gear
	/// score and the acquired stars. The nickname token is also replaced in the character name.
	/// </summary>
	public static string STR_STORY_USER_NICKNAME = "USER_NICK";
	public static string STR_STORY_USER_CURRENT_GEAR_SCORE = "USER_CUR_GEAR";
	public static string STR_STORY_USER_CURRENT_STAGE_STAR = "USER_CUR_STAR";


    public Panel_StoryScript m_parent;
	public Animation m_animation;

	// 캐릭터 위치
	public GameObject Obj_Character;

	// 텍스트 배경
	public UISprite Sprite_Box;

	// 캐릭터 이름
	public UILabel Text_CharacterName;
	// 캐릭터 대화
	public UILabel Text_Desc;
	// 타이핑 효과
	public DSTypewriterEffect Write_Desc;

    // 스크립트.
    StoryScript m_script;

	Vector3 vScale = new Vector3(1,1,1);
	Vector3 vPosition = new Vector3(0,0,0);
	float m_Alpha = 1;

	bool isOnNext;
	bool isWriteFinish;
	

		Dictionary<string, GameObject> dic_Image = new Dictionary<string, GameObject> ();



		/// <summary>
		/// The rest values are captured here, before any animation has moved Obj_Character.
		/// ResetCharacter restores them later.
		/// </summary>
		void Awake()
		{
				// 캐릭터 오브젝트를 원복하기위해 기본값을 저장해 둔다.
				SaveCharacterPrefab();
		}




	/// <summary>
	/// 캐릭터 오브젝트를 원복하기위해 기본값을 저장해 둔다.
	/// </summary>
	void SaveCharacterPrefab()
	{
		vScale = Obj_Character.transform.localScale;
		vPosition = Obj_Character.transform.localPosition;
		AnimatedChildAlpha alpha = Obj_Character.GetComponent<AnimatedChildAlpha>();
		if(alpha != null)
		{
			m_Alpha = alpha.m_Alpha;
		}
	}




	/// <summary>
	/// When the line's animation type is END, OnBtn_Next plays the closing animation and sets
	/// isOnNext. The move to the next line waits here until the animation has stopped.
	/// </summary>
	void Update () 
	{
		// 연출에 시작을 요구했으나 재생중이 아닐경우
		if ( isOnNext && m_animation.isPlaying == false )
		{
			isOnNext = false;
			OnNext();
		}
	}




	/// <summary>
	/// 스토리 스크립트
	/// </summary>
	/// <param name="script"> Script.</param>
	public void SetStoryScript(StoryScript script)
	{
		// OnBtn_Next reads m_script later to decide whether an END animation must play first.
		m_script = script;

		// 현재 상태 초기화
		isOnNext = false;
		isWriteFinish = false;
		
		this.gameObject.SetActive(true);

		// Only SMALL, BIG_LEFT and BIG_RIGHT change the portrait. Other draw types keep whatever
		// portrait was already active.
		switch(script.drawType)
		{
		    case eStoryScriptDrawType.SMALL:
		    case eStoryScriptDrawType.BIG_LEFT:
		    case eStoryScriptDrawType.BIG_RIGHT:
				SetCharacter(script);
			    break;
		}
		
		// 캐릭터 컨버세이션
		SetDescription(script.characterName, script.description);


		if( CommonDataCenter.is_Vibrate && script.isVibration )
			Handheld.Vibrate ();
	}









	/// <summary>
	/// 캐릭터 컨버세이션
	/// </summary>
	void SetDescription( string characterName, string description )
	{
		// Any exception here is swallowed. A missing CheckDescriptor or missing user data can
		// leave the previous text on screen without an error.
		try{
				Text_Desc.gameObject.GetComponent<CheckDescriptor>().Reset();

				// A null or empty description hides the box, the name and the text together. This
				// gives a portrait-only step.
				if(description == null || description.Length < 1)
				{
						Sprite_Box.enabled = false;
						Text_CharacterName.enabled = false;
						Text_Desc.enabled = false;
				}
		     	else
		     	{
						Sprite_Box.enabled = true;
						Text_CharacterName.enabled = true;
						Text_Desc.enabled = true;

						// 캐릭터 이름
						characterName = Localization.Get (characterName);
						// 스토리 컨버세이션
						string tDescript = Localization.Get (description);


						// 스토리에서 사용할 문자열 치환
						Text_CharacterName.text = characterName.Replace( STR_STORY_USER_NICKNAME, CommonDataCenter.m_userInfo.gameNick );

						tDescript = tDescript.Replace( STR_STORY_USER_NICKNAME, CommonDataCenter.m_userInfo.gameNick );
						// N0 gives group separators and no decimals, so a gear score of 12345
						// shows as "12,345".
						tDescript = tDescript.Replace( STR_STORY_USER_CURRENT_GEAR_SCORE, string.Format("{0:N0}", CommonDataCenter.m_Inventory.GetGearScore()) );
						tDescript = tDescript.Replace( STR_STORY_USER_CURRENT_STAGE_STAR, string.Format("{0:N0}", CommonDataCenter.m_GlobalStageModeData.aquired_star) );

				

						// 컨버세이션 문구 완성본
						Text_Desc.text = tDescript;

						// 타이핑된 문구 초기화
						Write_Desc.SetFullText(Text_Desc.text);
						// The full text must be set before the rewind, so that the typewriter
						// restarts on the new string.
						Write_Desc.ResetToBeginning();						
				}
		}catch(Exception e){}
	}





	/// <summary>
	/// 캐릭터 연출
	/// </summary>
	void SetCharacter(StoryScript script)
	{
		ActiveCDNImage(script.ImgName, script.isFlip);
		
		switch(script.animationType)
		{
			case eStoryScriptAnimationType.START:
			case eStoryScriptAnimationType.IDLE:
				PlayAnimation(script.animationName, script.animationType);
				break;
			// END is not played on entry. It plays when the player taps next, in OnBtn_Next.
			case eStoryScriptAnimationType.END:
				break;
			case eStoryScriptAnimationType.NONE:
				break;
		}
	}

	/// <summary>
	/// Puts the portrait back to the scale, position and alpha saved in Awake. This undoes any pose
	/// left by an earlier animation.
	/// </summary>
	void ResetCharacter()
	{
		Obj_Character.transform.localScale = vScale;
		Obj_Character.transform.localPosition = vPosition;

		AnimatedChildAlpha alpha = Obj_Character.GetComponent<AnimatedChildAlpha> ();
		if (alpha != null) {
			// 캐릭터 기본값 알파값 복원
			alpha.m_Alpha = m_Alpha;
		}
	}




	/// <summary>
	/// Only the image whose key equals imgName stays active, and every other cached image is
	/// hidden. A name that is not in the cache hides them all.
	/// </summary>
	void ActiveCDNImage(string imgName, bool isFlip)
	{
		foreach(KeyValuePair<string, GameObject> entry in dic_Image)
		{
            if( entry.Key.CompareTo( imgName ) == 0 )
            { 
				entry.Value.SetActive(true);
				// 캐릭터를 뒤집음.
				UITexture texture = entry.Value.GetComponentInChildren<UITexture>();
				if(texture != null)
				{
					if ( isFlip )
						texture.flip = UIBasicSprite.Flip.Horizontally;
					else
						texture.flip = UIBasicSprite.Flip.Nothing;
				}
			}
			else
			{
				entry.Value.SetActive(false);
			}
		}
	}





	void PlayAnimation(string animationName, eStoryScriptAnimationType animationType)
	{
		// 스토리 스크립트 파일에 NONE때 해당 값은 재생하지 않는다.
		if ( animationName.Equals("NONE") )
		{
			ResetCharacter();
			return;
		}



		try
		{
		
			AnimationClip clip = m_animation.GetClip( animationName );

			if ( clip != null )
			{
				switch(animationType)
				{
				case eStoryScriptAnimationType.START:
				case eStoryScriptAnimationType.END:
					// START and END play once, and IDLE loops. A looping clip never ends, so
					// Update would wait forever if it were used for END.
					m_animation.wrapMode = WrapMode.Once;
					break;
				case eStoryScriptAnimationType.IDLE:
					m_animation.wrapMode = WrapMode.Loop;
					break;
				}
				
				m_animation.Play(animationName);
			}
		}
		catch(Exception e)
		{

		}
	}












	/// <summary>
	/// Preloads the portraits of a whole script list, so switching lines does not wait for a
	/// download.
	/// </summary>
	public void InitCDNImage(List<StoryScript> m_list_script)
	{
		for(int i=0; i < m_list_script.Count; ++i)
		{
			StoryScript script = m_list_script[i];
			InitCDNImage(script);
		}
	}

	public void InitCDNImage(StoryScript script)
	{
		// 스토리 스크립트 전용 치환 규칙을 사용한다.
		if( CommonDataCenter.m_characterCustomize.char_cd == CharacterCode.DEFAULT_GUY )
		{
			// The player-character part of the image name is switched to match the chosen
			// character. The rename happens in place on the script, so SetCharacter later looks up
			// the same key.
			script.ImgName = script.ImgName.Replace("_user_g", "_user_m");
		}
		else
		{
			script.ImgName = script.ImgName.Replace("_user_m", "_user_g");
		}


		// 이미지 파일명이 존재하지 않을 경우는 무시.
		if(string.IsNullOrEmpty(script.ImgName) == true)
		    return;
		
		
		// 이미 받아진 캐릭터 CND이미지는 다시 요청하지 않는다.
		if(dic_Image.ContainsKey(script.ImgName) == true)
		    return;
		
		
		// 인트로 스토리는 이미지 위치 다름.
		if(script.drawType != eStoryScriptDrawType.INTRO_STORY)
		{
			GameObject imageObject = CDNImageDrawer.instance.MakeIntroStoryImageObject(script.ImgName, CDNImageDrawer.eIntroStoryImageDrawerType.CHARACTER, Obj_Character );
			dic_Image.Add(script.ImgName, imageObject);
			// New images start hidden. ActiveCDNImage shows the one the current line needs.
			imageObject.SetActive(false);
		}
	}



    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 다음으로 넘어가는 버튼
    /// </summary>
    public void OnBtn_Next()
    {
        // 실행중일 경우는 강제로 실행 완료 처리
        if (Write_Desc.isActive == true)
        {
            Write_Desc.Finish();
        }
        // 실행이 아닌경우는 다음으로 이동.
        else
        {
			SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

			// 스크립트 타입이 END 일 경우는 연출을 재생하고 다음으로 이동하게 하며,
			if(m_script != null && m_script.animationType == eStoryScriptAnimationType.END)
			{
				// 캐릭터 연출
				PlayAnimation(m_script.animationName, m_script.animationType);
				isOnNext = true;
			}
			// 일반 연출일 경우는 바로 이동.
			else
			{
				OnNext();
			}
        }
    }

    /// <summary>
    /// 다음 스크립트로 이동.
    /// </summary>
    void OnNext()
    {
        if(m_parent != null)
        {
            m_parent.OnNext();
        }
    }








	public void OnFinish()
	{
	}
}
