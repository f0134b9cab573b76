/*
 * Animates the experience bar on the results screen. SetData captures the stored experience, the
 * gain and the target, and draws the starting bar; ProductionStart then lets Update raise expNow
 * toward expCalc each frame. Crossing a level boundary pauses the fill and shows the level-up
 * object for three seconds through a coroutine, after which filling resumes. Reaching the target
 * stores the new total with SetEXP and raises a level-up notification when the level changed. The
 * looping gauge sound is started and stopped with each phase, and is also stopped on disable and
 * destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameUI_ResultLevelProduction : MonoBehaviour
{
    /// <summary>
    /// Nothing means idle or waiting on the level-up coroutine; CalcExp fills the bar; LevelUp
    /// lasts one frame, long enough to show the level-up object.
    /// </summary>
    public enum eCalcExpProduction
    {
        Nothing = -1,
        CalcExp = 1,
        LevelUp = 2,
    }

    public UILabel text_UserName;
    public UILabel text_CurrentLevel;
    public UILabel text_NextLevel;
    public UILabel text_Exp;
    public UILabel text_ExpPersent;
    public UILabel text_LevelUpMessage;
    public UISlider slider_Exp;

    public GameObject levelUpObject;
    public GameObject levelUpEffect;

    private eCalcExpProduction state = eCalcExpProduction.Nothing;
    private float deltaTime;
    /// <summary>
    /// Points per second; SetData sets this to the gain, so the fill lasts about one second.
    /// </summary>
    private float gaugeSpeed; // sec
    private int expCalc;
    /// <summary>
    /// Experience at the last level check; when its level differs from expNow's, a boundary has
    /// been crossed.
    /// </summary>
    private int expBefore;
    private int expNow;
    private int expNext;
    private GameObject levelUpEffectObject;
    private bool isProduction = false;

    private readonly string textLevelDesc = "Lv.{0}";

    private void Start()
    {

    }

    private void OnDisable()
    {
        SoundManager.StopEffectSoundLoop(eEffectSound.EXP_GAUGE_UP);
    }

    private void OnDestroy()
    {
        SoundManager.StopEffectSoundLoop(eEffectSound.EXP_GAUGE_UP);
    }

    IEnumerator InactiveLevelUpObject()
    {
        // After three seconds the level-up object hides and filling resumes from where it paused.
        yield return new WaitForSeconds(3f);
        deltaTime = 0;
        levelUpObject.SetActive(false);
        state = eCalcExpProduction.CalcExp;
        SoundManager.PlayEffectSoundLoop(eEffectSound.EXP_GAUGE_UP, 0f);
    }

    private void Update()
    {
        if (state == eCalcExpProduction.Nothing)
            return;
        switch (state)
        {
            case eCalcExpProduction.CalcExp:
                // expNow can pass expCalc by part of a step, but SetEXP stores expCalc, so the
                // saved total is exact.
                if (expNow >= expCalc)
                {
                    state = eCalcExpProduction.Nothing;
                    SoundManager.StopEffectSoundLoop(eEffectSound.EXP_GAUGE_UP);
                    CommonDataCenter.SetEXP(expCalc);
                    // is_LevelUP compares the start and target levels, so several crossings still
                    // produce a single notification.
                    if (is_LevelUP())
                    {
                        Manager_EventNotify.Instance.Check_Event(eEventNoti_Type.Levelup);
                        Manager_EventNotify.Instance.Show_Noti();
                    }
                }
                else
                {
                    // This is checked before the next step is added, so the frame that crosses a
                    // boundary shows the new level and pauses instead of moving the bar further.
                    if (Shared.UserInfo.GetLevelByExp(expBefore) != Shared.UserInfo.GetLevelByExp(expNow))
                    {
						// Moving expBefore forward stops the same boundary from triggering again
						// after the pause.
						expBefore = expNow;
						
                        SoundManager.StopEffectSoundLoop(eEffectSound.EXP_GAUGE_UP);
                        state = eCalcExpProduction.LevelUp;
                        SoundManager.PlayEffectSound(eEffectSound.LEVEL_UP);

                        int currentLevel = Shared.UserInfo.GetLevelByExp(expNow);
                        text_CurrentLevel.text = string.Format(textLevelDesc, currentLevel);
                        if (text_NextLevel != null)
                        {
                            text_NextLevel.text = string.Format(textLevelDesc, currentLevel + 1);
                        }
                    }
                    else
                    {
                        // gaugeSpeed equals the gain, so the fill takes about one second however
                        // much was earned; a step below one point per frame is raised to one.
                        expNow += Mathf.Max(1, (int)(Time.deltaTime * gaugeSpeed));
                        // With a gain of 300 at 60 frames per second, each step adds (int)(0.0167
                        // * 300) = 5 points; the text and fill below are measured within the
                        // current level's span.
                        int prevLevelExp = Shared.UserInfo.GetPrevLevelExpByExp(expNow);
                        int nextLevelExp = Shared.UserInfo.GetNextLevelExpByExp(expNow);
                        text_Exp.text = string.Format("{0} / {1}", expNow - prevLevelExp, nextLevelExp - prevLevelExp);

                        // Capped at 1 in case expNow has passed the next threshold during this
                        // frame.
                        float value = Mathf.Min(((float)(expNow - prevLevelExp) / (nextLevelExp - prevLevelExp)), 1f);
                        slider_Exp.value = value;
                        text_ExpPersent.text = string.Format("{0}%", (int)(value * 100f));
                    }
                }
                break;
            case eCalcExpProduction.LevelUp:
                deltaTime += Time.deltaTime;


                // The message shows the level at expCalc, which is the final target level.
                levelUpObject.SetActive(true);
                text_LevelUpMessage.text = string.Format(Localization.Get("INGAME_LEVEL_UP_MESSAGE"), Shared.UserInfo.GetLevelByExp(expCalc));
                // Setting Nothing idles Update until the coroutine restores CalcExp.
                state = eCalcExpProduction.Nothing;
                StartCoroutine("InactiveLevelUpObject");
                break;
        }
    }

    public void SetData(string userName, int myExp)
    {
        // This must run before expNow is read, since both use the stored experience from before
        // the gain.
        CheckNewShopItem(myExp);

        if (text_UserName != null)
        {
            text_UserName.text = userName;
        }

        // Both counters start at the stored experience; SetEXP is not called until the fill ends.
        expNow = expBefore = CommonDataCenter.GetEXP();
        int currentPrevLevelExp = Shared.UserInfo.GetPrevLevelExpByExp(expNow);
        expCalc = expNow + myExp;
        expNext = Shared.UserInfo.GetNextLevelExpByExp(expNow);
        // gaugeSpeed keeps the gain, which is_LevelUP later subtracts from expCalc to recover the
        // start value.
        gaugeSpeed = myExp;
        int level = CommonDataCenter.GetLevel();

        text_CurrentLevel.text = string.Format(textLevelDesc, level);
        text_Exp.text = string.Format("{0} / {1}", expBefore - currentPrevLevelExp, expNext - currentPrevLevelExp);

        if (text_NextLevel != null)
        {
            text_NextLevel.text = string.Format(textLevelDesc, level + 1);
        }

        // For example, stored experience of 350 with levels at 200 and 600 gives 150 / 400, a
        // value of 0.375, and 37%.
        float value = Mathf.Min(((float)(expNow - currentPrevLevelExp) / (expNext - currentPrevLevelExp)), 1f);
        slider_Exp.value = value;
        text_ExpPersent.text = string.Format("{0}%", (int)(value * 100f));
    }

    private void CheckNewShopItem(int myExp)
    {
        int currentLevel = CommonDataCenter.GetLevel();
        int afterLevel = Shared.UserInfo.GetLevelByExp(CommonDataCenter.GetEXP() + myExp);

        // Only the level after the gain is compared against each item's limit_level; the flag is
        // set on the first match.
        if (currentLevel != afterLevel)
        {
            List<int> shopItems = Shared.Global_BuyItemTable.GetBuyItemIndexesList();

            for(int i = 0; i < shopItems.Count; ++i)
            {
                int index = shopItems[i];
                Shared.BuyItemInfo buyInfo = Shared.Global_BuyItemTable.GetBuyItemInfo(index);
                if (buyInfo.limit_level == afterLevel)
                {
                    CommonDataCenter.isNewShop = true;

                    break;
                }
            }
        }
    }

    public void ProductionStart()
    {
        deltaTime = 0;
        // SetData must run first, otherwise expNow and expCalc hold stale values.
        state = eCalcExpProduction.CalcExp;
        SoundManager.PlayEffectSoundLoop(eEffectSound.EXP_GAUGE_UP, 0f);
    }

    public void CalcExp()
    {
        // Stores the target at once, without animating.
        CommonDataCenter.SetEXP(expCalc);
    }

    // 경험치 연출이 끝났는지 (레벨업 표시 중이 아니고 게이지가 다 찼다)
    public bool isEndAnimation()
    {
        return state == eCalcExpProduction.Nothing && expNow >= expCalc && (levelUpObject == null || !levelUpObject.activeSelf);
    }

    // 이번에 얻은 경험치(gaugeSpeed)로 레벨이 오르는지
    public bool is_LevelUP()
    {
        // (int)gaugeSpeed is the gain from SetData, so this compares the level before the gain
        // with the level after it.
        return Shared.UserInfo.GetLevelByExp(expCalc) != Shared.UserInfo.GetLevelByExp(expCalc - (int)gaugeSpeed);
    }
}
