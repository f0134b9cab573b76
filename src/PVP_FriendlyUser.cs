/*
 * Shows one occupied room slot. PVP_Friendly calls Init when a member's data arrives, then calls
 * SetReady and SetMaster as ready and master changes come in. Init derives the grade icons from
 * prize money and writes the level, nickname, prize, stat values and room status. SetReady and
 * SetMaster later replace only the status sprite, the label and the matching effect. OnDisable
 * hides both effects, so a reused card starts without them.
 */
using UnityEngine;
using Shared;

public class PVP_FriendlyUser : MonoBehaviour
{
    #region Member Variables

    //(1) isme
    public UISprite sprite_IsMe;

    //(2) grade
    public UISprite sprite_Grade;
    public UISprite Sprite_GradeLevel;

    //(3) connected
    public UISprite sprite_Info;
    public UILabel text_Info;

    //(4) level
    public UILabel text_Level;

    //(5) nickname
    public UILabel text_NickName;

    //(6) prize
    public UILabel text_Prize;

    //(7) close button
    public GameObject closeObj;

    //(8) status value
    public UILabel[] text_Values;

    //11-25
    private readonly string[] roomStatusImageNames
        = new string[] { "bt_15", "bt_02", "bt_03", "bt_02" };

    /// <summary>
    /// Master box_EF.
    /// </summary>
    public GameObject masterBox_EF;

    /// <summary>
    /// Guest box_EF.
    /// </summary>
    public GameObject guestIn_Ef;
    #endregion

    void Awake()
    {
    }

    void OnDisable()
    {
        masterBox_EF.SetActive(false);
        guestIn_Ef.SetActive(false);
    }
    void Update()
    {

    }

    #region PrivateMethods

    #endregion

    #region PublicMethods

    public void Init(bool isMe, string name, int level, ePVPRank rank, int prize, int[] stats, RoomStatusTextType type)
    {
        if (isMe)
        {
            sprite_IsMe.gameObject.SetActive(true);
        }
        else
        {
            sprite_IsMe.gameObject.SetActive(false);
        }

        text_NickName.text = name;
        text_Level.text = string.Format("Level.{0}", level);

        // The grade icons come from the prize money through BattleGradeRange. If no grade is
        // found, both sprites keep their previous names.
        GradeRangeItem currentGrade
            = BattleGradeRange.GetGradeByPrizeMoney(prize);
        if (currentGrade != null)
        {
            // The code's tens digit selects the icon: a gradeCode of 23 gives 2.3, which truncates
            // to 2, which gives index 1. gradeLevel is used directly as the level index.
            int iconIndex
                = (int)(currentGrade.gradeCode * 0.1f) - 1;
            int levelIndex
                = currentGrade.gradeLevel;

            sprite_Grade.spriteName
                = CommonDataCenter.gradeIconNames[iconIndex];
            Sprite_GradeLevel.spriteName
                = CommonDataCenter.gradeLevelNames[levelIndex];
        }

        // The n0 format adds group separators and no decimals, for example 1234567 as "1,234,567"
        // in a culture that uses commas.
        text_Prize.text = string.Format("{0:n0}", prize);

        // stats must have at least as many entries as there are value labels.
        for (int i = 0; i < text_Values.Length; i++)
        {
            text_Values[i].text = string.Format("{0}", stats[i]);
        }

        // UserInfoItem -> roomstatus
        sprite_Info.spriteName = roomStatusImageNames[(int)type];
        if (type == RoomStatusTextType.MASTER)
        {
            masterBox_EF.SetActive(true);
            text_Info.text = string.Format("[FFFF00]{0}", type);
        }
        else
        {
            masterBox_EF.SetActive(false);
            text_Info.text = string.Format("[FFFFFF]{0}", type);
        }
    }

    public void SetReady(bool isReady)
    {
        if (isReady)
        {
            //eff invisible
            if (guestIn_Ef.activeSelf)
            {
                guestIn_Ef.SetActive(false);
            }
            guestIn_Ef.SetActive(true);
            sprite_Info.spriteName = roomStatusImageNames[2];
            text_Info.text = string.Format("[FFFFFF]{0}", RoomStatusTextType.READY);
        }
        else
        {
            guestIn_Ef.SetActive(false);
            sprite_Info.spriteName = roomStatusImageNames[1];
            text_Info.text = string.Format("[FFFFFF]{0}", RoomStatusTextType.WAITING);
        }
    }

    public void SetMaster()
    {
        sprite_Info.spriteName = roomStatusImageNames[0];
        text_Info.text = string.Format("[FFFF00]{0}", RoomStatusTextType.MASTER);
        masterBox_EF.SetActive(true);
    }

    #endregion
}
