/*
 * Draws one battle result row: round number, rank icon, game kind and a shots/points score. It
 * also keeps the game ID and hole count so its button can ask PVP_MainGlobal to show that game's
 * detail.
 */
using System;
using Shared;
using UnityEngine;

public class PVP_ResultListItem : MonoBehaviour
{
    public UILabel text_order;
    public UISprite sprite_Grade;
    public UILabel text_GameKind;
    public UILabel text_GameScore;
    public PVP_MainGlobal pvpMain;
    public long gameId;

    readonly string[] strSpriteNameRanks = new string[]{"icon_rank_01", "icon_rank_02", "icon_rank_03", "icon_rank_04" };
    readonly string strSpriteDisable = "bt_04";

    private int holeCount;

    void OnDestroy()
    {
        pvpMain = null;
    }

    public void SetData(int order, long gameId, byte gameType, byte holeCnt, byte gameRank, int point, byte shotCnt, bool takeEnable, DateTime finishDT, bool isGiveUp = false )
    {
        text_order.text = string.Format("{0} ROUND", order);
        // Ranks 1 to 4 pick icon rank minus 1, so rank 3 gives icon_rank_03. Any other rank falls
        // back to the first icon.
        if (gameRank >= 1 && gameRank <= 4)
        {
            sprite_Grade.spriteName = strSpriteNameRanks[gameRank -1];
        }
        else
        {
            sprite_Grade.spriteName = strSpriteNameRanks[0];
        }

        // Match games show the hole count through a localized pattern. Every other type shows the
        // friendly label in yellow NGUI color markup.
        if (gameType == (int)BattleGameType.MATCH)
        {
            text_GameKind.text = string.Format(Localization.Get("SCOREBOARD_TITLE_HOLE"), holeCnt);
        }
        else
        {
            text_GameKind.text = string.Format("[FFFF00]{0}", Localization.Get("PVP_MAIN_FRIENDLY"));
        }

        if (isGiveUp)
        {
            // A give-up row shows dashes for both shots and points.
            text_GameScore.text = "[FFFF00]- [FFFFFF]/ -";
        }
        else
        {
            // 36 shots and 120 points render as 36S / 120P, with shots in yellow and the rest in
            // white.
            text_GameScore.text = string.Format("[FFFF00]{0}S [FFFFFF]/ {1}P", shotCnt, point);
        }
        this.gameId = gameId;
        this.holeCount = holeCnt;
    }

    // A nonzero battleResult is passed as the give-up flag, as PVP_Popup_ViewResult does.
    public void SetData(Global_BattleRecord r)
    {
        SetData(r.order, r.seqGameID, r.gameType, r.holeCnt, r.gameRank, r.totalScore, r.totalShotCnt, r.takeEnable, r.finishDT, r.battleResult != 0);
    }

    public void OnButton_ShowResult()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Without pvpMain the click only plays the sound.
        if (pvpMain != null)
        {
            pvpMain.ShowPVPResult(gameId, holeCount);
        }
    }
}
