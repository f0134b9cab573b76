/*
 * Handles the caddie choice during character creation, toggling between a woman caddie and a man
 * caddie. Each switch loads that caddie's sound bundle, plays its select voice, puts its sprite on
 * the front button and the other caddie's sprite on the back, and restarts a typewriter effect on
 * the localized description. GetCaddieCode reports the current choice; Start sets it to the woman
 * when Obj_Change is active.
 */
using Shared;
using UnityEngine;

public class CreateCharacter_Caddie : MonoBehaviour
{
    private const string strCaddieGirlSpritename = "caddie_g01";
    private const string strCaddieManSpritename = "caddie_m01";

    //캐디 선택창
    public UIButton Sprite_CaddieFore;
    public UISprite Sprite_CaddieBack;
    public GameObject Obj_Change;
    public UILabel Text_Desc;

    private byte caddieCode;

    // Use this for initialization
    private void Start()
    {
        InitSelectCaddie();
    }

    /** 캐디 선택 페이지 초기화 기능 */
    public void InitSelectCaddie()
    {
        SetCaddieGirl();
    }

    public void OnToggle_Caddie()
    {
        //선택 캐디에 대한 정보 변경
        caddieCode = caddieCode != eCaddieCode.WOMEN ? eCaddieCode.WOMEN : eCaddieCode.MAN;
        if (caddieCode == eCaddieCode.MAN)
            SetCaddieMan();
        else
            SetCaddieGirl();
    }

    /** 캐럭터 선택 페이지 - 남자 버젼 */
    private void SetCaddieMan()
    {
        // While Obj_Change is inactive, nothing is shown or played, and caddieCode keeps whatever
        // value the toggle already gave it.
        if (!Obj_Change.activeSelf) return;

        SoundBundle.SetCharacterSoundBundle((eCaddieCode.MAN));
        SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.SELECT_CADDIE, 0.0f);

        //이미지 변경하기
        Sprite_CaddieFore.normalSprite = strCaddieManSpritename;
        Sprite_CaddieBack.spriteName = strCaddieGirlSpritename;
        Text_Desc.text = Localization.Get("CREATE_CADDY_MAN_DESC");
        // SetFullText takes the new text first, so ResetToBeginning types it out again from its
        // first character.
        Text_Desc.gameObject.GetComponent<DSTypewriterEffect>().SetFullText(Text_Desc.text);
        Text_Desc.gameObject.GetComponent<DSTypewriterEffect>().ResetToBeginning();

        caddieCode = eCaddieCode.MAN;
    }

    /** 캐럭터 선택 페이지 - 여자 버젼 */
    private void SetCaddieGirl()
    {
        if (!Obj_Change.activeSelf) return;

        SoundBundle.SetCharacterSoundBundle((eCaddieCode.WOMEN));
        SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.SELECT_CADDIE, 0.0f);
        //이미지 변경하기
        Sprite_CaddieFore.normalSprite = strCaddieGirlSpritename;
        Sprite_CaddieBack.spriteName = strCaddieManSpritename;
        Text_Desc.text = Localization.Get("CREATE_CADDY_WOMAN_DESC");
        Text_Desc.gameObject.GetComponent<DSTypewriterEffect>().SetFullText(Text_Desc.text);
        Text_Desc.gameObject.GetComponent<DSTypewriterEffect>().ResetToBeginning();

        caddieCode = eCaddieCode.WOMEN;
    }

    /// <summary>
    /// Returns the last chosen code as set by the toggle or the setters; no sprite state is read.
    /// </summary>
    public byte GetCaddieCode()
    {
        return caddieCode;
    }
}
