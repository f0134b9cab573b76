/*
 * Shows one row of a PVP ranking board. SetData fills in the rank, grade icons worked out from
 * prize money, the name and the prize, sets highlight colours and background sprites, then
 * activates the row. ProductionStart later plays a staggered scale-in over the row's parts. The
 * row hides itself in Awake, and each OnEnable hides the effect objects, so the reveal starts from
 * a cleared state. isMe is shared between SetData and the coroutine, so SetData must run before
 * ProductionStart for the own-row effect to appear.
 */
using UnityEngine;
using System.Collections;

public class InGameUI_PVPUserRank : MonoBehaviour
{
    public UILabel text_Rank;
    public UISprite sprite_Rank;
    public UISprite sprite_Grade;
    public UISprite sprite_GradeLevel;
    public UISprite sprite_Country;
    public UILabel text_UserName;
    public UILabel text_Prize;
    public GameObject myRankingEF_Obj;

    public UISprite[] sprite_BGs;

    public GameObject[] scaleObjs;
    public GameObject[] objEffects;

    /// <summary>
    /// These are indexed by the background loops in SetData: the player's own row uses entries 2
    /// and 1, and other rows use entries 1 and 0.
    /// </summary>
    private readonly string[] itemSpriteNames = new string[3] { "box_30", "box_35", "box_36" };
    private readonly string[] countrySpriteNames = new string[7] { "flag_korea", "flag_canada", "flag_china", "flag_france", "flag_japan", "flag_uk", "flag_usa" };
    private bool isMe = false;


    private void Awake()
    {
        gameObject.SetActive(false);
        isMe = false;
    }

    private void OnEnable()
    {
        for (int i = 0; i < objEffects.Length; ++i)
        {
            objEffects[i].SetActive(false);
        }

        if (myRankingEF_Obj != null)
        {
            myRankingEF_Obj.SetActive(false);
        }
    }

    private void Update()
    {
    }

    public void SetData(int rank, int prizeMoney, int countryCode, string userName, bool isMe = false)
    {
        this.isMe = isMe;

        // Ranks 1 to 4 show a sprite chosen by rank - 1, so rank 3 uses strSpriteNameRanks[2]; any
        // other rank falls back to the text label.
        if(0 < rank && rank <= 4)
        {
            text_Rank.gameObject.SetActive(false);
            sprite_Rank.gameObject.SetActive(true);
            sprite_Rank.spriteName = CommonDataCenter.strSpriteNameRanks[rank - 1];    
        }
        else
        {
            text_Rank.gameObject.SetActive(true);
            sprite_Rank.gameObject.SetActive(false);

            // A zero or negative rank prints a dash instead of a number.
            if (rank <= 0)
            {
                text_Rank.text = "-";
            }
            else
            {
                text_Rank.text = rank.ToString();
            }
        }
        
        int prize = prizeMoney;
        // GetGrade returns an index pair: element 0 selects the grade icon and element 1 the grade
        // level sprite.
        int[] grade = NSUtils.GetGrade(prize);

        sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[grade[0]];
        sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[grade[1]];

        text_UserName.text = userName;
        // The n0 format adds group separators and drops decimals, so 1234567 prints as 1,234,567
        // under a culture that groups with commas.
        text_Prize.text = string.Format("{0:n0}", prize);

        if (isMe)
        {
            text_Rank.color = NSUtils.color_Scoreboard1;
            text_UserName.color = NSUtils.color_Scoreboard1;
            text_Prize.color = NSUtils.color_Scoreboard1;

            for (int i = 0; i < sprite_BGs.Length; ++i)
            {
                // In the player's own row, background slots 0 and 3 get itemSpriteNames[2] and
                // every other slot gets itemSpriteNames[1].
                if (i == 0 || i == 3)
                {
                    sprite_BGs[i].spriteName = itemSpriteNames[2];
                }
                else
                {
                    sprite_BGs[i].spriteName = itemSpriteNames[1];
                }
            }
        }
        else
        {
            text_Rank.color = Color.white;
            text_UserName.color = Color.white;
            text_Prize.color = Color.white;

            for (int i = 0; i < sprite_BGs.Length; ++i)
            {
                // In other rows, slot 0 gets itemSpriteNames[1] and the rest get
                // itemSpriteNames[0].
                if (i == 0)
                {
                    sprite_BGs[i].spriteName = itemSpriteNames[1];
                }
                else
                {
                    sprite_BGs[i].spriteName = itemSpriteNames[0];
                }
            }
        }

        // Only code 410 is mapped; any other country code leaves the flag sprite as it already
        // was.
        switch(countryCode)
        {
            case 410: //- Korea
                sprite_Country.spriteName = countrySpriteNames[0];
                break;
        }

        // Activating last means OnEnable's effect reset runs after the data is already in place.
        gameObject.SetActive(true);
    }

    public void ProductionStart(float duration)
    {
        StartCoroutine(_ProductionStart(duration));
    }

    private IEnumerator _ProductionStart(float duration)
    {
        TweenScale scaleProduction = null;
        // The loop walks a fixed five entries, so scaleObjs and objEffects need at least five
        // elements; null or destroyed entries are skipped by Unity's object truth test.
        for (int i = 0; i < 5; ++i)
        {
            if (scaleObjs[i] && objEffects[i])
            {
                scaleProduction = scaleObjs[i].GetComponent<TweenScale>();
                // A slot without a TweenScale ends the whole coroutine, so later slots and the
                // own-row effect are not shown.
                if (scaleProduction == null)
                    yield break;

                scaleProduction.duration = duration;
                // The tween is reset before PlayForward so a replay starts from its start scale,
                // not from where the last run stopped.
                scaleProduction.ResetToBeginning();
                scaleProduction.enabled = true;
                scaleProduction.PlayForward();

                // Each effect appears 0.1 s after its slot starts scaling, and the next slot waits
                // behind it, which gives a 0.1 s stagger.
                yield return new WaitForSeconds(0.1f);

                objEffects[i].SetActive(true);
            }
        }

        // This runs only after all five slots have been processed.
        if (isMe)
        {
            myRankingEF_Obj.SetActive(true);
        }
    }

    public void SetMyRankingEffect(bool isEnable)
    {
        if (myRankingEF_Obj != null)
        {
            myRankingEF_Obj.SetActive(isEnable);
        }
    }
}
