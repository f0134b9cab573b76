/*
 * Shows an item panel with four item buttons and an optional random-skill button, and fades the
 * whole panel in or out. Init sets which buttons are visible. ShowTransparent and HideTransparent
 * run the shared fade coroutine, which each frame writes one alpha to every button target, the
 * background, the item images and the skill image.
 */
using UnityEngine;
using System.Collections;

public class ItemBox : MonoBehaviour
{
    public UIImageButton Item100;
    public UIImageButton Item101;
    public UIImageButton Item102;
    public UIImageButton Item103;
    public UIImageButton RandomSkill;

    public UISprite Background;

    public UISprite[] ItemImages;
    public UISprite SkillImage;

    public void Init( bool state100 = false, bool state101 = false, bool state102 = false, bool state103 = false, int skill_index = 0)
    {
        Item100.gameObject.SetActive(state100);
        Item101.gameObject.SetActive(state101);
        Item102.gameObject.SetActive(state102);
        Item103.gameObject.SetActive(state103);
        // The skill button appears only when the table returns an entry for skill_index. Its
        // sprite comes from that entry and is resized to the sprite's pixel size.
        var data = Shared.SkillTable.GetInfo(skill_index);
        if (data != null)
        {
            SkillImage.spriteName = data.img;
            SkillImage.MakePixelPerfect();
            RandomSkill.gameObject.SetActive(true);
        }
        else
        {
            RandomSkill.gameObject.SetActive(false);
        }
    }

    IEnumerator Transparent_Internal(bool isShowing)
    {
        float time_limit = 0.15f;
        float elapsed = 0f;

        float res_alpha = 0f;
        // Linear fade over 0.15 s; halfway through, alpha is 0.5 in either direction.
        while (elapsed <= time_limit)
        {
            elapsed += Time.deltaTime;
            res_alpha = (isShowing) ? Mathf.Clamp01(elapsed / time_limit) : 1.0f - Mathf.Clamp01(elapsed / time_limit);

            Item100.target.alpha = res_alpha;
            Item101.target.alpha = res_alpha;
            Item102.target.alpha = res_alpha;
            Item103.target.alpha = res_alpha;
            RandomSkill.target.alpha = res_alpha;

            Background.alpha = res_alpha;

            for (int i = 0; i < ItemImages.Length; ++i)
                ItemImages[i].alpha = res_alpha;
            SkillImage.alpha = res_alpha;

            yield return null;
        }

        // Ends on the exact target alpha after the loop. A hide then also deactivates the panel.
        res_alpha = isShowing ? 1.0f : 0.0f;
        Item100.target.alpha = res_alpha;
        Item101.target.alpha = res_alpha;
        Item102.target.alpha = res_alpha;
        Item103.target.alpha = res_alpha;
        RandomSkill.target.alpha = res_alpha;

        Background.alpha = res_alpha;

        for (int i = 0; i < ItemImages.Length; ++i)
            ItemImages[i].alpha = res_alpha;
        SkillImage.alpha = res_alpha;

        if (!isShowing && gameObject.activeSelf)
            gameObject.SetActive(false);

        yield break;
    }

    public void ShowTransparent()
    {
        // The object must be active before StartCoroutine. Stopping the running coroutines keeps a
        // hide that is still in progress from deactivating the panel after this show.
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Transparent_Internal(true));
    }

    public void HideTransparent()
    {
        StartCoroutine(Transparent_Internal(false));
    }
}
