/*
 * Scene-persistent popup factory with a single live instance that holds the popup prefabs. Most
 * static View methods build a panel from one prefab through PanelManager under a fresh GUID name.
 * They then fetch the popup component and pass it that name, so the popup can remove its own panel
 * when it closes. For the shared popup types, GetPopupColor picks the yellow or blue prefab from
 * the current scene. IsPopupActive and PopupEscape search open popups in one fixed order. A
 * force-login-move flag makes ViewPopup1 drop new popups while such a popup is still open.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    public GameObject pfPopupType1;
    public GameObject pfBluePopupType1;
    public GameObject pfPopupType2;
    public GameObject pfBluePopupType2;
    public GameObject pfInvitePopup;
    public GameObject pfCommonBlindPanel;
    public GameObject pfNoticePopup;
    public GameObject pfInGameNotify;
    public GameObject pfPopupUseGold;
    public GameObject pfPopupUseWealth;
    public GameObject pfPopupTextBox;
    public GameObject pfPopupChannelOption;
    public GameObject pfPopupAgreeAlarm;
    public GameObject pfPopupAskTutorial;
    public GameObject pfPopupChallengeRecharge;

    /// <summary>
    /// ViewPopup1 sets this from its foreceLoginMove argument, and the confirm wrapper clears it.
    /// While it is true, further calls to that overload show nothing.
    /// </summary>
    private bool isForecLoginMove = false;

    public static void ViewPopup1(string message, PopupColorType colorType) { ViewPopup1(message, null, colorType); }

    public static void ViewPopup1(string message, System.Action confirmCallBack = null, PopupColorType colorType = PopupColorType.Blue, bool foreceLoginMove = false)
    {
        // Without a live instance there is no prefab to build from, so the call is silently
        // dropped.
        if (m_instance == null)
            return;

        // Example: a call with foreceLoginMove true sets the flag. A second call made before that
        // popup is confirmed returns here, and its popup is lost rather than queued.
        if (m_instance.isForecLoginMove)
        {
            return;
        }

        // This line is only reached while the flag is false, so it raises the flag only when the
        // caller asks for it.
        m_instance.isForecLoginMove = foreceLoginMove;

        // A new GUID per popup gives each panel a unique name. This lets several popups from the
        // same prefab be open together, with each one removing only its own panel.
        string panelName = System.Guid.NewGuid() + "";
        // The prefab variant comes from GetPopupColor, which looks at the cash shop panel and the
        // loaded scene.
        UIPanel panel = PanelManager.CreatePanel((GetPopupColor() == PopupColorType.Yellow) ? m_instance.pfPopupType1 : m_instance.pfBluePopupType1, panelName, true, eCameraType.POPUP);
        Popup1 popup = panel.GetComponent<Popup1>();
        // The wrapper runs the caller's callback first and then clears the flag. It checks the
        // instance again because a newer manager may have destroyed this one by the time the
        // button is pressed.
        popup.Initialize(panelName, message, delegate
        {
            if (confirmCallBack != null)
            { confirmCallBack(); }

            if(m_instance != null)
                m_instance.isForecLoginMove = false;
        });
    }

    /// <summary>
    /// Same popup with a custom font size. This overload neither checks nor changes the force-login
    /// flag.
    /// </summary>
    public static void ViewPopup1(string message, System.Action confirmCallBack,PopupColorType colorType, int fontSize)
    {
        string panelName = System.Guid.NewGuid() + "";
        UIPanel panel = PanelManager.CreatePanel((GetPopupColor() == PopupColorType.Yellow) ? m_instance.pfPopupType1 : m_instance.pfBluePopupType1, panelName, true, eCameraType.POPUP);
        Popup1 popup = panel.GetComponent<Popup1>();
        // The font size is set before Initialize writes the text.
        popup.contentLabel.fontSize = fontSize;
        popup.Initialize(panelName, message, confirmCallBack);
    }

    /// <summary>
    /// Two-button popup. cancelCallBack may be null, in which case the cancel button only plays the
    /// sound and closes the panel.
    /// </summary>
    public static void ViewPopup2(string message, System.Action confirmCallBack, System.Action cancelCallBack = null, PopupColorType colorType = PopupColorType.Yellow)
    {
        string panelName = System.Guid.NewGuid() + "";
        UIPanel panel = PanelManager.CreatePanel((GetPopupColor() == PopupColorType.Yellow) ? m_instance.pfPopupType2 : m_instance.pfBluePopupType2, panelName, true, eCameraType.POPUP);
        Popup2 popup = panel.GetComponent<Popup2>();
        popup.Initialize(panelName, message, confirmCallBack, cancelCallBack);
    }

    public static void ViewPopup2(string message, System.Action confirmCallBack, System.Action cancelCallBack, PopupColorType colorType, int fontSize)
    {
        string panelName = System.Guid.NewGuid() + "";
        UIPanel panel = PanelManager.CreatePanel((GetPopupColor() == PopupColorType.Yellow) ? m_instance.pfPopupType2 : m_instance.pfBluePopupType2, panelName, true, eCameraType.POPUP);
        Popup2 popup = panel.GetComponent<Popup2>();
        popup.contentLabel.fontSize = fontSize;
        popup.Initialize(panelName, message, confirmCallBack, cancelCallBack);
    }

    /// <summary>
    /// Invitation popup given the inviter's nickname and profile image URL, along with confirm and
    /// cancel callbacks.
    /// </summary>
    public static void ViewPopupPVPInvite(string userNickname, string userProfileUrl, System.Action confirmCallBack, System.Action cancelCallBack)
    {
        string panelName = System.Guid.NewGuid() + "";
        UIPanel panel = PanelManager.CreatePanel(m_instance.pfInvitePopup, panelName, true, eCameraType.POPUP);
        Popup_PVPInvite popup = panel.GetComponent<Popup_PVPInvite>();
        popup.Initialize(panelName, userNickname, userProfileUrl, confirmCallBack, cancelCallBack);
    }

    public static void ViewLoginNotice(string message, System.Action confirmCallBack)
    {
        string panelName = System.Guid.NewGuid() + "";
        UIPanel panel = PanelManager.CreatePanel(m_instance.pfNoticePopup, panelName, true, eCameraType.POPUP);
        Popup_Notice popup = panel.GetComponent<Popup_Notice>();
        popup.Initialize(panelName, message, confirmCallBack);
    }

    public static void ViewInGameNotify(string message)
    {
        string panelName = System.Guid.NewGuid() + "";
        UIPanel panel = PanelManager.CreatePanel(m_instance.pfInGameNotify, panelName, true, eCameraType.POPUP);
        Popup_InGameNotify popup = panel.GetComponent<Popup_InGameNotify>();
        popup.Initialize(panelName, message, 15.0f);
    }

    /// <summary>
    /// Returns the blind-panel prefab itself, not an instance, or null when no manager exists.
    /// </summary>
    public static GameObject GetCommonBlindPanel()
    {
        if (m_instance != null)
            return m_instance.pfCommonBlindPanel;
        return null;
    }

	public static void ViewPopupUseGold(string message, int goldAmount, bool ableToBuy, System.Action confirmCallBack, System.Action closeCallBack = null)
	{
		string panelName = System.Guid.NewGuid() + "";
		UIPanel panel = PanelManager.CreatePanel(m_instance.pfPopupUseGold, panelName, true, eCameraType.POPUP);
		Popup_UseGold popup = panel.GetComponent<Popup_UseGold>();
		popup.Initialize(panelName, message, goldAmount, ableToBuy, confirmCallBack, closeCallBack);
	}

	public static void ViewPopupUseWealth(string message, bool isBuy, Shared.eGlobal_ItemType type, int amount, System.Action confirmCallBack, System.Action closeCallBack)
	{
		string panelName = System.Guid.NewGuid() + "";
		UIPanel panel = PanelManager.CreatePanel(m_instance.pfPopupUseWealth, panelName, true, eCameraType.POPUP);
		Popup_UseWealth popup = panel.GetComponent<Popup_UseWealth>();
		popup.Initialize(panelName, message, isBuy, type, amount, confirmCallBack, closeCallBack);
	}

    public static void ViewPopupTextBox(string title, string message, System.Action confirmCallBack = null, PopupColorType colorType = PopupColorType.Yellow, UIWidget.Pivot msgPivot = UIWidget.Pivot.Center, int msgFontSize = 18)
	{
		string panelName = System.Guid.NewGuid() + "";
		UIPanel panel = PanelManager.CreatePanel(m_instance.pfPopupTextBox, panelName, true, eCameraType.POPUP);
		Popup_TextBox popup = panel.GetComponent<Popup_TextBox>();
        // The font size and pivot go on the description label before Initialize. This popup has a
        // single prefab, and the colour is passed to Initialize as a yellow flag.
        popup.Label_Description.fontSize = msgFontSize;
        popup.Label_Description.pivot = msgPivot;

        bool isYellow = (GetPopupColor() == PopupColorType.Yellow) ? true : false;
        popup.Initialize(panelName, title, message, confirmCallBack, isYellow);
    }

	public static void ViewPopupChannelOption(NMChannel channel, NMResult result, System.Action leftFunc, System.Action rightFunc, System.Action closeFunc = null, string prevPlayerID="")
	{
		string panelName = System.Guid.NewGuid() + "";
		UIPanel panel = PanelManager.CreatePanel(m_instance.pfPopupChannelOption, panelName, true, eCameraType.POPUP);
		Popup_SelectChannelOption popup = panel.GetComponent<Popup_SelectChannelOption>();
        popup.Initialize(panelName, channel, result, leftFunc, rightFunc, closeFunc, prevPlayerID);
	}

	/// <summary>
	/// Timed message. showingSec and fadeOutSec are passed unchanged to Popup_AgreeAlarm.
	/// </summary>
	public static void ViewAgreeAlarm(string message, float showingSec = 2.0f, float fadeOutSec = 0.5f)
	{
		string panelName = System.Guid.NewGuid() + "";
		UIPanel panel = PanelManager.CreatePanel(m_instance.pfPopupAgreeAlarm, panelName, true, eCameraType.POPUP);
		Popup_AgreeAlarm popup = panel.GetComponent<Popup_AgreeAlarm>();
		popup.Initialize(panelName, message, showingSec, fadeOutSec);
	}

    public static void ViewAskTutorial(string message, System.Action confirmCallBack, System.Action cancelCallBack)
    {
        string panelName = System.Guid.NewGuid() + "";
        UIPanel panel = PanelManager.CreatePanel(m_instance.pfPopupAskTutorial, panelName, true, eCameraType.POPUP);
        Popup_AskTutorial popup = panel.GetComponent<Popup_AskTutorial>();
        popup.Initialize(panelName, message, confirmCallBack, cancelCallBack);
    }

    // 도전 모드 횟수 충전 팝업: 스스로 SetActive(false) 로 닫히므로 한 패널을 이름으로 다시 쓴다.
    public static void ViewChallengeRecharge(System.Action confirmCallBack, System.Action cancelCallBack)
    {
        // The panel is looked up by its fixed name first, so repeated calls reuse one panel
        // instead of stacking copies.
        UIPanel panel = PanelManager.GetPanel("Popup_ChallengeRecharge");
        if (panel == null)
            panel = PanelManager.CreatePanel(m_instance.pfPopupChallengeRecharge, "Popup_ChallengeRecharge", true, eCameraType.POPUP);
        // If creation also fails, the call ends without showing anything.
        if (panel == null)
            return;
        // A reused panel may still be inactive after closing itself, so it is switched on before
        // InitPopup receives the new callbacks.
        panel.gameObject.SetActive(true);
        panel.GetComponent<Popup_ChallengeRecharge>().InitPopup(confirmCallBack, cancelCallBack);
    }

    // 현재 팝업이 나가는 씬에 따른 팝업 색 변화
    // 상점씬, 락커씬은 yellow / 아니면 blue
    private static PopupColorType GetPopupColor()
    {
        // The cash shop check comes first, so a popup opened over that panel is yellow in any
        // scene.
        if (Panel_CashShop.isActive())
        {
            return PopupColorType.Yellow;
        }

        // loadedLevelName is the name of the last scene Unity loaded. Any scene not listed below
        // gets blue.
        var scene = Application.loadedLevelName;

        switch (scene)
        {
            case "Scene_LockerRoom":
            case "Scene_ShopGlobal":
                return PopupColorType.Yellow;
            default:
                return PopupColorType.Blue;
        }
    }

    /// <summary>
    /// Static handle to the live manager. The View methods read their prefabs through it.
    /// </summary>
    private static PopupManager m_instance = null;

    void Awake()
    {
        // A newer manager replaces an older one: the old GameObject is destroyed and this one
        // becomes the instance, so the last object to wake wins.
        if( m_instance != null && m_instance.gameObject != null)
        {
            GameObject.Destroy(m_instance.gameObject);
            m_instance = null;
        }

        // Keeps the manager alive across scene loads, so popups can still be opened after the
        // scene changes.
        GameObject.DontDestroyOnLoad(this);
        m_instance = this;

        isForecLoginMove = false;
    }

    /// <summary>
    /// Checks for an open popup by asking Unity for one object of each listed type.
    /// FindObjectOfType skips inactive objects, so popups that were only deactivated do not count.
    /// </summary>
    public static bool IsPopupActive()
    {
        Popup1 popup1 = FindObjectOfType<Popup1>();
        if (popup1 != null)
            return true;

        Popup2 popup2 = FindObjectOfType<Popup2>();
        if (popup2 != null)
            return true;

        Popup3 popup3 = FindObjectOfType<Popup3>();
        if (popup3 != null)
            return true;

        Popup4 popup4 = FindObjectOfType<Popup4>();
        if (popup4 != null)
            return true;

        Popup_PVPInvite popup_pvpInvite = FindObjectOfType<Popup_PVPInvite>();
        if (popup_pvpInvite != null)
            return true;

        Popup_Notice popup_notice = FindObjectOfType<Popup_Notice>();
        if (popup_notice != null)
            return true;

        Popup_UseGold popup_useGold = FindObjectOfType<Popup_UseGold>();
        if (popup_useGold != null)
            return true;

        Popup_TextBox popup_TextBox = FindObjectOfType<Popup_TextBox>();
        if (popup_TextBox != null)
           return true;

        Popup_AgreeAlarm popup_agreeAlarm = FindObjectOfType<Popup_AgreeAlarm>();
        if (popup_agreeAlarm != null)
            return true;

        Popup_SelectChannelOption popup_SelectChannelOption = FindObjectOfType<Popup_SelectChannelOption>();
        if (popup_SelectChannelOption != null)
            return true;

        Popup_AskTutorial popup5 = FindObjectOfType<Popup_AskTutorial>();
        if (popup5 != null)
            return true;

        return false;
    }

    /// <summary>
    /// Closes exactly one popup: the first type found in this order, using its dismissing button.
    /// That is cancel, deny or close where the popup has one, and confirm otherwise. Example: with
    /// a Popup1 and a Popup2 open, only the Popup1 is confirmed, and a second call then cancels the
    /// Popup2. Nothing happens when no listed popup is open.
    /// </summary>
    public static void PopupEscape()
    {
        // If several popups of one type are open, FindObjectOfType returns just one of them, in no
        // set order.
        Popup1 popup1 = FindObjectOfType<Popup1>();

        if (popup1 != null)
        {
            popup1.OnButton_Confirm();
            return;
        }

        Popup2 popup2 = FindObjectOfType<Popup2>();
        if (popup2 != null)
        {
            popup2.OnButton_Cancel();
            return;
        }

        Popup3 popup3 = FindObjectOfType<Popup3>();
        if (popup3 != null)
        {
            popup3.OnButton_Confirm();
            return;
        }

        Popup4 popup4 = FindObjectOfType<Popup4>();
        if (popup4 != null)
        {
            popup4.OnButton_Cancel();
            return;
        }

        Popup_PVPInvite popup_pvpInvite = FindObjectOfType<Popup_PVPInvite>();
        if (popup_pvpInvite != null)
        {
            popup_pvpInvite.OnButton_Deny();
            return;
        }

        Popup_Notice popup_notice = FindObjectOfType<Popup_Notice>();
        if (popup_notice != null)
        {
            popup_notice.OnButton_Confirm();
            return;
        }

        Popup_UseGold popup_useGold = FindObjectOfType<Popup_UseGold>();
        if (popup_useGold != null)
        {
            popup_useGold.OnButton_Close();
            return;
        }

        Popup_TextBox popup_TextBox = FindObjectOfType<Popup_TextBox>();
        if (popup_TextBox != null)
        {
            popup_TextBox.OnClick_OK();
            return;
        }

        Popup_AgreeAlarm popup_agreeAlarm = FindObjectOfType<Popup_AgreeAlarm>();
        if (popup_agreeAlarm != null)
        {
            popup_agreeAlarm.Hide();
            return;
        }

        Popup_SelectChannelOption popup_SelectChannelOption = FindObjectOfType<Popup_SelectChannelOption>();
        if (popup_SelectChannelOption != null)
        {
            popup_SelectChannelOption.OnButton_Close();
            return;
        }

        Popup_AskTutorial popup5 = FindObjectOfType<Popup_AskTutorial>();
        if (popup5 != null)
        {
            popup5.OnButton_Cancel();
            return;
        }
    }

    /// <summary>
    /// Reports whether a force-login-move popup is still waiting for confirmation. Returns false
    /// when no manager exists.
    /// </summary>
    public static bool IsForceLoginMove()
    {
        if (m_instance != null)
        {
            return m_instance.isForecLoginMove;
        }

        return false;
    }
}
