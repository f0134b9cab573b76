/*
 * Fills one entry of the in-game score list. Set_ScoreItem sets the local-player highlight, slot
 * colour, rank medal, name, total score and current hole values. Set_MiniItem applies only the
 * highlight, colour and medal, for a compact entry.
 */
using UnityEngine;

public class InGameUI_ScoreListItem : MonoBehaviour
{
    public UISprite sprite_rankcolor;
    public UISprite sprite_rankicon;
    public UISprite sprite_bg;

    public UILabel user_nick;
    public UILabel all_ta;
    public UILabel current_hole;
    public UILabel current_ta;

    public GameObject myCheckEffectObj;

    private readonly string[] sprite_rankcolors = new string[4] { "bt_15", "bt_03", "bt_25", "bt_17" };

    private readonly string[] sprite_medals = new string[4] { "vs_01", "vs_02", "vs_03", "vs_04" };

    private readonly string[] Ranking_bg_name = new string[2] { "box_07", "box_52" };

    #region Public_Functions

    /// <summary>
    /// 스코어 리스트 아이템 설정.
    /// </summary>
    public void Set_ScoreItem(int slot_num, int rank, string name, int score, int hole, int ta2, bool is_me)
    {
        // The local player gets a fixed RGB name colour, the second background and the check
        // effect; other players are reset, so a reused item does not keep an old highlight.
        if (is_me)
        {
            user_nick.color = new Color(160f / 255f, 212f / 255f, 31f / 255f);
            sprite_bg.spriteName = Ranking_bg_name[1];
            myCheckEffectObj.SetActive(true);
        }
        else
        {
            user_nick.color = Color.white;
            sprite_bg.spriteName = Ranking_bg_name[0];
            myCheckEffectObj.SetActive(false);
        }

        // Out-of-range values are clamped to the four sprites: slot 5 uses index 3, rank 0 uses
        // the first medal and rank 7 uses the fourth.
        slot_num = Mathf.Clamp(slot_num, 0, 3);
        sprite_rankcolor.spriteName = sprite_rankcolors[slot_num];

        rank = Mathf.Clamp(rank, 1, 4);
        sprite_rankicon.spriteName = sprite_medals[rank - 1];

        user_nick.text = name;
        all_ta.text = score.ToString();
        // Negative, positive and zero totals get separate colours; zero uses white times 0.7,
        // which also lowers alpha to 0.7.
        if (score < 0)
        {
            all_ta.color = NSUtils.color_Scoreboard4;
        }
        else if (score > 0)
        {
            all_ta.color = NSUtils.color_Scoreboard2;
        }
        else
        {
            all_ta.color = Color.white * 0.7f;
        }

        current_hole.text = hole.ToString();
        current_ta.text = ta2.ToString();
    }

    /// <summary>
    /// 스코어 리스트 미니어처 셋팅.
    /// </summary>
    public void Set_MiniItem(int slot_num, int rank, bool is_me)
    {
        if (is_me)
        {
            sprite_bg.spriteName = Ranking_bg_name[1];
            myCheckEffectObj.SetActive(true);
        }
        else
        {
            sprite_bg.spriteName = Ranking_bg_name[0];
            myCheckEffectObj.SetActive(false);
        }

        // Clamped the same way as in Set_ScoreItem.
        slot_num = Mathf.Clamp(slot_num, 0, 3);
        sprite_rankcolor.spriteName = sprite_rankcolors[slot_num];

        rank = Mathf.Clamp(rank, 1, 4);
        sprite_rankicon.spriteName = sprite_medals[rank - 1];
    }
    #endregion
}
