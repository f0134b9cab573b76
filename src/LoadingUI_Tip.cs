/*
 * Rotating loading tips. InitLoadingTip collects the flagged loading tips from a fixed set of
 * table ids. InitTipImg, which must be called after it, creates one hidden image per distinct
 * image name. FixedUpdate then cycles through the tips every aniDelay seconds, updating the texts
 * and showing the matching image.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingUI_Tip : MonoBehaviour
{
    public UILabel Text_SubTitle;
    public UILabel Text_GameTip;
    public GameObject Img_Parent;

    private float aniTime = 0f;
    private int preIndex = 0;

    private Dictionary<string, GameObject> dic_DescImg = new Dictionary<string, GameObject>();

    #region TIP

    private readonly string strDefaultTip = "INGAME_LOADING_TIP_DEFAULT";

    #endregion

    private List<Shared.GameTip> Tips = new List<Shared.GameTip>();

    /// <summary>
    /// Tip table ids that are checked, in display order. Ids with no tip, or tips not marked as
    /// loading tips, are skipped.
    /// </summary>
    private int[] TipIndexs = { 4,5,6,7,8};

    private float aniDelay = 5f;

    private Shared.GameTip currentTip = new Shared.GameTip();

    public void InitLoadingTip()
    {
        aniTime = 0f;
        // -1 matches no index, so the first FixedUpdate shows tip 0.
        preIndex = -1;
        for (int i = 0; i < TipIndexs.Length; ++i)
        {
            Shared.GameTip tip = Shared.Global_GameTipTable.GetTip(TipIndexs[i]);
            if (tip != null && tip.isLoadingTip == true)
            {
                Tips.Add(tip);
            }
        }
    }

    public void InitTipImg()
    {
        for(int i=0; i<Tips.Count; ++i)
        {
            if (string.IsNullOrEmpty(Tips[i].imgName) == true)
                continue;

            // Tips that share an image name share one object.
            if (dic_DescImg.ContainsKey(Tips[i].imgName) == true)
                continue;

            GameObject imgObj = CDNImageDrawer.instance.MakeStatDescriptionImageObject(Tips[i].imgName, Img_Parent);
            dic_DescImg.Add(Tips[i].imgName, imgObj);

            imgObj.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (Tips.Count > 0)
        {
            aniTime += Time.fixedDeltaTime;
            // For example, with aniDelay 5 and 3 tips, aniTime 12 gives index 2, and aniTime 16
            // gives 3 % 3 = 0.
            int index = (int)(aniTime / aniDelay) % (Tips.Count);
           
            if (index != preIndex)
            {
                ChangeTip(index);
                UpdateTip();
            }
        }
    }

    public void ChangeTip(int index)
    {
        // An out-of-range index is ignored and currentTip is left unchanged.
        if (index < 0 || Tips.Count <= index) return;

        currentTip = Tips[index];
    }

    private void UpdateTip()
    {
        // Any exception while updating is swallowed, leaving whatever part of the tip was already
        // set.
        try
        {
            if (!string.IsNullOrEmpty(currentTip.strDescKey))
            {
                Text_GameTip.text = string.Format("{0:G}", Localization.Get(currentTip.strDescKey));
            }

            if (!string.IsNullOrEmpty(currentTip.strSubTitleKey))
            {
                Text_SubTitle.text = string.Format("{0:G}", Localization.Get(currentTip.strSubTitleKey));
            }

            // All images are hidden before the current one is shown. A tip without a known image
            // leaves the previous image visible.
            if(!string.IsNullOrEmpty(currentTip.imgName) && dic_DescImg.ContainsKey(currentTip.imgName))
            {
                foreach(GameObject obj in dic_DescImg.Values)
                {
                    obj.SetActive(false);
                }

                dic_DescImg[currentTip.imgName].SetActive(true);
            }
        }
        catch
        {

        }
    }
}
