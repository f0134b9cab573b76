/*
 * Shows one player's scoreboard row (grade, name, per-hole scores, total and points) and plays a
 * staged reveal in which each text pops from 2.5× down to normal scale, one after another. Awake
 * resets the row and attaches a disabled TweenScale to the grade, the name and each hole label, in
 * that order. CurrentSetting marks the current hole and sets the tween duration, SetData fills the
 * texts, and ProductionStart begins the chain. Update then advances the chain and finishes by
 * sending ProductionEnd to the parent. OnDisable resets the texts but not the reveal index or the
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Shared;

public class Scoreboard_UserRank : MonoBehaviour {
	
	public GameObject parent;
	
	public UISprite sprite_IsMe;
	public UISprite sprite_Grade;
	public UISprite sprite_MyGrade;
	public UILabel label_Grade;
	public UILabel lable_Name;
	public UILabel[] label_Holes;
	public UISprite sprite_MyTotal;
	public UISprite[] sprite_CurrentHoles;
	public UISprite sprite_ScoreBG;
	public GameObject scoreHelpObj;
	
	public GameObject scoreboard_gloss02_EF;
	public GameObject scoreboard_is_me_EF;
	
	private bool isProduction;
	/// <summary>
	/// Points at the tween now playing; it starts at 0 and only counts up.
	/// </summary>
	private int productionIndex;
	/// <summary>
	/// Stays 0 unless CurrentSetting runs. At 0, Update's threshold is -0.1, so the reveal steps on
	/// every frame.
	/// </summary>
	private float productionTime;
	private float deltaTime;
	
	private List<TweenScale> productionList = new List<TweenScale>();
	private readonly string text_Default = "-";
	
	void Awake()
	{
		Init();

		ProductionSetting();
	}
	
	void OnDisable()
	{
		Init();
	}
	
	void Update()
	{
		if(isProduction == false)
			return;
		
		if(productionList.Count == 0)
			return;
		
		deltaTime += Time.deltaTime;
		
		// Steps 0.1 s before the current tween's duration ends, so each pop overlaps the end of
		// the previous one.
		if(deltaTime >= productionTime - 0.1f)
		{
			deltaTime = 0;
			productionIndex++;
			
			// 애니메이션 종료
			if(productionIndex >= productionList.Count)
			{
				// SendMessage expects the parent to have a ProductionEnd receiver; otherwise Unity
				// reports an error.
				parent.SendMessage("ProductionEnd");
				isProduction = false;
			}
			// 다음 애니메이션 스킵
			else
			{
				// Labels still showing the dash are skipped so that blank holes take no time. E.g.
				// with the index at 4, labels 4 and 5 showing "-" and label 6 showing "+1", the
				// index jumps to 6.
				for(int i = productionIndex ; i < productionList.Count ; i++)
				{
					if(productionList[i].GetComponent<UILabel>().text.Equals( text_Default))
					{
						productionIndex++;
					}
					else
						break;
				}

				if(productionIndex >= productionList.Count)
				{
					parent.SendMessage("ProductionEnd");
					isProduction = false;
				}
				else
					productionList[productionIndex].enabled = true;
			}
		}

	}
	
	// 초기화
	private void Init()
	{
		sprite_IsMe.gameObject.SetActive(false);
		sprite_MyGrade.gameObject.SetActive(false);
		sprite_MyTotal.gameObject.SetActive(false);
		
		lable_Name.text = text_Default;
		
		for(int pos = 0 ; pos < label_Holes.Length ; ++pos)
		{
			label_Holes[pos].text = text_Default;
			label_Holes[pos].color = NSUtils.color_Scoreboard3;
		}
		
		// The last label is the points column and the second-to-last is the total, so at least two
		// hole labels are required.
		label_Holes[label_Holes.Length - 1].color	= NSUtils.color_Scoreboard1;
		label_Holes[label_Holes.Length - 2].color	= NSUtils.color_Scoreboard3;
		
		for(int pos = 0 ; pos < sprite_CurrentHoles.Length ; ++pos)
		{
			sprite_CurrentHoles[pos].gameObject.SetActive(false);
		}
		
		// Entry 0 is the even-total background; SetData uses 1 for a total under par and 2 for a
		// total over par.
		sprite_ScoreBG.spriteName = NSUtils.spriteNames_MyHole[0];
		
		scoreHelpObj.SetActive(false);
	}
	// 딸림 효과 설정
	private void ProductionSetting()
	{
		productionList.Clear();
		// from 배율
		Vector3 from = new Vector3(2.5f, 2.5f, 1f);
		
		// 등급
		TweenScale ts = label_Grade.gameObject.AddComponent<TweenScale>();
		ts.from = from;
		ts.to = Vector3.one;
		ts.enabled = false;
		productionList.Add (ts);
		
		// 이름
		ts = null;
		ts = lable_Name.gameObject.AddComponent<TweenScale>();
		ts.from = from;
		ts.to = Vector3.one;
		ts.enabled = false;
		productionList.Add (ts);
		
		// 홀 플레이 정보들
		for(int i = 0 ; i < label_Holes.Length ; i++)
		{
			ts = null;
			ts = label_Holes[i].gameObject.AddComponent<TweenScale>();
			ts.from = from;
			ts.to = Vector3.one;
			ts.enabled = false;
			
			productionList.Add (ts);
		}
	}
	
	// 현재 플레이 표시
	public void CurrentSetting(int index)
	{
		if(index < 0 || index >= sprite_CurrentHoles.Length)
			return;
		
		for(int pos = 0 ; pos < sprite_CurrentHoles.Length ; ++pos)
		{
			sprite_CurrentHoles[pos].gameObject.SetActive(false);
		}
		
		if(sprite_CurrentHoles[index] != null)
		{
			sprite_CurrentHoles[index].gameObject.SetActive(true);
			
			// A new gloss instance is created under the marked hole on each call, and its
			// RenderQueueModifier is pointed at that hole's sprite.
			GameObject gloss	= GameObject.Instantiate(scoreboard_gloss02_EF) as GameObject;
			gloss.transform.parent	= sprite_CurrentHoles[index].transform;
			gloss.transform.localScale = Vector3.one;
			gloss.transform.localPosition = Vector3.zero;
			gloss.GetComponent<RenderQueueModifier>().m_target = sprite_CurrentHoles[index];
		}
		
		productionTime = 0.35f;
		// Later holes get shorter pops. Index 0 gives 0.35-(0.06-0.1)=0.39, index 1 gives 0.34,
		// and index 9 gives 0.30.
		productionTime -= 0.06f - (0.1f / (index + 1));
		
		for(int i = 0 ; i < productionList.Count ; i++)
			productionList[i].duration = productionTime;
	}
	
	public void SetData(int grade, string nickname, int[] pars, int total, int point, bool isSelf = false, bool isGiveUp = false)
	{
		if(isSelf)
		{
			sprite_IsMe.gameObject.SetActive(true);
			sprite_MyGrade.gameObject.SetActive(true);
			sprite_MyTotal.gameObject.SetActive(true);
			
			label_Grade.color = NSUtils.color_Scoreboard1;
			lable_Name.color = NSUtils.color_Scoreboard1;

			//도움말 오브젝트 보여주기
			scoreHelpObj.SetActive(true);
		}
		else
		{
			label_Grade.color = Color.white;
			lable_Name.color = NSUtils.color_Scoreboard3;
		}
		
		label_Grade.text = grade.ToString();
		
		lable_Name.text = nickname;
		
		// Only the hole columns are filled here; the total and points are set after the loop. Each
		// value is relative to par: 0 shows "0", a positive value gets a plus sign and one colour,
		// a negative value gets another colour, and -999 leaves the text unchanged.
		for(int pos = 0 ; pos < label_Holes.Length - 2 ; ++pos)
		{
			label_Holes[pos].color = NSUtils.color_Scoreboard3;
			
			// 포기
			if(isGiveUp)
			{
				label_Holes[pos].text = text_Default;
			}
			// 기권 안했으면
			else
			{
				// 인덱스 넘어가면 타수 -로 표시
				if(pos >= pars.Length)
				{
					label_Holes[pos].text = text_Default;
				}
				else
				{
					if(pars[pos] != 0)
					{
						if(pars[pos] != -999)
						{
							label_Holes[pos].text = string.Format(pars[pos] > 0 ? "+{0}" : "{0}", pars[pos]);
							label_Holes[pos].color = pars[pos] > 0 ? NSUtils.color_Scoreboard2 : NSUtils.color_Scoreboard4;
						}
					}
					else
						label_Holes[pos].text = "0";
				}
			}
		}
		
		// 기권
		if(isGiveUp)
		{
			label_Holes[label_Holes.Length - 2].text	= text_Default;
			label_Holes[label_Holes.Length - 1].text	= text_Default;
		}
		else
		{
			// E.g. a total of 3 shows "+3", -2 shows "-2", and 0 shows "0".
			label_Holes[label_Holes.Length - 2].text	= string.Format(total > 0 ? "+{0}" : "{0}", total);
			label_Holes[label_Holes.Length - 1].text	= point.ToString();
		}
		
		label_Holes[label_Holes.Length - 2].color	= total == 0 ? NSUtils.color_Scoreboard3 : Color.white;

		// 특수 규칙때문에 추가된 sprite
		if(total > 0)
			sprite_ScoreBG.spriteName	= NSUtils.spriteNames_MyHole[2];
		else if(total < 0)
			sprite_ScoreBG.spriteName	= NSUtils.spriteNames_MyHole[1];
		else
			sprite_ScoreBG.spriteName	= NSUtils.spriteNames_MyHole[0];
		
	}
	
	// 연출 시작
	public void ProductionStart()
	{
		isProduction = true;
		
		// The flag is set even when the index is out of range, so Update still runs its timer and
		// sends ProductionEnd at its next step.
		if(productionIndex < 0 || productionIndex >= productionList.Count)
			return;
		
		productionList[productionIndex].enabled = true;
	}
	
	public void IsMeEffectActive(bool isActive)
	{
		// Unity's object truth test returns false for an unassigned or destroyed object.
		if(scoreboard_is_me_EF)
		{
			scoreboard_is_me_EF.SetActive(isActive);
		}
	}
	
	// 글자 단위 길이 체크용
	public int GetStringSizeCheck(UILabel labelText)
	{
		// Grows the label one character at a time until its width passes 95 and returns the number
		// of characters at that point, e.g. 12 if the 12th character pushes it over. It returns 0
		// if the whole text fits. When it stops early, the label is left showing that shorter
		// prefix.
		string fullText		= labelText.text;
		string shownText	= string.Empty;
		int shownLength		= 0;
		
		for(int i = 0 ; i < fullText.Length ; i++)
		{
			shownText += fullText.Substring(i, 1);
			shownLength++;
			
			labelText.text  = shownText;
			
			if(labelText.width >95)
				return shownLength;
		}
		return 0;
	}
}
