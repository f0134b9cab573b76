/*
 * Drives the in-game wind gauge from cached speed and direction values. Update refreshes them
 * through Update_UI only when they differ from GameManager_AI's wind values; Update_UI reloads
 * them from CommonDataCenter.game_environment and sets the arrow material, background sprite,
 * effect and label for the speed band. Each frame, Update rebuilds the arrow's rotation, spins it
 * and scrolls its texture. The renderer Update relies on is first looked up in Update_UI, so a
 * refresh must run before the texture can scroll.
 */
using UnityEngine;

public class InGameUI_WindMiter_AI : MonoBehaviour
{
	public UILabel	Label_Wind;
	public GameObject	wind_arrow;
	public UISprite sprite_bg;

	public Material[] arrow_material;
	public GameObject[] Wind_Effects;

	public GameObject Effect_Blur;
		
	public float arrow_angle;
	MeshRenderer	renderer;
	/// <summary>
	/// Starts at 255, which no switch case handles, so the first Update sees a change unless the
	/// manager also reports 255.
	/// </summary>
	byte			wind_amount = 255;
	Shared.eWindDir		wind_dir = Shared.eWindDir.LEFT;
	float			angle_fix = Mathf.PI / 2;
	bool m_effect_on = true;
	
	void	Update ()
	{
		if (wind_amount != GameManager_AI.wind_speed || 
			wind_dir != GameManager_AI.wind_dir)
		{
			Update_UI();
		}
		
		wind_arrow.transform.localEulerAngles = new Vector3 (arrow_angle, 0,0);
		
		Vector3 wind_dir_v3 = NSUtils.GetRealWindDir( wind_dir );
		// Roll angle is the direction vector's heading minus a quarter turn: a vector of (1,0,0)
		// gives Atan2 of 0 and a roll of -90 degrees.
		float	rotate_angle = ( Mathf.Atan2( wind_dir_v3.z, wind_dir_v3.x ) - angle_fix ) * Mathf.Rad2Deg;
		wind_arrow.transform.Rotate ( new Vector3(0,0,1), rotate_angle, Space.Self );
		wind_arrow.transform.Rotate ( new Vector3( 0, 1,0), Time.realtimeSinceStartup * Mathf.Rad2Deg * wind_amount, Space.Self );
		
		// The offset wraps to zero once it passes 1; at speed 5 it grows by deltaTime/5*5, one
		// unit per second.
		if (renderer.material.mainTextureOffset.y > 1)
		{
			renderer.material.mainTextureOffset = Vector2.zero;
		}
		
		renderer.material.mainTextureOffset += new Vector2(0,Time.deltaTime / 5 * wind_amount);
	}
	
	void Update_UI()
	{
		arrow_angle = 0;
		wind_arrow.transform.localRotation.Set (0, 0, 0, 1);
		
		wind_amount = CommonDataCenter.game_environment.wind_speed;
		wind_dir = (Shared.eWindDir)CommonDataCenter.game_environment.wind_dir;
		
		for(int i = 0; i < Wind_Effects.Length; i++ )
			Wind_Effects[i].gameObject.SetActive(false);
		
		m_effect_on = false;
		if ( renderer == null )
		{
			renderer = wind_arrow.GetComponent<MeshRenderer>();
		}
		
		if ( renderer != null )
		{
			// Speeds above 9 match no case, so the previous material and sprite remain and no
			// effect is enabled.
			switch ( wind_amount )
			{
			case 0:
				sprite_bg.spriteName = "wind_02";
				break;
			case 1:
			case 2:
			case 3:
				
				renderer.sharedMaterial =  arrow_material[0];
				sprite_bg.spriteName = "wind_04";
				Wind_Effects[0].gameObject.SetActive(true);
				break;
			case 4:
			case 5:
			case 6:
	
				renderer.sharedMaterial =  arrow_material[1];
				sprite_bg.spriteName = "wind_03";
				Wind_Effects[1].gameObject.SetActive(true);
				break;
			case 7:
			case 8:
			case 9:
					
				renderer.sharedMaterial =  arrow_material[2];
				sprite_bg.spriteName = "wind_05";
				Wind_Effects[2].gameObject.SetActive(true);
				break;
			}
		
			sprite_bg.MakePixelPerfect();
			
			float angle = 9f;
			TweenRotation tweener =sprite_bg.GetComponent<TweenRotation>();
			tweener.enabled = wind_amount > 0;
			if (wind_amount > 0)
			{
				// Higher speeds shorten the tween: speed 3 gives 9/3 = 3 seconds.
				tweener.duration = angle / wind_amount;
			}
			else
			{
				sprite_bg.transform.localEulerAngles = Vector3.zero;
				tweener.duration = 0;
			}
		}
		
		wind_arrow.gameObject.SetActive( !(wind_amount == 0) );  
		
		Label_Wind.text = wind_amount.ToString() + "m/s";
	}

	public void OnBtn_Wind()
	{
		UIPanel panel = PanelManager.GetPanel("InGame_Popup_Wind");
		if (panel != null)
		{
			InGame_Popup_Wind component = panel.GetComponent<InGame_Popup_Wind>();
			if (component != null)
			{
				component.Activate();
			}
		}
	}

	public void OnBtn_Blur()
	{
		Effect_Blur.gameObject.SetActive (false);
	}
	public void OnFinished_Effect()
	{
		Effect_Blur.gameObject.SetActive (false);
	}

	public void Effect_Set_Off()
	{
		Effect_Blur.transform.parent.gameObject.SetActive(false);
		m_effect_on = false;
	}

	public void Effect_Set_On()
	{
		Effect_Blur.transform.parent.gameObject.SetActive(true);
		m_effect_on = true;
		Update_UI ();
	}

}
