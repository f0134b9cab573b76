/*
 * Fills and animates one leaderboard row of the tour result. SetData writes the rank, country,
 * name and the two scores decoded from rankScore, switches colors and backgrounds for the player's
 * own row, and then activates the row. ProductionStart plays a staggered scale tween with effects
 * across the row's parts. For the player's row it then turns on the highlight effect. Rows are
 * hidden in Awake and clear their effects each time they are enabled.
 */
using UnityEngine;
using System.Collections;
using Shared;

/// <summary>
/// 게임 결과 랭킹 슬롯
/// </summary>
public class InGameUI_TourUserRank : MonoBehaviour {
    public UILabel text_Rank;
    public UISprite sprite_Rank;
    public UISprite sprite_Country;
    public UILabel text_UserName;
    public UILabel text_ShotScore;
    public UILabel text_GameScore;

    public GameObject myRankingEF_Obj;

    public UISprite[] sprite_BGs;
    public GameObject[] scaleObjs;
    public GameObject[] objEffects;

    private bool isMe = false;
    /// <summary>
    /// Background sprite names used by SetData; index 2 appears only on the player's row.
    /// </summary>
    private readonly string[] itemSpriteNames = { "box_30", "box_35", "box_36" };

    /// <summary>
    /// The row stays hidden until SetData activates it.
    /// </summary>
    void Awake() {
        gameObject.SetActive(false);
        isMe = false;
    }

    void OnEnable()
    {
        for (int i = 0; i < objEffects.Length; i++)
        {
            objEffects[i].SetActive(false);
        }
        if (myRankingEF_Obj != null)
            myRankingEF_Obj.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
    }

    public void SetData(int rank, string countryCode, string userName, int rankScore, bool isMe = false)
    {
        this.isMe = isMe;
        // Ranks 1 to 4 use a sprite, so strSpriteNameRanks needs at least four entries; ranks of 0
        // or less show a dash.
        if (rank > 0 && rank <= 4)
        {
            text_Rank.gameObject.SetActive(false);
            sprite_Rank.gameObject.SetActive(true);
            sprite_Rank.spriteName = CommonDataCenter.strSpriteNameRanks[rank - 1];
        }
        else
        {
            text_Rank.gameObject.SetActive(true);
            sprite_Rank.gameObject.SetActive(false);
            if (rank <= 0)
            {
                text_Rank.text = "-";
            }
            else
            {
                text_Rank.text = rank.ToString();
            }
        }

        // Codes are looked up in lowercase, and an unknown code leaves the country sprite
        // unchanged.
        Global_CountryInfo countryInfo = ThreadSafeSingleton<Global_CountryInfoTable>.Instance.GetInfo(countryCode.ToLower());
        if (countryInfo != null)
        {
            sprite_Country.spriteName = countryInfo.countryRes;
        }
        text_UserName.text = userName;

        // The Global_TourRankData helpers split rankScore into two values. A positive shot score
        // gets a plus sign, as in +1,250, while 0 and negative values print as they are.
        int shotScore = Global_TourRankData.get_shot_score(rankScore);
        if (shotScore > 0)
        {
            text_ShotScore.text = string.Format("+{0:N0}", shotScore);
        }
        else
        {
            text_ShotScore.text = string.Format("{0:N0}", shotScore);
        }
        text_GameScore.text = string.Format("{0:N0}", Global_TourRankData.get_game_score(rankScore));

        if (isMe)
        {            
            text_Rank.color = NSUtils.color_Scoreboard1;
            text_UserName.color = NSUtils.color_Scoreboard1;
            text_GameScore.color = NSUtils.color_Scoreboard1;
            // The player's row uses the third name on backgrounds 0 and 3 and the second
            // elsewhere; other rows use the second on background 0 and the first elsewhere.
            for (int i = 0; i < sprite_BGs.Length; i++)
            {
                if (i == 0 || i == 3)
                    sprite_BGs[i].spriteName = itemSpriteNames[2];
                else 
                    sprite_BGs[i].spriteName = itemSpriteNames[1];
            }
        }
        else
        {
            text_Rank.color = Color.white;
            text_UserName.color = Color.white;
            text_GameScore.color = Color.white;
            for (int i = 0; i < sprite_BGs.Length; i++)
            {
                if (i == 0)
                    sprite_BGs[i].spriteName = itemSpriteNames[1];
                else
                    sprite_BGs[i].spriteName = itemSpriteNames[0];
            }
        }

        gameObject.SetActive(true);
    }

    public void ProductionStart(float duration)
    {
        StartCoroutine(_ProductionStart(duration));        
    }

    private IEnumerator _ProductionStart(float duration)
    {
        TweenScale scaleProduction = null;
        // Walks the first five parts, so scaleObjs and objEffects need at least five entries. A
        // part missing either object is skipped without delay, and each played part waits 0.1 s
        // before its effect appears, so five parts take about 0.5 s.
        for (int i = 0; i < 5; i++)
        {
            if (scaleObjs[i] && objEffects[i])
            {
                scaleProduction = scaleObjs[i].GetComponent<TweenScale>();
                // A part without a TweenScale ends the whole coroutine, and the player's highlight
                // below is then not shown.
                if (scaleProduction == null)
                {
                    yield break;
                }

                scaleProduction.duration = duration;
                scaleProduction.ResetToBeginning();
                scaleProduction.enabled = true;
                scaleProduction.PlayForward();

                yield return new WaitForSeconds(0.1f);
                objEffects[i].SetActive(true);
            }
        }

        if (isMe)
        {
            myRankingEF_Obj.SetActive(true);
        }
    }

    public void SetMyRankingEffect(bool isEnable)
    {
        // The highlight object is optional, so the call does nothing when it is not assigned.
        if (myRankingEF_Obj != null)
            myRankingEF_Obj.SetActive(isEnable);
    }
}
