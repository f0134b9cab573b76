/*
 * Holds one player's in-game objects (ball, character, trail) and positions that player's
 * character. PlayPVPIntro cycles through five intro animations using a counter shared by all
 * instances, and returns the camera data for the chosen intro. SetReadyToShotAngle and SetReady
 * place and turn the character beside the shot start, using per-body correction values from
 * GameManager.CorrectionValueDict.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InGameUserMeta
{
    /// <summary>
    /// Static and shared by every instance; 0 means no intro has been chosen yet.
    /// </summary>
    public static int rand = 0;

    public bool isMe;

    public int slotNum = -1;
    public int currentOrder;

    public Ball ball;

    public MainChar mainChar;
    public Character character;
    public CharacterSequencer characterSequencer;

    public BallTrailer ballTrailer;

    public int club_enhance_count;
    public Shared.eClubModelType club_model_type;

    public void SetMetaActive(bool isTrue)
    {
        // Hiding also calls PvpArrangementCheck(false, -1). In PVP or vs mode the trail component
        // is fetched once from the shared PVP trail object and then kept.
        this.character.gameObject.SetActive(isTrue);

        if (isTrue == false)
        {
            this.character.PvpArrangementCheck(false, -1);
        }

        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || GameManager.instance.isVsMode == true)
        {
            if(this.ballTrailer == null)
            {
                this.ballTrailer = GameManager.ball_trail_obj_pvp.GetComponent<BallTrailer>();
            }
        }
    }

    #region PlayIntro

    public List<Vector3> PlayPVPIntro()
    {
        this.mainChar.DeactiveTool();
        this.character.gameObject.SetActive(true);

        if (rand == 0)
        {
            // Random.Range with ints excludes the max, so the first pick is 1 to 4. After that the
            // counter steps and wraps from 6 to 1, e.g. 4, 5, 1, 2.
            rand = UnityEngine.Random.Range(1, 5);
        }
        else
        {
            rand++;
            if (rand == 6)
            {
                rand = 1;
            }
        }

        // Each case adds two positions scaled by 0.01 and a third vector with only x set. Intros
        // 1, 3 and 5 show the tool again after it was hidden above.
        List<Vector3> cameraPosList = new List<Vector3>();
        switch (rand)
        {
            case 1:
                {
                    character.PlayAnimation(Shared.eAnimation.PVP_INTRO_1, false);

                    cameraPosList.Add(new Vector3(-199.258f, 136.547f, 4.705f) * 0.01f);
                    cameraPosList.Add(new Vector3(-78.509f, 137.608f, -10.121f) * 0.01f);
                    cameraPosList.Add(new Vector3(34f, 0f, 0f)); ;

                    mainChar.ActiveTool(true);
                }
                break;

            case 2:
                {
                    character.PlayAnimation(Shared.eAnimation.PVP_INTRO_2, false);

                    cameraPosList.Add(new Vector3(-199.258f, 136.547f, 4.705f) * 0.01f);
                    cameraPosList.Add(new Vector3(-78.509f, 137.608f, -10.121f) * 0.01f);
                    cameraPosList.Add(new Vector3(34f, 0f, 0f));
                }
                break;

            case 3:
                {
                    character.PlayAnimation(Shared.eAnimation.PVP_INTRO_3, false);

                    cameraPosList.Add(new Vector3(-188.729f, 242.125f, -46.857f) * 0.01f);
                    cameraPosList.Add(new Vector3(-112.408f, 201.156f, -9.119f) * 0.01f);
                    cameraPosList.Add(new Vector3(30f, 0f, 0f));

                    mainChar.ActiveTool(true);
                }
                break;

            case 4:
                {
                    character.PlayAnimation(Shared.eAnimation.PVP_INTRO_4, false);

                    cameraPosList.Add(new Vector3(-1182.88f, 198.664f, -432.636f) * 0.01f);
                    cameraPosList.Add(new Vector3(645.36f, 102.003f, 229.771f) * 0.01f);
                    cameraPosList.Add(new Vector3(5f, 0f, 0f));
                }
                break;

            case 5:
                {
                    character.PlayAnimation(Shared.eAnimation.PVP_INTRO_5, false);

                    cameraPosList.Add(new Vector3(-257.102f, 90.612f, -491.965f) * 0.01f);
                    cameraPosList.Add(new Vector3(8084.131f, 29.109f, 13251.2f) * 0.01f);
                    cameraPosList.Add(new Vector3(23f, 0f, 0f));

                    mainChar.ActiveTool(true);
                }
                break;
        }

        return cameraPosList;
    }

    #endregion

    public void SetReadyToShotAngle(int selected_club_index, Vector3 shot_start_pos, Vector3 target_pos, int bodyidx)
    {

        // The default offset stays when the club lookup returns null; a putter gets the putt
        // offset and the putting distance correction.
        Vector3 offset = GameManager.CHAR_OFFSET_DEFAULT;

        Shared.Club club = Shared.ClubListTable.GetClubByTableIndex(selected_club_index);
        if (club != null)
        {
            if (club.model_type != Shared.eClubModelType.PUTTER)
                offset = GameManager.CHAR_OFFSET_DEFAULT;
            else
                offset = GameManager.CHAR_OFFSET_PUTT;
        }

        Vector3 dir = target_pos - shot_start_pos;
        // Example: a target along +x gives atan2(0, 1) = 0, so angle1 = π/2, and the yaw set below
        // is -(90 + 90) = -180 degrees; 57.29578 converts radians to degrees.
        float angle1 = Mathf.Atan2(dir.z, dir.x) + Mathf.PI / 2;

        Vector3 fvCharOffset = NSUtils.RotateVectorYAxis(offset, angle1);
        if (club != null && club.model_type == Shared.eClubModelType.PUTTER)
        {
            fvCharOffset *= GameManager.CorrectionValueDict[bodyidx].fDistance_Putting;
        }
        else
        {
            fvCharOffset *= GameManager.CorrectionValueDict[bodyidx].fDistance;
        }
        // bodyidx must be a key in CorrectionValueDict.
        fvCharOffset.y += GameManager.CorrectionValueDict[bodyidx].fHeight;

        // The character stands at the ground height under the shot start, plus the offset.
        Vector3 newCharPos = Ground.IntersectPoint(shot_start_pos.x, shot_start_pos.z) + fvCharOffset;
        
        mainChar.transform.localPosition = newCharPos;
        mainChar.transform.localEulerAngles = -Vector3.up * ((angle1 * 57.29578f) + 90);
        mainChar.SetOffsetPosition(newCharPos);
    }

    public void SetReady(Vector3 shot_start_pos, int bodyidx)
    {
        // Uses GameManager.current_angle as the heading, with the default offset and distance
        // correction whatever the club. It sets the world position from shot_start_pos directly,
        // without the ground-height lookup that SetReadyToShotAngle uses.
        Vector3 charDest = NSUtils.RotateVectorYAxis(GameManager.CHAR_OFFSET_DEFAULT, GameManager.current_angle);

        charDest *= GameManager.CorrectionValueDict[bodyidx].fDistance;
        charDest.y += GameManager.CorrectionValueDict[bodyidx].fHeight;

        mainChar.transform.position = shot_start_pos + charDest;
        mainChar.transform.localEulerAngles = -Vector3.up * ((GameManager.current_angle * 57.29578f) + 90);
        mainChar.SetOffsetPosition(mainChar.transform.position);
    }
}
