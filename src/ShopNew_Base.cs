/*
 * Common base for product entries on the package shop page. Init stores the product record, parses
 * its id string to an int, places and loads the product image, sets the buy button and label, then
 * calls the subclass's RefrashPageInfo. A buy click goes OnBtn_Buy → BuyItem → CheckIsValid, and
 * only when that returns true does it reach SendPKBuyItem; subclasses supply both the check and
 * the server request.
 */
using UnityEngine;
using Shared;

abstract public class ShopNew_Base : MonoBehaviour
{
    public int     product_id;
    public string  product_key;                                  
    public eCategoryShopPackage category;
    public GameObject Text_Parent;
    public GameObject Img_Parent;
    private GameObject Img = null;                     
    public Btn_Buy Button_Buy;
    public ShopNew_UserInfo UserInfo;
    protected Global_ShopProductInfo m_product_info;
    protected DraveLio.IAP.IAPSku m_IAPSku;

    abstract public void RefrashPageInfo();
    abstract protected bool CheckIsValid( int product_id, string product_key );
    abstract protected void SendPKBuyItem( int product_id, string product_key );

    public virtual void Init( Global_ShopProductInfo product_info )
    {
        m_product_info = product_info;
        product_key = product_info.m_productId;
        // A non-numeric id leaves product_id at 0; for example, "1203" gives 1203.
        int.TryParse(product_key, out product_id);
        LoadPackageImage( product_info );

        // SetBuyButton is virtual so subclasses can change the price display; it reads the
        // product_id parsed above.
        SetBuyButton();
        LabelManager.Instance.MakeUILabel( product_info.label_index, Text_Parent );
        RefrashPageInfo();
    }

    public void SetIAPSku(DraveLio.IAP.IAPSku IAPSku)
    {
        m_IAPSku = IAPSku;
        Button_Buy.SetCash(m_IAPSku.getCurrencyCd(), m_IAPSku.getDispAmount());
    }

    // method
    private void LoadPackageImage( Global_ShopProductInfo product_info )
    {
        Img_Parent.transform.localPosition = new Vector3( product_info.imgX, product_info.imgY );
        LoadCDNImage(product_info.imgName);
    }

    private void LoadCDNImage(string imgName)
    {
        if(string.IsNullOrEmpty(imgName))
            return;

        // Only the first image is ever created; later calls keep the existing object, even for a
        // different name.
        if(Img != null)
            return;
        Img = CDNImageDrawer.instance.MakeShopProductImageObject(imgName, Img_Parent);
    }


    protected virtual void SetBuyButton()
    {   
        // buy button
        BuyItemInfo buy_info = Global_BuyItemTable.GetBuyItemInfo(product_id);
        if ( buy_info != null )
        {
            Button_Buy.SetPrice( buy_info.buy_asset_type, buy_info.buy_price );            
        }
        else
        {
            // If product_id has no buy table entry, the button is hidden.
            Button_Buy.SetActive( false );          
        }
    }

    public void OnBtn_Buy()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        BuyItem();
    }

    public virtual void BuyItem()
    {
        if ( CheckIsValid( product_id, product_key ) == false )
            return;        
        SendPKBuyItem( product_id, product_key );
    }

    /// <summary>
    /// Finds the package panel by name and refreshes its product page; it does nothing if the panel
    /// or its component is absent.
    /// </summary>
    static public void RepreshShopNew()
    {
        UIPanel panel = PanelManager.GetPanel( "Shop_Package" );
        if ( panel != null )
        {
            Panel_ShopNew panelShopNew = panel.GetComponent<Panel_ShopNew>();
            if ( panelShopNew != null )
                panelShopNew.RepreshProductPage();
        }
    }

    
}
