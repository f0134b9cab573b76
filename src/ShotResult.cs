/*
 * Shows where a shot landed as a sprite with an optional localized message, and plays nice or
 * perfect shot effects with their sounds. Enabling the object hides every part, and both Show
 * methods activate it first. So showing from an inactive state starts from a cleared panel.
 * isFirstGreen limits the green message to the first green landing until OnIntro resets it.
 */
using UnityEngine;

public class ShotResult : MonoBehaviour
{
    public UISprite sprite_ShotResult;
    public UISprite sprite_InfoMessage;
    public UILabel label_InfoMessage;
    public GameObject niceShotEF;
    public GameObject perfectShotEF;
    /// <summary>
    /// Cleared after the first GREEN result; only OnIntro sets it back.
    /// </summary>
    private bool isFirstGreen = true;

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        sprite_ShotResult.gameObject.SetActive(false);
        sprite_InfoMessage.gameObject.SetActive(false);
        niceShotEF.SetActive(false);
        perfectShotEF.SetActive(false);
    }

    public void OnIntro()
    {
        isFirstGreen = true;
    }
    /// <summary>
    /// Results not listed below leave the sprite name empty but still show the sprite and the
    /// message.
    /// </summary>
    public void ShowResult(Shared.eShotResultType result)
    {
        gameObject.SetActive(true);

        string spriteName = string.Empty;
        bool isInfoMessage = true;

        switch (result)
        {
            case Shared.eShotResultType.FAIRWAY:
                spriteName = "fairway";
                break;
            case Shared.eShotResultType.ROUGH:
                spriteName = "rough";
                break;
            case Shared.eShotResultType.BUNKER:
                spriteName = "bunker";
                break;
            case Shared.eShotResultType.WATER_HAZARD:
                spriteName = "water_hazard";
                break;
            case Shared.eShotResultType.OB:
                spriteName = "ob";
                break;
            case Shared.eShotResultType.GREEN:
                // The green message appears only on the first green since OnIntro, and never in a
                // putting mission while GameModeGlobal is 0.
                if (false == isFirstGreen ||
                    (CommonDataCenter.GameModeGlobal == 0 && true == StageModeProcessor.IsPuttingMission()))
                    isInfoMessage = false;
                spriteName = "green";
                isFirstGreen = false;
                break;
            case Shared.eShotResultType.HOLE_IN:
                spriteName = "hole_in";
                isInfoMessage = false;
                break;
            case Shared.eShotResultType.SUCCESS:
                spriteName = "success";
                isInfoMessage = false;
                break;
            case Shared.eShotResultType.FAILED:
                spriteName = "failure";
                isInfoMessage = false;
                break;
        }
        sprite_ShotResult.spriteName = spriteName;
        sprite_ShotResult.MakePixelPerfect();
        // The scale is multiplied, so it grows by 1.5 on top of whatever scale MakePixelPerfect
        // leaves.
        sprite_ShotResult.transform.localScale *= 1.5f;
        sprite_ShotResult.gameObject.SetActive(true);

        if (isInfoMessage)
        {
            sprite_InfoMessage.gameObject.SetActive(true);
            // The key is built from the enum's integer value, so a value of 3 reads
            // "SHOTRESULT_03".
            label_InfoMessage.text = Localization.Get(string.Format("SHOTRESULT_0{0}", (int)result));
        }
    }

    public void ShowShotEffect(Shared.eShotType type)
    {
        gameObject.SetActive(true);

        switch (type)
        {
            // A normal shot only activates the panel, with no effect or sound.
            case Shared.eShotType.NORMALSHOT:
                break;
            case Shared.eShotType.NICESHOT:
                {
                    SoundManager.PlayEffectSound(eEffectSound.NICE_SHOT, 0.0f);
                    niceShotEF.SetActive(true);
                }
                break;
            case Shared.eShotType.PERFECTSHOT:
                {
                    perfectShotEF.SetActive(true);
                    SoundManager.PlayEffectSound(eEffectSound.PERFECT_SHOT, 0.0f);
                }
                break;
        }
    }
}
