/*
 * Shows a timed skill alarm. ShowSkillEffect picks the icon sprite, spawns the skill effect prefab
 * under this panel, activates the panel and starts a clock on real time. Update then runs a short
 * sequence from that clock: the icon appears at 0.3 s and fades out from 1.3 s. At 2 s, or when
 * the background is tapped, DestroyEffect removes the effect, hides the panel and tells the
 * in-game UI the alarm has ended.
 */
using UnityEngine;

public class Panel_ItemAlarm : MonoBehaviour
{
	public UISprite	ItemImg;
	public GameObject ItemAlarmEffectPrefab;
	public GameObject SkillAlarmEffectPrefab;
	GameObject EffectObj;
	
	bool isOn;
	float startTime;
	/// <summary>
	/// Total length of the alarm in seconds, measured on Time.realtimeSinceStartup so a changed
	/// time scale does not stretch it.
	/// </summary>
	static readonly float EFFECT_SHOW_TIME = 2f;
	/// <summary>
	/// 1 means the icon is still hidden and 2 means the icon is shown; ShowSkillEffect sets it to
	/// 1.
	/// </summary>
	int effectState;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isOn)
		{
			if(Time.realtimeSinceStartup-startTime>= EFFECT_SHOW_TIME)
			{
				DestroyEffect();
			}
			
			if(effectState == 1 && Time.realtimeSinceStartup-startTime >= 0.3f)
			{
				ItemImg.gameObject.SetActive(true);
				effectState = 2;
			}
			
			else if(effectState == 2 && Time.realtimeSinceStartup-startTime >= 1.3f)
			{
				// Maps the 0.7 s between 1.3 s and EFFECT_SHOW_TIME onto alpha 1 to 0; for
				// example, at 1.65 s the alpha is 1 - 0.35 / 0.7 = 0.5. Clamp01 keeps it at 0 once
				// the time passes 2 s.
				float t = (1f-(Time.realtimeSinceStartup-startTime-1.3f)/(EFFECT_SHOW_TIME-1.3f));
				t = Mathf.Clamp01(t);
				Color c = ItemImg.color;
				c.a = t;
				ItemImg.color = c;
			}
		}
	}
	
	void DestroyEffect()
	{
		isOn = false;
		if(EffectObj!=null)
		{
			Destroy(EffectObj);
			EffectObj = null;
		}
		gameObject.SetActive(false);
		
		GameManager.GetInGameUI().OnEndItemAlarmEffect();
	}
	
	public void ShowEffect(int index)
	{
	}
	
	public void ShowSkillEffect(int index)
	{
		// For index 103 the sprite name is fixed; for other indexes it is this prefix plus the
		// table's image name. An unknown index returns before anything is shown.
		string name = "118_";
		switch (index)
		{
			case 103:
				name = "118_skill_obonemore";
				break;
			default:
				Shared.BaseSkillInfo info = Shared.SkillTable.GetInfo(index);
				if (info == null)
					return;
				name += info.img;
				break;
		}
		
		ItemImg.spriteName = name;
		ItemImg.MakePixelPerfect();
		
		// Undoes a fade left by the last alarm. The icon stays hidden until Update reaches 0.3 s.
		Color c = ItemImg.color;
		c.a = 1f;
		ItemImg.color = c;
		ItemImg.gameObject.SetActive(false);
		
		gameObject.SetActive(true);
		
		// Removes any effect still playing, so only one effect object lives under the panel at a
		// time.
		if(EffectObj != null)
		{
			Object.DestroyObject(EffectObj);
			EffectObj = null;
		}
		
		GameObject go = Instantiate(SkillAlarmEffectPrefab) as GameObject;
		go.transform.parent = transform;
		go.transform.localScale = new Vector3(300f,300f,1f);
		go.transform.localPosition = Vector3.zero;
		EffectObj = go;
		
		isOn = true;
		startTime = Time.realtimeSinceStartup;
		effectState = 1;
		SoundManager.PlayEffectSound(eEffectSound.APPLY_ITEM, 0f);
	}
	
	public void OnBtn_Background()
	{
		DestroyEffect();
	}
}
