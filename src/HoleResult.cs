/*
 * Shows the end-of-hole grade as either an effect object or a sprite, followed by a matching
 * sound. Init hides the sprite and every effect object but not this object itself; ShowResult then
 * activates this object. HOLE_IN_ONE through PAR turn on the effect object at the enum's integer
 * index, and the other results set and show a named sprite. PlayHoleResultSound picks one sound
 * per group of results.
 */
using UnityEngine;

/// <summary>
/// 	게임 종료시점에 등급을 표시하기 위한 클래스.
/// </summary>
public class HoleResult : MonoBehaviour 
{
    #region Variables

    /// <summary>
    /// Indexed by the eHoleResultType integer value; null slots are allowed and skipped.
    /// </summary>
    public GameObject[] resultEffect_Objs;
    public UISprite     sprite_HoleResult;       

    #endregion
   
    #region Methods

    public void Init()
    {
        sprite_HoleResult.gameObject.SetActive(false);

        for (int i = 0; i < resultEffect_Objs.Length; ++i)
        {
            if (resultEffect_Objs[i] != null)
                resultEffect_Objs[i].SetActive(false);
        }
    }

    /// <summary>
    /// 홀 결과 보여주기.
    /// </summary>
    /// <param name="holeResult"></param>
    public void ShowResult(Shared.eHoleResultType holeResult)
    {
        gameObject.SetActive(true);

        // Results not listed in the switch leave the name empty, and the default branch below
        // still assigns it and shows the sprite.
        string spriteName = string.Empty;

        switch (holeResult)
        {
            case Shared.eHoleResultType.HOLE_IN_ONE:
            case Shared.eHoleResultType.ALBATROSS:
            case Shared.eHoleResultType.EAGLE:
            case Shared.eHoleResultType.BIRDIE:
            case Shared.eHoleResultType.PAR:
                {
                    // A result whose index is past the array end or whose slot is null shows no
                    // effect, but its sound still plays.
                    if(resultEffect_Objs.Length > (int)holeResult)
                    {
                        if(resultEffect_Objs[(int)holeResult] != null)
                        {
                            resultEffect_Objs[(int)holeResult].gameObject.SetActive(true);
                        }
                    }
                }	
                break;

            case Shared.eHoleResultType.BOGEY:
                spriteName = "bogey";
                break;

            case Shared.eHoleResultType.DOUBLE_BOGEY:
                spriteName = "d_bogey";
                break;

            case Shared.eHoleResultType.TRIPLE_BOGEY:
                spriteName = "t_bogey";
                break;

            case Shared.eHoleResultType.P4:
                spriteName = "m_4";
                break;

            case Shared.eHoleResultType.P5:
                spriteName = "m_5";
                break;

            case Shared.eHoleResultType.GIVE_UP:
                spriteName = "give_up";
                break;

            case Shared.eHoleResultType.COMPLETE:
                spriteName = "success";
                break;

            case Shared.eHoleResultType.FAIL:
                spriteName = "failure";
                break;
               
        }

        // The good results use only the effect objects; all other results use the sprite.
        switch (holeResult)
        {
            case Shared.eHoleResultType.HOLE_IN_ONE:
            case Shared.eHoleResultType.ALBATROSS:
            case Shared.eHoleResultType.EAGLE:
            case Shared.eHoleResultType.BIRDIE:
            case Shared.eHoleResultType.PAR:
                break;

            default:
                sprite_HoleResult.spriteName = spriteName;
                // MakePixelPerfect resizes the sprite to the native size of the newly set sprite,
                // so each grade sprite keeps its own dimensions.
                sprite_HoleResult.MakePixelPerfect();
                sprite_HoleResult.gameObject.SetActive(true);
                break;
        }        
        

        // The sound is played after the visuals for every result.
        PlayHoleResultSound(holeResult);
    }

    void PlayHoleResultSound(Shared.eHoleResultType holeResult)
    {
        // BOGEY through P5 share one sound, GIVE_UP, COMPLETE and FAIL each have their own, and
        // unlisted results play nothing.
        switch (holeResult)
        {
            case Shared.eHoleResultType.HOLE_IN_ONE:
            case Shared.eHoleResultType.ALBATROSS:
            case Shared.eHoleResultType.EAGLE:
            case Shared.eHoleResultType.BIRDIE:
            case Shared.eHoleResultType.PAR:
                {
                    // 오버 사운드
                    SoundManager.PlayEffectSound(eEffectSound.MFX_UPPER_BUDDY, 0f);
                }
                break;

            case Shared.eHoleResultType.BOGEY:
            case Shared.eHoleResultType.DOUBLE_BOGEY:
            case Shared.eHoleResultType.TRIPLE_BOGEY:
            case Shared.eHoleResultType.P4:
            case Shared.eHoleResultType.P5:
                {
                    // 언더 사운드
                    SoundManager.PlayEffectSound(eEffectSound.MFX_UNDER_BOGGY, 0f);
                }
                break;

            case Shared.eHoleResultType.GIVE_UP:
                {
                    SoundManager.PlayEffectSound(eEffectSound.MFX_GIVE_UP, 0f);
                }
                break;

            case Shared.eHoleResultType.COMPLETE:
                {
                    SoundManager.PlayEffectSound(eEffectSound.MISSION_SUCCESS, 0f);
                }
                break;

            case Shared.eHoleResultType.FAIL:
                {
                    SoundManager.PlayEffectSound(eEffectSound.MISSION_FAILED, 0f);
                }
                break;
        }
    }

    #endregion
}
