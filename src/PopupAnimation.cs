/*
 * Base behaviour for popups that scale in from small to full size. show() sets the scale to 0.1,
 * hides the blur background, fires the optional start callback and activates the object. Update
 * then grows the scale each frame until it reaches 1, turns the blur back on and fires the end
 * callback. Both callbacks are method names delivered through SendMessage to a target chosen with
 * the two setters.
 */
using UnityEngine;

public class PopupAnimation : MonoBehaviour
{
    public UISprite sprite_Background_Blur;

    protected GameObject startAnimCallbackTarget;
    protected string startAnimCallbackFunc;

    protected GameObject endAnimCallbackTarget;
    protected string endAnimCallbackFunc;

    protected bool needShowAnimation = false;

    void Start()
    {
    }

    protected virtual void Update()
    {
        if (needShowAnimation)
        {

            Vector3 nowScale = gameObject.transform.localScale;
            // The scale grows by 4 units per second on every axis. Going from 0.1 to 1 therefore
            // takes about 0.9 / 4 = 0.225 s, roughly 14 frames at 60 fps.
            float increaseScale = Time.smoothDeltaTime * 4f;

            gameObject.transform.localScale = new Vector3(nowScale.x + increaseScale, nowScale.y + increaseScale, nowScale.z + increaseScale);

            if (gameObject.transform.localScale.x >= 1f)
            {
                gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                needShowAnimation = false;

                if (sprite_Background_Blur != null)
                    sprite_Background_Blur.gameObject.SetActive(true);

                if (endAnimCallbackFunc != null)
                    endAnimCallbackTarget.SendMessage(endAnimCallbackFunc);
            }
        }
    }

    /// <summary>
    /// Activates the popup without touching its scale or the blur sprite.
    /// </summary>
    public virtual void showNoAnimation()
    {
        needShowAnimation = false;
        gameObject.SetActive(true);
    }

    public virtual void show()
    {
        needShowAnimation = true;

        if (startAnimCallbackFunc != null)
            startAnimCallbackTarget.SendMessage(startAnimCallbackFunc);

        gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        if (sprite_Background_Blur != null)
            sprite_Background_Blur.gameObject.SetActive(false);

        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    protected virtual void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        hide();
    }

    public void setStartAnimCallback(string callback,  GameObject target = null)
    {
        startAnimCallbackFunc = callback;
        // With no target given, the message goes to the parent's GameObject, so the popup must
        // have a parent in that case.
        if (target == null)
        {
            startAnimCallbackTarget = gameObject.transform.parent.gameObject;
        }
        else
        {
            startAnimCallbackTarget = target;
        }
    }

    public void setEndAnimCallback(string callback, GameObject target = null)
    {
        endAnimCallbackFunc = callback;
        if (target == null)
        {
            endAnimCallbackTarget = gameObject.transform.parent.gameObject;
        }
        else
        {
            endAnimCallbackTarget = target;
        }
    }
}
