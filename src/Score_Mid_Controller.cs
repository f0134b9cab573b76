/*
 * Fills a per-hole result screen in Start, giving comma-grouped numbers as colored labels. Update
 * then counts the total up on seven sprites and grows the experience bar over 1.5 seconds from
 * starttime. On a new record it also slides the star back from off-screen.
 */
using UnityEngine;
using System.Text;

public class Score_Mid_Controller : MonoBehaviour {
	public UILabel hole;
	public UILabel result;
	public UILabel score;
	public UILabel play;
	public UILabel under;
	public UILabel level;
	public UILabel gold;
	public UISprite[] total = new UISprite[7];
	public UISprite star;
	public bool new_record;
	public UISprite Exp;

	public int   hole_;
	public int   total_;
	public string result_;
	public int   score_;
	public int   play_;
	public int   under_;
	public int   level_;
	public float Exp_now;
	public float Exp_get;
	public float Exp_max;
	public int   gold_;

	int   temp_total;
	float starttime;
	Vector3 star_pos;

	StringBuilder sb = new StringBuilder();

	// Use this for initialization
	void Start () {
		// The one StringBuilder is cleared before each format so earlier text doesn't carry over.
		sb.Length = 0;
		sb.AppendFormat("[33B5E5]{0}번홀", hole_);
		hole.text = sb.ToString();
		result.text = result_;
		sb.Length = 0;
		sb.AppendFormat("[FF4242]{0}[FFFFFF]점",int_to_str(score_));
		score.text = sb.ToString();
		sb.Length = 0;
		sb.AppendFormat("[FF4242]{0}[FFFFFF]점",int_to_str(play_));
		play.text  = sb.ToString();
		sb.Length = 0;
		sb.AppendFormat("[FF4242]{0}[FFFFFF]점",int_to_str(under_));
		under.text = sb.ToString();
		sb.Length = 0;
		sb.AppendFormat("[FF4242]{0}[FFFFFF]점",int_to_str(level_));
		level.text = sb.ToString();
		sb.Length = 0;
		sb.AppendFormat("[FFD700]{0}", int_to_str(gold_));
		gold.text = sb.ToString();

		temp_total = 0;
		starttime = Time.time;

		star_pos = star.transform.localPosition;
		star.transform.localPosition = new Vector3(-Screen.width, -Screen.height, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		if(new_record) {
			star.transform.localPosition = Vector3.Lerp(star.transform.localPosition, star_pos, 3.0f*Time.deltaTime);
		}
		float time = (Time.time-starttime)/1.5f;
		temp_total = (int)Mathf.SmoothStep(temp_total, total_, time);
		if(temp_total > 0) {
			if(temp_total < 1000) {
				total[6].enabled = false;
			} else {
				total[6].enabled = true;
			}
			// Digits fill from total[5] leftward as "s_0"+digit, and leftover slots are hidden
			// once the value reaches zero.
			for(int i = 0;i < 6;i++) {
				if(temp_total == 0) {
					for(;i < 6;i++) {
						total[5-i].enabled = false;
					}
					break;
				}
				total[5-i].enabled = true;
				sb.Length = 0;
				sb.AppendFormat("s_0{0}", (temp_total%10));
				total[5-i].spriteName = sb.ToString();
				total[5-i].MakePixelPerfect();
				temp_total /= 10;
			}
		}

		// The bar is 114 units wide at full. With 50 now, 25 gained and 100 max, it grows from 57
		// to 85.5.
		Exp.transform.localScale = new Vector3(114.0f*Mathf.SmoothStep(Exp_now/Exp_max, (Exp_now+Exp_get)/Exp_max, time), 8, 0.0f);
	}

	/// <summary>
	/// Groups thousands by recursion, padding inner groups to three digits. 1005 gives "1,005", and
	/// 1234567 gives "1,234,567".
	/// </summary>
	string int_to_str(int temp) {
		if(temp/1000 > 0) {
			return int_to_str(temp/1000)+","+(temp%1000).ToString("000");
		} else {
			return temp.ToString();
		}
	}
}
