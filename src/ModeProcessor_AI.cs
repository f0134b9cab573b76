/*
 * Chooses a game-mode processor for the in-game manager and defines the base processor whose
 * virtual hooks the mode classes override. CreateProcessor maps PVP, STAGE and AI to their
 * processor classes and returns null for any other mode.
 */
using UnityEngine;
using Shared;

public class ModeFactory_AI
{
    private ModeProcessor_AI proModeGame;
    public static ModeProcessor_AI CreateProcessor(eGameModeGlobal gameMode)
    {
        switch (gameMode)
        {
            case eGameModeGlobal.PVP:
                return new PvpModeProcessor_AI();
            case eGameModeGlobal.STAGE:
                return new StageModeProcessor_AI();
            case eGameModeGlobal.AI:
                return new AIModeProcessor();
            default:
                return null;
        }
    }
}

public class ModeProcessor_AI
{
    public string modeName = "Default";

    protected GameManager_AI m_GameManager;
    public void SetGameManager(GameManager_AI gameManager)
    {
        m_GameManager = gameManager;
    }

    /// <summary>
    /// The override of ProcessHoleMetaInfo runs first, and shot_result is set from the last shot
    /// info only after it returns.
    /// </summary>
    public virtual void InitHoleMetaInfo()
    {
        ProcessHoleMetaInfo();
        GameManager_AI.shot_result = (eShotResultType)CommonDataCenter.m_LastShotInfo.last_shot_result;
    }
    public virtual void ProcessHoleMetaInfo()
    {

    }

    /// <summary>
    /// The base returns 0 for modes that do not override it.
    /// </summary>
    public virtual byte GameSetting()
    {
        return 0;
    }

    public virtual void ShotResult(GARVEDEX.SC_ShotResult packet)
    {

    }

    public virtual void SendPK_CS_SHOT_RESULT_SUB(GARVEDEX.CS_ShotResult spacket)
    {

    }

    public virtual void ProcessPacket(NetLib.Packet packet)
    {

    }

    public virtual void ExitGame(string nextScene, int packet_result_retire_hole)
    {

    }
}
