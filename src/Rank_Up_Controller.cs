/*
 * Plays a rank-change animation for two player panels. Start draws each player's rank, level and
 * name, score and ta as digit sprites, then takes target positions from the panels' background
 * children. Update then runs one stage per value of state. Every stage eases from the current
 * position toward a target with SmoothStep. SmoothStep clamps its fraction at 1, so positions snap
 * to their targets once enough time has passed.
 */
using UnityEngine;

public class Rank_Up_Controller : MonoBehaviour {

	public UISprite[] p1_rank = new UISprite[3];
	public UISprite[] p1_score = new UISprite[7];
	public UISprite[] p1_ta = new UISprite[2];
	public UISprite[] p2_rank = new UISprite[3];
	public UISprite[] p2_score = new UISprite[7];
	public UISprite[] p2_ta = new UISprite[2];
	public UISprite[] rank_change = new UISprite[2];
	public UILabel p1_level, p2_level;
	public UISprite pass_light, blink_light, loop_light, yellow_light;
	public GameObject p1, p2;
	public GameObject[] pang_effect = new GameObject[3];

	/// <summary>
	/// Current animation stage, 0 to 3. Each stage's method increments it when its targets are
	/// reached, and any value above 3 makes Update do nothing.
	/// </summary>
	public byte state;
	public int p1_rank_, p1_level_;
	public string p1_name_;
	public int p1_score_, p1_ta_;
	public int p2_rank_, p2_level_;
	public string p2_name_;
	public int p2_score_, p2_ta_;
	
	Vector3 p1_pos, p2_pos;
	Vector3 des_p1, des_p2;
	Vector3 des_down_arrow, des_up_arrow;
	Vector3 des_pass;
	Vector3 move, blink_pos;

	Vector3 scale_factor;

	float pang_time = 1.0f;
	float start_time;
	float blink_time;
	int height = 10;

	byte pang_idx;
	bool isScale, blink_full;

	// Use this for initialization
	void Start () 
	{
		// The digit sprites are filled before the background positions are read. The rank offsets
		// in p1_info and p2_info are added to the current positions, so each call shifts those
		// sprites again.
		p1_info();
		p2_info();

		GameObject p1_bg = p1.transform.FindChild("background").gameObject;
		GameObject p2_bg = p2.transform.FindChild("background").gameObject;

		p1_pos = p1_bg.transform.localPosition;
		p2_pos = p2_bg.transform.localPosition;

		// With height 10, the first-phase targets are (-10, 15) for p1 and (10, -15) for p2.
		// move_rank treats y crossing 9 as arrival.
		des_p1 = new Vector3(-height, height*1.5f, 0);
		des_p2 = new Vector3(height, -height*1.5f, 0);
		des_down_arrow = rank_change[0].transform.localPosition + new Vector3(0, height, 0);
		des_up_arrow = rank_change[1].transform.localPosition + new Vector3(0, -height, 0);
		des_pass = p1_pos + new Vector3(p1_bg.transform.localScale.x*2.5f,0,0);
		
		move = p2_pos - p1_pos;
		blink_pos = new Vector3(-57,142,0);
		
		// This is twice p2's starting scale. It is halved when move_rank finishes, so the loop
		// stage scales p2 back toward its starting size.
		scale_factor = p2.transform.localScale*2;
		
		// This is the single time origin for every stage and is never reset. A later stage
		// therefore starts at a larger fraction: with divisor 10, a stage entered 6 seconds in
		// begins at 0.6.
		start_time = Time.time;	
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(state)
		{
		case 0:
			move_arrow();
			break;
		case 1:
			move_rank();
			break;
		case 2:
			move_pass();
			break;
		case 3:
			loop();
			break;
		}
	}

