/*
 * Fills a course score screen once in Start and then animates it in Update. Start sets the hole
 * sprites, the ten-slot record table colored by par versus strokes, the rank change, three player
 * rows and which button shows, and moves the star off-screen. Update brings the star back on a new
 * record and counts the score up on digit sprites over about 1.5 seconds, using start_time and
 * temp_score from Start. All sprite and label arrays must be filled in the inspector at the sizes
 * shown.
 */
using UnityEngine;

public class Score_Accmul_Controller : MonoBehaviour {
	public UISprite[] holl = new UISprite[3];
	public UISprite star;
	public bool new_record;
	public UILabel ta;
	public UISprite[] score = new UISprite[7];
	public UILabel[] record_par = new UILabel[10];
	public UILabel[] record_ta = new UILabel[10];
	public UILabel[] record_score = new UILabel[10];
	public UISprite rank_pic;
	public UILabel[] rank = new UILabel[2];
	public UILabel rank_holl;
	public UILabel[] p1_info = new UILabel[4];
	public UILabel[] p2_info = new UILabel[4];
	public UILabel[] p3_info = new UILabel[4];
	public GameObject ready_button;
	public GameObject main_button;

	public int   holl_;
	public int   score_;
	public int   ta_;
	public int[] record_par_ = new int[10];
	public int[] record_ta_ = new int[10];
	public int[] record_score_ = new int[10];
	public int   rank_before_;
	public int   rank_now_;
	public int   p1_rank_, p1_level_, p2_rank_, p2_level_, p3_rank_, p3_level_;
	public string p1_name_, p2_name_, p3_name_;
	public int   p1_score_, p2_score_, p3_score_;

	Vector3 star_pos;
	int   temp_score;
	float start_time;

	// Use this for initialization
	void Start () {
		// Below hole 2, only holl[2] stays shown and moves 34 units left. From hole 2 on, holl[1]
		// shows the number, so hole 5 gives sprite "t_05".
		if(holl_ < 2) {
			holl[0].enabled = false;
			holl[1].enabled = false;
			holl[2].transform.localPosition -= new Vector3(34.0f, 0.0f, 0.0f);
		} else {
			for(int i = 0;i < 3;i++) {
				holl[i].enabled = true;
			}
			holl[1].spriteName = "t_0"+holl_.ToString();
			holl[1].MakePixelPerfect();
		}

		ta.text = "현재타수 : [FF4242]"+ta_+"타";

		// Slot i gets par 20+i, strokes 10+i and score 50+i. Slots 5, 7 and 3 then get 0, 27 and
		// 100 strokes.
		for(int i = 0;i < 10;i++) {
			record_par_[i] = 20+i;
			record_ta_[i] = 10+i;
			record_score_[i] = 50+i;
		}
		record_ta_[5] = 0;
		record_ta_[7] = 27;
		record_ta_[3] = 100;

		// Zero strokes hides that slot's strokes and score and tints par grey (slot 5). Under par
		// is green, so slot 0 at 20 par and 10 strokes is green. Equal is grey (slot 7, 27 and
		// 27), and over is red (slot 3, 23 and 100).
		for(int i = 0;i < 10;i++) {
			string color;
			if(record_ta_[i] == 0) {
				color = "[505050]";
			} else {
				if(record_par_[i] > record_ta_[i]) color = "[009646]";
				else if(record_par_[i] == record_ta_[i]) color = "[505050]";
				else color = "[FF0000]";
			}
			record_par[i].text = color+record_par_[i].ToString();
			if(record_ta_[i] > 0) {
				record_ta[i].text = color+record_ta_[i].ToString();
				record_score[i].text = color+record_score_[i].ToString();
			} else {
				record_ta[i].enabled = false;
				record_score[i].enabled = false;
			}
			// Only the last slot gets the unit suffixes.
			if(i == 9) {
				record_par[i].text += "타";
				record_ta[i].text += "타";
				record_score[i].text += "점";
			}
		}

		// A smaller rank_now_ is a better placing and counts as up. For example, 5 then 3 shows sb_up and "+2".
		if(rank_before_ > rank_now_) {
			rank_pic.spriteName = "sb_up";
			rank[0].text = "[FF4242]+"+(rank_before_-rank_now_).ToString();
		} else if(rank_before_ < rank_now_) {
			rank_pic.spriteName = "sb_down";
			rank[0].text = "[FF4242]-"+(rank_now_-rank_before_).ToString();
		} else {
			rank_pic.spriteName = "sb_normal";
			rank[0].text = "[FF4242]+0";
		}
		rank_pic.MakePixelPerfect();
		rank[1].text = "종합순위 [33B5E5]"+rank_now_.ToString();
		rank_holl.text = holl_.ToString()+"번 홀까지의 순위";

		p1_info_();
		p2_info_();
		p3_info_();

		// Hole 9 shows the main button, and every other hole shows the ready button.
		if(holl_ == 9) {
			main_button.SetActive(true);
			ready_button.SetActive(false);
		} else {
			main_button.SetActive(false);
			ready_button.SetActive(true);
		}

		// The star's editor position is kept as the target Update moves it back to.
		star_pos = star.transform.localPosition;
		star.transform.localPosition = new Vector3(-Screen.width, -Screen.height, 0.0f);

		temp_score = 0;
		start_time = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(new_record) {
			star.transform.localPosition = Vector3.Lerp(star.transform.localPosition, star_pos, 3.0f*Time.deltaTime);
		}

		// SmoothStep clamps the fraction to 0..1, so the full score_ shows from 1.5 seconds on.
		// The digit loop divides temp_score down, so each frame's interpolation starts from what
		// is left of it.
		float time = (Time.time-start_time)/1.5f;
		temp_score = (int)Mathf.SmoothStep(temp_score, score_, time);
		if(temp_score > 0) {
			if(temp_score < 1000) {
				score[6].enabled = false;
			} else {
				score[6].enabled = true;
			}
			// Digits fill from score[5] leftward, ones first. For 1234, score[5..2] show 4, 3, 2,
			// 1 and score[1] and score[0] are hidden. score[6] shows only from 1000 up.
			for(int i = 0;i < 6;i++) {
				if(temp_score == 0) {
					for(;i < 6;i++) {
						score[5-i].enabled = false;
					}
					break;
				}
				score[5-i].enabled = true;
				score[5-i].spriteName = "l_0"+(temp_score%10).ToString();
				score[5-i].MakePixelPerfect();
				temp_score /= 10;
			}
		}
	}

	/// <summary>
	/// Each of the three rows writes rank, gold level, name and score into its four labels in that
	/// order.
	/// </summary>
	void p1_info_() {
		p1_info[0].text = ""+p1_rank_;
		p1_info[1].text = "[FFD700]Lv."+p1_level_;
		p1_info[2].text = p1_name_;
		p1_info[3].text = p1_score_+"점";
	}
	void p2_info_() {
		p2_info[0].text = ""+p2_rank_;
		p2_info[1].text = "[FFD700]Lv."+p2_level_;
		p2_info[2].text = p2_name_;
		p2_info[3].text = p2_score_+"점";
	}
	void p3_info_() {
		p3_info[0].text = ""+p3_rank_;
		p3_info[1].text = "[FFD700]Lv."+p3_level_;
		p3_info[2].text = p3_name_;
		p3_info[3].text = p3_score_+"점";
	}
}
