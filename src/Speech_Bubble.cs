/*
 * Pops up a chat bubble showing one or two emoticons or a win-streak text, then hides it. Update
 * runs a small state machine. State 1 plays the scale pop in Speech_Animation, state 2 waits
 * floting_time seconds and state 3 fades all widgets out and deactivates the object. Both Init
 * overloads build the widget list, reset the timer, shrink the bubble to a tenth of its size and
 * start at state 1.
 */
using UnityEngine;

public class Speech_Bubble : MonoBehaviour
{
    public UISprite background;
    public UISprite[] Emoticon;
    public UILabel Text_WinCtn; 
    
    UIWidget[] Widget_Array;

    /// <summary>
    /// 0 idle, 1 pop animation, 2 holding, 3 fading; set back to 0 when the fade ends.
    /// </summary>
    byte state = 0;

    /// <summary>
    /// Sub-state of the pop animation, reset to 0 when it finishes so the next Init starts it from
    /// the top.
    /// </summary>
    byte ani_state = 0;

    float time = 0.0f;
    float floting_time = 2.0f;

	Vector3 Emoticon1_pos = new Vector3(-1.0f, -4.0f, 0.0f);

    void Update()
    {
        switch(state)
        {
            case 1:
                Speech_Animation();
                break;
            case 2:
                time += Time.deltaTime;
                if (time > floting_time)
                {
                    state = 3;
                    time = 0.0f;
                }
                break;
            case 3:
                // Alpha falls by one per second, so the fade takes about a second from full alpha.
                // Once the background drops below zero, every widget is reset to full alpha for
                // the next use.
                if (background.alpha < 0.0f)
                {
                    for(int i = 0; i < Widget_Array.Length; i++)
                    {
                        Widget_Array[i].alpha = 1.0f;
                    }
                    state = 0;
                    this.gameObject.SetActive(false);
                }
                else
                {
                    for (int i = 0; i < Widget_Array.Length; i++)
                    {
                        Widget_Array[i].alpha -= Time.deltaTime;
                    }
                }
                break;
        }
    }

    public void Init(string message)
    {
        // Built once on first use; the fade in Update reads it, so a bubble must go through an
        // Init before reaching state 3.
        if (Widget_Array == null)
        {
            Widget_Array = new UIWidget[4];
            Widget_Array[0] = background;
            Widget_Array[1] = Emoticon[0];
            Widget_Array[2] = Emoticon[1];
            Widget_Array[3] = Text_WinCtn;
        }

        for (int i = 0; i < Widget_Array.Length; i++)
        {
            Widget_Array[i].alpha = 1.0f;
        }


        // The message is tab-separated: the first field is the left emoticon sprite (possibly
        // empty) and the second the right one. It must contain a tab, or the second field does not
        // exist.
        string[] decodeString = message.Split('\t');         
        // A first field containing "play_icon" selects the other bubble background.
        if (decodeString[0].Contains("play_icon") == true)
        {
            background.spriteName = "icon_chat_box4";
        }
        else
        {
            background.spriteName = "icon_chat_box3";
        }
        background.MakePixelPerfect();

        if (decodeString[1] != string.Empty) 
        {
            if (decodeString[0] != string.Empty)
            {
                Emoticon[0].spriteName = decodeString[0];
                Emoticon[0].pivot = UIWidget.Pivot.Right;
                Emoticon[0].MakePixelPerfect();
				Emoticon[0].transform.localPosition = Emoticon1_pos;

				// Drops the first eight characters of the sprite name and reads the rest as a
				// number; above 6 the emoticon shrinks to 0.9 of its current scale. The characters
				// after the eighth must form a number or the conversion throws.
				if(System.Convert.ToInt16(decodeString[0].Remove (0, 8)) > 6) {
					Emoticon[0].transform.localScale *= 0.9f;
				}

                Emoticon[0].gameObject.SetActive(true);
            }
            else
            {
                Emoticon[0].gameObject.SetActive(false);
            }

            Emoticon[1].spriteName = decodeString[1];
            Emoticon[1].MakePixelPerfect();
			
			
			if(System.Convert.ToInt16(decodeString[1].Remove (0, 8)) > 6) {
				Emoticon[1].transform.localScale *= 0.9f;
			}
            Emoticon[1].gameObject.SetActive(true);
        }
        else
        {
            // With only one emoticon it is centred instead of sitting at the right-pivoted
            // position.
            if (decodeString[0] != string.Empty)
            {
                Emoticon[0].spriteName = decodeString[0];
                Emoticon[0].pivot = UIWidget.Pivot.Center;
                Emoticon[0].MakePixelPerfect();
				Emoticon[0].transform.localPosition = new Vector3(0.0f, -4.0f, 0.0f);
                Emoticon[0].gameObject.SetActive(true);
            }
            else
            {
                Emoticon[0].gameObject.SetActive(false);
            }
            Emoticon[1].gameObject.SetActive(false);
        }

        Emoticon[0].enabled = true;
        Emoticon[1].enabled = true;

        if (Text_WinCtn != null)
        {
            Text_WinCtn.text = string.Empty;
        }


        state = 1;
        this.time = 0.0f;

        this.gameObject.transform.localScale = Vector3.one * 0.1f;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows a win-streak text only for three or more wins; smaller counts return without showing
    /// anything. The emoticon widgets are disabled rather than deactivated, so they keep their last
    /// sprites but are not drawn.
    /// </summary>
    public void Init(int WinCtn)
    {
        if (WinCtn < 3)
        {
            return;
        }
        if (Widget_Array == null)
        {
            Widget_Array = new UIWidget[4];
            Widget_Array[0] = background;
            Widget_Array[1] = Emoticon[0];
            Widget_Array[2] = Emoticon[1];
            Widget_Array[3] = Text_WinCtn;
        }

        if (Text_WinCtn != null)
        {
            Text_WinCtn.text = string.Format("{0}연승중",WinCtn);
        }


        Emoticon[0].enabled = false;
        Emoticon[1].enabled = false;

        state = 1;
        this.time = 0.0f;

        this.gameObject.transform.localScale = Vector3.one * 0.1f;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Advances one step per frame: one idle frame, then grows toward 1.5x until wider than 1.3,
    /// shrinks toward 0.8x until under 1.0, snaps to exactly one and hands over to the holding
    /// state.
    /// </summary>
    public void Speech_Animation()
    {
        switch (ani_state)
        {
            case 0:
                ani_state = 1;
                break;

            case 1:
                this.gameObject.transform.localScale = Vector3.Slerp(this.gameObject.transform.localScale, Vector3.one * 1.5f, Time.deltaTime * 10.0f);
                if (this.gameObject.transform.localScale.x > 1.3f)
                {
                    ani_state = 2;
                }
                break;

            case 2:
                this.gameObject.transform.localScale = Vector3.Slerp(this.gameObject.transform.localScale, Vector3.one * 0.8f, Time.deltaTime * 5.0f);
                if (this.gameObject.transform.localScale.x < 1.0f)
                {
                    ani_state = 3;
                }
                break;

            case 3:
                this.gameObject.transform.localScale = Vector3.one;
                ani_state = 0;
                state = 2;
                break;

        }
    }
}
