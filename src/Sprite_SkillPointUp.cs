/*
 * Toggles the skill-point, SP and perfect-shot sprites; the object hides itself in Start and
 * whenever either Show method is called.
 */
using UnityEngine;

public class Sprite_SkillPointUp : MonoBehaviour {

	public UISprite[]	Sprite_SkillPoint;
	public UISprite		Sprite_Sp;
	public UISprite		Sprite_Perfect;
	
	public int	total_skillPoint;
	
	void Start () {
		gameObject.SetActive(false);
	}
	
	void Update () {
	
	}

	public void ShowShotSkillPoint(int sp)
	{
		gameObject.SetActive(false);		
	}

    public void ShowSkillPoint(int sp) 
    {
       gameObject.SetActive(false);
    }

	/// <summary>
	/// Enables or disables each sprite in Sprite_SkillPoint together with Sprite_Sp, leaving
	/// Sprite_Perfect alone.
	/// </summary>
	public void SetActiveSkillPoint(bool active){
		for(int i = 0; i <Sprite_SkillPoint.Length; i++) {
            Sprite_SkillPoint[i].enabled = active;
		}
		
        Sprite_Sp.enabled = active;
	}

	public void SetActivePerfectShot(bool active){
				
        Sprite_Perfect.enabled = active;
	}		
}
