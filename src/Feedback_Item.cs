/*
 * Fills one feedback tip card from a GameTip with a localized title, subtitle and description
 * lines, plus an image loaded through CDNImageDrawer, and keeps the order it was created with.
 */
using UnityEngine;
using System;
using Shared;

public class Feedback_Item : MonoBehaviour
{
    public UILabel Label_Title;
    public UILabel Label_LowerTitle;
    public UILabel[] Label_LowerDesc;

    public GameObject Img_parent;

    int m_order;

    public void Init_Item(GameTip tip_info, int order)
    {
        this.m_order = order;

        Label_Title.text = Localization.Get(tip_info.strSubCategoryKey);
        Label_LowerTitle.text = Localization.Get(tip_info.strSubTitleKey);
        string totalDescString = Localization.Get(tip_info.strDescKey);
        // The description is split at newlines into one line per label; lines beyond the label
        // count are dropped, and labels beyond the line count keep their earlier text.
        string[] decodeString = totalDescString.Split('\n');
        for(int i = 0; i < decodeString.Length; i++)
        {
            if (i >= Label_LowerDesc.Length)
                break;

            Label_LowerDesc[i].text = decodeString[i];
        }

        CDNImageDrawer.instance.MakeFeedbackImageObject(tip_info.imgName, Img_parent, null, 4);

    }

    public int Get_Order()
    {
        return this.m_order;
    }
}
