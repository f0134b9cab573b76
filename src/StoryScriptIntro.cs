/*
 * Displays one intro-story page: it plays the page's animation, shows its preloaded image, sets
 * the localized text and may vibrate. InitCDNImage creates each image once per name, and pages
 * later switch images on or off by name. The story panel handles advancing. For pages whose
 * animation type is END, the outro plays first, and Update waits for it to stop before advancing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryScriptIntro : MonoBehaviour
{
    #region GameObject

    public GameObject Sprite_StoryBook;
    public UILabel Text_IntroStory;
    #endregion

    #region Component

    public Animation m_animation;
    #endregion

    #region private Variables

    private class IntroStory
    {
        public GameObject ImgParent;
        public CDNImageDrawer.eIntroStoryImageDrawerType ImgType;
        public string ImgName;

        public IntroStory(GameObject ImgParent, CDNImageDrawer.eIntroStoryImageDrawerType ImgType, string ImgName)
        {
            this.ImgParent = ImgParent;
            this.ImgType = ImgType;
            this.ImgName = ImgName;
        }
    }
    
    private StoryScript m_script;
    /// <summary>
    /// Set by OnBtn_Next while an END outro plays. Update polls the animation each frame and clears
    /// this flag before advancing, so each press advances one page.
    /// </summary>
    private bool isOnNext = false;
    private List<IntroStory> list_story = new List<IntroStory>();
    /// <summary>
    /// Image objects keyed by image name and parented under the story book sprite; only the entry
    /// matching the current page is active.
    /// </summary>
    private Dictionary<string, GameObject> dic_Image = new Dictionary<string, GameObject>();
    #endregion

    #region Unity Functions
    void Update()
    {
        if (isOnNext)
        {
            // If the END clip is missing or named NONE, nothing plays, so the page advances on the
            // next frame.
            if (m_animation.isPlaying == false)
            {
                isOnNext = false;

                OnNext();
            }
        }
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// Call this for each script before it is shown. Empty names and names already loaded are
    /// skipped, and only INTRO_STORY scripts get an image object, which starts hidden.
    /// </summary>
    public void InitCDNImage(StoryScript script)
    {
        if (string.IsNullOrEmpty(script.ImgName))
        {
            return;
        }

        if (dic_Image.ContainsKey(script.ImgName))
        {
            return;
        }
        if (script.drawType == eStoryScriptDrawType.INTRO_STORY)
        {
            GameObject ImgObj = CDNImageDrawer.instance.MakeIntroStoryImageObject(script.ImgName, CDNImageDrawer.eIntroStoryImageDrawerType.BOOK, Sprite_StoryBook);

            dic_Image.Add(script.ImgName, ImgObj);

            ImgObj.SetActive(false);

        }
    }
    public void SetStoryScript(StoryScript script)
    {
        m_script = script;
        this.gameObject.SetActive(true);
        
        #region animation
        // START and IDLE play as soon as the page appears, END waits for the next-button press,
        // and NONE plays nothing.
        switch (script.animationType)
        {
            case eStoryScriptAnimationType.START:
            case eStoryScriptAnimationType.IDLE:
                PlayAnimation(script.animationName, script.animationType);
                break;

            case eStoryScriptAnimationType.END:
                break;

            case eStoryScriptAnimationType.NONE:
                break;
        }
        #endregion

        #region image

        // A name with no preloaded object hides every image.
        ActiveCDNImage(script.ImgName, script.isFlip);

        #endregion

        #region Text
        Text_IntroStory.text = Localization.Get(script.description);
        #endregion

        // Vibrates only when both the global vibrate setting and the page's own flag are on.
        if( CommonDataCenter.is_Vibrate && script.isVibration)
        {
            Handheld.Vibrate();
        }
    }

    private void ActiveCDNImage(string imgName, bool isFlip)
    {
        foreach (KeyValuePair<string, GameObject> imgItr in dic_Image)
        {
            if (imgItr.Key.CompareTo(imgName) == 0)
            {
                imgItr.Value.SetActive(true);

                UITexture text = imgItr.Value.GetComponentInChildren<UITexture>();
                
                if (text != null)
                {
                    if (isFlip)
                    {
                        text.flip = UIBasicSprite.Flip.Horizontally;
                    }
                    else
                    {
                        text.flip = UIBasicSprite.Flip.Nothing;
                    }
                }
            }
            else
            {
                imgItr.Value.SetActive(false);
            }
        }
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// A clip named NONE, or one absent from the Animation component, is skipped. Otherwise START
    /// and END play once and IDLE loops. Exceptions are swallowed so that a failing clip does not
    /// stop the page from showing.
    /// </summary>
    private void PlayAnimation(string animationName, eStoryScriptAnimationType animationType)
    {
        if (animationName.Equals("NONE"))
        {
            return;
        }

        try
        {
            AnimationClip anim = m_animation.GetClip(animationName);

            if (anim != null)
            {
                switch (animationType)
                {
                    case eStoryScriptAnimationType.START:
                    case eStoryScriptAnimationType.END:
                        m_animation.wrapMode = WrapMode.Once;
                        break;
                    case eStoryScriptAnimationType.IDLE:
                        m_animation.wrapMode = WrapMode.Loop;
                        break;
                }
                m_animation.Play(animationName);
            }
        }
        catch (System.Exception ex)
        {
        }
    }

    #endregion

    #region EventFunctions
    public void OnBtn_Next()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // An END page plays its outro first; Update moves on once it has finished.
        if (m_script != null && m_script.animationType == eStoryScriptAnimationType.END)
        {
            PlayAnimation(m_script.animationName, m_script.animationType);

            isOnNext = true;
        }
        else
        {
            OnNext();
        }
    }

    private void OnNext()
    {
        // Looks up the story panel by its registered name and lets it advance; nothing happens if
        // no such panel exists.
        UIPanel panel = PanelManager.GetPanel("Panel_StoryScript");
        if (panel != null)
        {
            Panel_StoryScript panel_story = panel.GetComponent<Panel_StoryScript>();

            panel_story.OnNext();
        }
    }
    #endregion
    
    #region GlobalCall Function
    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    #endregion

}