	void p1_info()
	{
		// rank
		int digits = p1_rank_;
		
		// Ranks up to 3 use one large sprite from the rn_0 set, so rank 2 gives rn_02, and the
		// other two slots are hidden.
		if(digits < 4)
		{
			p1_rank[0].enabled = true;
			p1_rank[0].spriteName = "rn_0"+digits.ToString();
			
			p1_rank[1].enabled = false;
			p1_rank[2].enabled = false;
		}
		else if(p1_rank_ > 99)
		{
			// Three-digit ranks nudge slot 0 by (-10, -9) and fill slots 2, 1 and 0 from the ones
			// digit up, so 123 gives rns_03, rns_02, rns_01.
			p1_rank[0].transform.localPosition += new Vector3(-10,-9,0);
			
			for(int i=0;i<3;i++)
			{
				p1_rank[2-i].enabled = true;
				p1_rank[2-i].spriteName = "rns_0"+(digits%10).ToString();
				p1_rank[2-i].MakePixelPerfect();
				
				digits/=10;
			}
		}
		else if(p1_rank_ > 9)
		{
			// Two-digit ranks hide slot 0 and fill slots 2 and 1, each moved 8 units left, so 45
			// puts rns_05 in slot 2 and rns_04 in slot 1.
			p1_rank[0].enabled = false;
			for(int i=0;i<2;i++)
			{
				p1_rank[2-i].enabled = true;
				p1_rank[2-i].transform.localPosition += new Vector3(-8,0,0);
				p1_rank[2-i].spriteName = "rns_0"+(digits%10).ToString();
				p1_rank[2-i].MakePixelPerfect();
				
				digits/=10;
			}
		}	
		else
		{
			p1_rank[0].enabled = false;
			p1_rank[1].enabled = true;
			p1_rank[1].spriteName = "rns_0"+digits.ToString();
			p1_rank[1].MakePixelPerfect();
			p1_rank[2].enabled = false;
		}
		
		//level, name
		p1_level.text = "Lv." + p1_level_.ToString() + " " + p1_name_;

		// score
		digits = p1_score_;
		
		if(digits < 1000)
		{
			p1_score[6].enabled = false;
		}
		else
		{
			p1_score[6].enabled = true;
		}
			
		// Digits fill slots 5 down to 0, starting from the ones digit. Once the remaining value is
		// 0, the higher slots are hidden: 2507 fills slots 5 to 2 with 7, 0, 5, 2 and hides slots
		// 1 and 0. A score of 0 hides all six slots.
		for(int i=0;i<6;i++)
		{
			if(digits == 0)
			{
				for(; i<6;i++)
				{
					p1_score[5-i].enabled = false;
				}
				break;
			}
			
			p1_score[5-i].enabled = true;
			p1_score[5-i].spriteName = "sn_0"+(digits%10).ToString();
			p1_score[5-i].MakePixelPerfect();
			
			digits/=10;
		}

		//ta
		digits = p1_ta_;
			
		// The same leading-zero rule applies over two slots with rnh_0 sprites: 7 shows only slot
		// 1, and 0 hides both.
		for(int i=0;i<2;i++)
		{
			if(digits == 0)
			{
				for(; i<2;i++)
				{
					p1_ta[1-i].enabled = false;
				}
				break;
			}
			
			p1_ta[1-i].enabled = true;
			p1_ta[1-i].spriteName = "rnh_0"+(digits%10).ToString();
			p1_ta[1-i].MakePixelPerfect();
			
			digits/=10;
		}
	}
	void p2_info()
	{
		// rank
		int digits = p2_rank_;
		
		if(digits < 4)
		{
			p2_rank[0].enabled = true;
			p2_rank[0].spriteName = "rn_0"+digits.ToString();
			
			p2_rank[1].enabled = false;
			p2_rank[2].enabled = false;
		}
		else if(p2_rank_ > 99)
		{
			p2_rank[0].transform.localPosition += new Vector3(-10,-9,0);
			
			for(int i=0;i<3;i++)
			{
				p2_rank[2-i].enabled = true;
				p2_rank[2-i].spriteName = "rns_0"+(digits%10).ToString();
				p2_rank[2-i].MakePixelPerfect();
				
				digits/=10;
			}
		}
		else if(p2_rank_ > 9)
		{
			p2_rank[0].enabled = false;
			for(int i=0;i<2;i++)
			{
				p2_rank[2-i].enabled = true;
				p2_rank[2-i].transform.localPosition += new Vector3(-8,0,0);
				p2_rank[2-i].spriteName = "rns_0"+(digits%10).ToString();
				p2_rank[2-i].MakePixelPerfect();
				
				digits/=10;
			}
		}	
		else
		{
			p2_rank[0].enabled = false;
			p2_rank[1].enabled = true;
			p2_rank[1].spriteName = "rns_0"+digits.ToString();
			p2_rank[1].MakePixelPerfect();
			p2_rank[2].enabled = false;
		}
		
		//level, name
		p2_level.text = "Lv." + p2_level_.ToString() + " " + p2_name_;
		p2_level.color = new Color(0,0,0.2f);

		// score
		digits = p2_score_;
		
		if(digits < 1000)
		{
			p2_score[6].enabled = false;
		}
		else
		{
			p2_score[6].enabled = true;
		}
			
		for(int i=0;i<6;i++)
		{
			if(digits == 0)
			{
				for(; i<6;i++)
				{
					p2_score[5-i].enabled = false;
				}
				break;
			}
		
			p2_score[5-i].enabled = true;
			p2_score[5-i].spriteName = "sn_0"+(digits%10).ToString();
			p2_score[5-i].MakePixelPerfect();
			
			digits/=10;
		}

		//ta
		digits = p2_ta_;
			
		for(int i=0;i<2;i++)
		{
			if(digits == 0)
			{
				for(; i<2;i++)
				{
					p2_ta[1-i].enabled = false;
				}
				break;
			}
		
			p2_ta[1-i].enabled = true;
			p2_ta[1-i].spriteName = "rnh_0"+(digits%10).ToString();
			p2_ta[1-i].MakePixelPerfect();
			
			digits/=10;
		}
	}

