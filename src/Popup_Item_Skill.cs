/*
 * Skill item popup that shows a skill's name, description, icon and owned count, and switches
 * between shop mode with a gold price and locker mode. Buy and locker clicks reach the parent by
 * message name, the buy message carrying the product from ProductPayment.
 */
using UnityEngine;

public class Popup_Item_Skill : ItemPopup
{
    public UISprite sprite_Skill;
    public UILabel label_Price;
    public GameObject bottom_Shop, before_Buy, bottom_Locker;
    public UISprite[] sprite_ItemCount;
    public Vector3[] sprite_ItemCountPos;
    public GameObject buy_Gold;
    private string callback_Buy;

    public void SetCallbacks(string func_buy)
    {
        callback_Buy = func_buy;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

    }

    /// <summary>
    /// Sets itemIdx first, then texts from the skill table, then the mode and count; the price and
    /// buy area are filled only in shop mode.
    /// </summary>
    public void Initialize(int item_idx, bool is_shop, int count = 0)
    {
        itemIdx = item_idx;
        Shared.BaseSkillInfo skillInfo = Shared.SkillTable.GetInfo(item_idx);

        label_Title.text = skillInfo.name;
        label_Description.text = skillInfo.desc;
        sprite_Skill.spriteName = skillInfo.img;

        SetShopMode(is_shop);
        SetSkillCount(count);

        if (is_shop == true)
        {
            // The "#,#" format adds group separators, so 12500 shows as "12,500".
            label_Price.text = GetComponent<ProductPayment>().DeductGold.ToString("#,#");
            SetShopPopup();
        }
    }

    public void OnBtn_Buy()
    {

        if (parent != null)
        {
            Shared.BaseShopProduct product = GetComponent<ProductPayment>().Product;

            // The parent receives the product object from ProductPayment, not the item index.
            parent.SendMessage(callback_Buy, product);
        }
    }

    public void OnBtn_LockerRoom()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (parent != null)
            parent.SendMessage("OnBtn_ChangeType", SendMessageOptions.DontRequireReceiver);
    }

    private void SetShopMode(bool is_shop)
    {
        bottom_Shop.SetActive(is_shop);
        bottom_Locker.SetActive(!is_shop);
    }

    void SetShopPopup()
    {
        before_Buy.SetActive(true);
        buy_Gold.SetActive(true);
    }

    public void SetSkillCount(int count)
    {
        // Counts are capped at 999, the most that three digit sprites can show.
        if (count > 999)
        {
            count = 999;
        }
        NSUtils.SetSpriteNum(sprite_ItemCount, "item_number_", count);

        // 갯수에 따라 위치 재조정
        if (count < 10)
        {
            sprite_ItemCount[0].transform.localPosition = new Vector3(sprite_ItemCountPos[0].x - 8, sprite_ItemCountPos[0].y, sprite_ItemCountPos[0].z);
        }
        else if (count < 100)
        {
            sprite_ItemCount[0].transform.localPosition = new Vector3(sprite_ItemCountPos[0].x - 4, sprite_ItemCountPos[0].y, sprite_ItemCountPos[0].z);
            sprite_ItemCount[1].transform.localPosition = new Vector3(sprite_ItemCountPos[1].x - 5, sprite_ItemCountPos[1].y, sprite_ItemCountPos[1].z);
        }
        else
        {
            sprite_ItemCount[0].transform.localPosition = new Vector3(sprite_ItemCountPos[0].x, sprite_ItemCountPos[0].y, sprite_ItemCountPos[0].z);
            sprite_ItemCount[1].transform.localPosition = new Vector3(sprite_ItemCountPos[1].x, sprite_ItemCountPos[1].y, sprite_ItemCountPos[1].z);
            sprite_ItemCount[2].transform.localPosition = new Vector3(sprite_ItemCountPos[2].x, sprite_ItemCountPos[2].y, sprite_ItemCountPos[2].z);
        }
    }
}
