/*
 * Fills one row of a PVP scoreboard from a player's grade, nickname, per-hole strokes, total,
 * score against par and points. Each hole cell and the score cell are coloured through
 * NSUtils.GetRecordColor, and outlined when it marks them. Values are first flattened into
 * dataList in label order and then copied label by label, so labelList must not hold more entries
 * than the data provides.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameUI_PVPUserScore : MonoBehaviour
{
    public List<UILabel> labelList;
    public List<UISprite> spriteList;

    private readonly string[] selfSprite = new string[3] { "box_35", "box_36", "box_37" };

    private List<string> dataList = new List<string>();

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
    }

    public void SetData(int grade, string nickname, string[] holes, int total, int score, int point, int[] calcHits, bool isSelf = false)
    {
        // The order is: 0 grade, 1 nickname, one entry per hole, then total, signed score and
        // point; nine holes give 14 entries.
        dataList.Clear();

        dataList.Add(grade.ToString());
        dataList.Add(nickname);

        for(int i = 0; i < holes.Length; ++i)
        {
            dataList.Add(holes[i]);
        }

        dataList.Add(total.ToString());
        // Positive scores get a plus sign, so 3 becomes +3; zero and negative scores print as they
        // are.
        dataList.Add(string.Format(score > 0 ? "+{0}" : "{0}", score));
        dataList.Add(point.ToString());

        for(int i = 0; i < labelList.Count; ++i)
        {
            labelList[i].text = dataList[i];

            if(isSelf && i == 0)
            {
                labelList[i].color = Color.white;
            }

            // This is reset for each label; GetRecordColor sets it through ref when the value
            // earns an outline.
            bool isActiveEffect = false;
            // Labels 2 to 10 are the nine hole cells, matched to calcHits[0] through calcHits[8].
            if(2 <= i && i <= 10)
            {
                labelList[i].color = NSUtils.GetRecordColor(calcHits[i-2], ref isActiveEffect, isSelf);
            }

            // The second-to-last label is the score cell, which lines up with the signed score
            // when the row has nine holes.
            if(i == labelList.Count - 2)
            {
                labelList[i].color = NSUtils.GetRecordColor(score, ref isActiveEffect, isSelf);
            }

            if(isActiveEffect)
            {
                //- Activate라면 글자 외곽선 출력
                labelList[i].effectStyle = UILabel.Effect.Outline;
                labelList[i].effectColor = NSUtils.color_RecordStroke;
            }
            else
            {
                labelList[i].effectStyle = UILabel.Effect.None;
            }

            // Only the player's own row changes backgrounds; other rows keep whatever sprites they
            // already have.
            if(isSelf)
            {
                if (i == 0)
                {
                    spriteList[i].spriteName = selfSprite[0];
                }
                else if (i == 1 || i == 12 || i == 13)
                {
                    spriteList[i].spriteName = selfSprite[1];
                }
                else
                {
                    spriteList[i].spriteName = selfSprite[2];
                }
            }
        }
    }
}