	void move_arrow()
	{
		// The arrows reach their targets 5 seconds after Start.
		float fracComplete = (Time.time - start_time) / 5;

		rank_change[0].transform.localPosition = new Vector3(des_down_arrow.x, 
						Mathf.SmoothStep(rank_change[0].transform.localPosition.y, des_down_arrow.y, fracComplete), 0);

		rank_change[1].transform.localPosition = new Vector3(des_up_arrow.x, 
						Mathf.SmoothStep(rank_change[1].transform.localPosition.y, des_up_arrow.y, fracComplete), 0);
		
		if(rank_change[0].transform.localPosition.y > des_down_arrow.y-1)
		{
			if(rank_change[1].transform.localPosition.y < des_down_arrow.y+1)
			{
				state++;
				des_down_arrow += new Vector3(0,-10*height,0);
				des_up_arrow += new Vector3(0,10*height,0);
			}
		}
	}
	void move_rank()
	{
		float fracComplete = (Time.time - start_time) / 10;

		p1.transform.localPosition = new Vector3(Mathf.SmoothStep(p1.transform.localPosition.x, des_p1.x, fracComplete),
                     Mathf.SmoothStep(p1.transform.localPosition.y, des_p1.y, fracComplete), -1);

		p2.transform.localPosition = new Vector3(Mathf.SmoothStep(p2.transform.localPosition.x, des_p2.x, fracComplete),
                     Mathf.SmoothStep(p2.transform.localPosition.y, des_p2.y, fracComplete), -2);


		rank_change[0].transform.localPosition = new Vector3(des_down_arrow.x, 
						Mathf.SmoothStep(rank_change[0].transform.localPosition.y, des_down_arrow.y, fracComplete), 0);

		rank_change[1].transform.localPosition = new Vector3(des_up_arrow.x, 
						Mathf.SmoothStep(rank_change[1].transform.localPosition.y, des_up_arrow.y, fracComplete), 0);


		if(isScale)
		{
			p2.transform.localScale = Vector3.Slerp(p2.transform.localScale, scale_factor, fracComplete);
		}


		if(rank_change[0].alpha > 0)
		{
			rank_change[0].alpha -= 0.01f;
			rank_change[1].alpha -= 0.01f;
		}

		if(p1.transform.localPosition.y > height-1)
		{
			if(p2.transform.localPosition.y < height-1)
			{
				// On first arrival, p1 is retargeted to the background offset and p2 to blink_pos.
				// p2 starts scaling toward double size and the arrows are hidden. The return skips
				// the second arrival check this frame.
				des_p1 = move;
				des_p2 = blink_pos;
				isScale = true;
				rank_change[0].enabled = false;
				rank_change[1].enabled = false;
				return;
			}
		}
		
		if(p1.transform.localPosition.y < move.y + 1)
		{
			if(p2.transform.localPosition.y > blink_pos.y - 1)
			{
				// The second arrival ends the stage and points p2 at the reverse offset for the
				// loop stage.
				state++;
				des_p2 = -move;
				
				scale_factor/=2;
			}
		}
	}
	void move_pass()
	{
		pass_light.gameObject.SetActive(true);
		blink_light.gameObject.SetActive(true);

		float fracComplete = (Time.time - start_time) / 10;

		pass_light.transform.localPosition = new Vector3(Mathf.SmoothStep(pass_light.transform.localPosition.x, des_pass.x, fracComplete),
		                                                          pass_light.transform.localPosition.y, 0);
		
		if(pass_light.transform.localPosition.x <= -317)
		{
			// Left of -317 the fill grows as the light moves right: at -470 it is 0, and at -317
			// it is 1.
			pass_light.fillAmount = 1-Mathf.Abs((pass_light.transform.localPosition.x + 317)/153);
		}
		
		else if(pass_light.transform.localPosition.x >= 291-pass_light.transform.localScale.x)
		{
			pass_light.invert = false;
			// Near the right end the fill shrinks with the remaining distance to 291, and past 291
			// the sprite is disabled.
			pass_light.fillAmount = Mathf.Abs(291 - pass_light.transform.localPosition.x)/153;
			
			if(pass_light.transform.localPosition.x > 291)
			{
				pass_light.enabled = false;
			}
		}
		
		
		if(pass_light.transform.localPosition.x >= 0)
		{
			// After the light passes x 0, the blink light brightens by 0.05 alpha per frame until
			// it reaches 1, then dims at the same rate.
			if(!blink_full)
				blink_light.alpha +=0.05f;
			else
				blink_light.alpha -=0.05f;
			if(blink_light.alpha >= 1.0f)
			{
				blink_full = true;				
			}
		}

		if(pass_light.transform.localPosition.x >= des_pass.x-1)
		{
			state++;
			pass_light.gameObject.SetActive(false);
			blink_light.gameObject.SetActive(false);
		}
	}
	void loop()
	{
		loop_light.gameObject.SetActive(true);
		yellow_light.gameObject.SetActive(true);

		float fracComplete = (Time.time - start_time) / 10;

		p2.transform.localPosition = new Vector3(Mathf.SmoothStep(p2.transform.localPosition.x, des_p2.x, fracComplete),
		                               Mathf.SmoothStep(p2.transform.localPosition.y, des_p2.y, fracComplete * 1.5f), 0);
		
		
		if(isScale)
		{
			p2.transform.localScale = Vector3.Slerp(p2.transform.localScale, scale_factor, fracComplete);
		}
		
		blink_time += Time.deltaTime;
		if(blink_time >=0.2f)
		{
			yellow_light.enabled = !yellow_light.enabled;
			blink_time = 0;
		}
		
		// pang_time starts at 1, so the first effect fires on the first loop frame and the next
		// two follow 0.3 seconds apart. After the last one, pang_time stays 0 because it stops
		// accumulating.
		if(pang_idx < pang_effect.Length)
		{
			pang_time += Time.deltaTime;
		}
		if(pang_time >= 0.3f)
		{
			pang_effect[pang_idx].SetActive(true);
			pang_idx++;
			pang_time = 0;

		}
	}
}
