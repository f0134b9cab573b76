/*
 * Shows the first update notice marked isShow, unless the player ticked "not today" earlier on the
 * same UTC date. ShowPopup finds the panel and calls InitUpdateNotice, which checks the stored
 * date, picks the notice, builds its label, places and loads its CDN image, and turns the popup
 * on. OnBtn_Close saves today's date when the check box is ticked, so later opens that day hide at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Shared;

public class Popup_UpdateNotice : MonoBehaviour 
{
    public GameObject           Text_Parent;

    public GameObject           Img_Parent;
    private GameObject          Img;

    public Button_ToggleCheck   Button_Check;

    private void InitUpdateNotice()
    {
		var today = System.DateTime.UtcNow.ToString("yyyyMMdd");
		string date = DataManager.GetData_String("NOT_TODAY_UPDATE_NOTICE");
        // Both sides are UTC yyyyMMdd strings, so the skip ends at UTC midnight, not local
        // midnight.
        if (today.CompareTo(date) == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        Global_UpdateNoticeInfo notice_info = null;
        List<Global_UpdateNoticeInfo> list = Global_UpdateNoticeTable.GetUpdateNoticeAllInfo();
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].isShow == true)
            {
                notice_info = list[i];
                break;
            }
        }

		// No notice flagged isShow means nothing to show, so the popup stays hidden.
		if (notice_info == null)
		{
			gameObject.SetActive(false);
			return;
		}

        Button_Check.SetButton(false);
		LabelManager.Instance.MakeUILabel(notice_info.label_index, Text_Parent);

        LoadPackageImage(notice_info);

        gameObject.SetActive(true);
    }

    private void LoadPackageImage(Global_UpdateNoticeInfo notice_info)
    {
        // The two-argument Vector3 constructor leaves z at 0.
        Img_Parent.transform.localPosition = new Vector3(notice_info.imgX, notice_info.imgY);

        LoadCDNImage(notice_info.imgName);
    }

    #region CDN 
    private void LoadCDNImage(string imgName)
    {
        if (string.IsNullOrEmpty(imgName))
            return;
        // Once an image exists, later calls keep it even if imgName differs.
        if (Img != null)
            return;       

        Img = CDNImageDrawer.instance.MakeShopProductImageObject(imgName, Img_Parent);
    }
    #endregion

    public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		if (Button_Check.IsCheck())
		{			
			var today = System.DateTime.UtcNow.ToString("yyyyMMdd");		
			DataManager.PutData_String("NOT_TODAY_UPDATE_NOTICE", today);			
			DataManager.Save();	
		}
	
		gameObject.SetActive(false);
	}

	#region Static
	public static void ShowPopup()
	{
		UIPanel panel = PanelManager.GetPanel("Popup_UpdateNotice");
		if (panel != null)
		{
			Popup_UpdateNotice popup_update = panel.GetComponent<Popup_UpdateNotice>();
            if (popup_update != null)
            {
                popup_update.InitUpdateNotice();
			}
		}
	}
	#endregion
}
