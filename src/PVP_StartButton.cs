/*
 * Shows the entry fee for one PVP start button and checks whether the player can pay it. The slot
 * field chooses a fee key. Start reads the tee and gold fees from the fee table, shows and
 * positions only the nonzero ones, and writes labels with any active ticket sale applied. Update
 * restores full-price labels once the stored sale ends. StartCheck and the GetNeeds methods let
 * the caller decide what to charge or which top-up to open.
 */
using Shared;
using UnityEngine;

public class PVP_StartButton : MonoBehaviour
{
    public UISprite sprite_Tee;
    public UISprite sprite_Gold;
    public UILabel label_TeeCount;
    public UILabel label_GoldCount;

    /// <summary>
    /// Full fees from the table, before any sale. Zero means that currency is not charged.
    /// </summary>
    private int teeNum = 0;
    private int goldNum = 0;
    private BattleFeeKey feeKey = new BattleFeeKey();

    /// <summary>
    /// Index 0 is the single spot used by whichever icon is shown alone. Indexes 1 and 2 are the
    /// tee and gold spots when both are shown.
    /// </summary>
    readonly float[] spritePositions = new float[] { 54f, -2f, 82f };
    readonly float[] labelPositions = new float[] { 112f, 56f, 169f };

    /// <summary>
    /// The sale event last found by SetTeePin or SetGold. Update watches its end time.
    /// </summary>
    EventInfoTicketSale saleEvent;

    /// <summary>
    /// Set per button before Start. 0 and 1 select MATCH keys with 3 and 9, and 2 selects SOCIAL
    /// with -1. Any other value keeps the default-constructed key.
    /// </summary>
    public int slot = -1;

    void Start()
    {
        teeNum = 0;
        goldNum = 0;

        sprite_Tee.gameObject.SetActive(false);
        sprite_Gold.gameObject.SetActive(false);
        label_TeeCount.gameObject.SetActive(false);
        label_GoldCount.gameObject.SetActive(false);

        if (slot == 0)
        {
            feeKey = new BattleFeeKey(BattleGameType.MATCH, 3);
        }
        else if (slot == 1)
        {
            feeKey = new BattleFeeKey(BattleGameType.MATCH, 9);
        }
        else if (slot == 2)
        {
            feeKey = new BattleFeeKey(BattleGameType.SOCIAL, -1);
        }

        // Records which fees exist: tee only gives LEFT, gold only gives RIGHT, both give
        // LEFT_RIGHT. With neither, nothing is moved or shown.
        int featureValue = 0;

        BattleFeeValue feeValue = Global_BattleFeeRewardTable.Instance.GetFeeValue(feeKey);
        if (feeValue.teePegFee > 0)
        {
            sprite_Tee.gameObject.SetActive(true);
            label_TeeCount.gameObject.SetActive(true);
            teeNum = feeValue.teePegFee;

            featureValue = (int)eUiPosition.LEFT;
        }

        if (feeValue.goldFee > 0)
        {
            sprite_Gold.gameObject.SetActive(true);
            label_GoldCount.gameObject.SetActive(true);
            goldNum = feeValue.goldFee;

            if (featureValue == (int)eUiPosition.LEFT)
            {
                featureValue = (int)eUiPosition.LEFT_RIGHT;
            }
            else
            {
                featureValue = (int)eUiPosition.RIGHT;
            }
        }

        if (featureValue == (int)eUiPosition.LEFT)
        {
            // Only x changes; y and z keep their scene values.
            Vector3 v = sprite_Tee.transform.localPosition;
            sprite_Tee.transform.localPosition = new Vector3(spritePositions[0], v.y, v.z);
            v = label_TeeCount.transform.localPosition;
            label_TeeCount.transform.localPosition = new Vector3(labelPositions[0], v.y, v.z);
        }
        else if (featureValue == (int)eUiPosition.LEFT_RIGHT)
        {
            Vector3 v = sprite_Tee.transform.localPosition;
            sprite_Tee.transform.localPosition = new Vector3(spritePositions[1], v.y, v.z);
            v = label_TeeCount.transform.localPosition;
            label_TeeCount.transform.localPosition = new Vector3(labelPositions[1], v.y, v.z);

            v = sprite_Gold.transform.localPosition;
            sprite_Gold.transform.localPosition = new Vector3(spritePositions[2], v.y, v.z);
            v = label_GoldCount.transform.localPosition;
            label_GoldCount.transform.localPosition = new Vector3(labelPositions[2], v.y, v.z);
        }
        else if (featureValue == (int)eUiPosition.RIGHT)
        {
            // With gold alone, it takes the same single spot as a lone tee.
            Vector3 v = sprite_Gold.transform.localPosition;
            sprite_Gold.transform.localPosition = new Vector3(spritePositions[0], v.y, v.z);
            v = label_GoldCount.transform.localPosition;
            label_GoldCount.transform.localPosition = new Vector3(labelPositions[0], v.y, v.z);
        }

        SetTeePin(teeNum);
        SetGold(goldNum);
    }

    void SetTeePin(int teeNumber)
    {
        // A zero fee leaves its label untouched and stores no sale event.
        if (teeNumber == 0)
        {
            return;
        }

        saleEvent = null;

        // A play-ticket sale takes priority. The all-ticket sale is tried only when none is found.
        saleEvent = CommonDataCenter.GetTicketEvent((int)TICKET_KIND.PLAY_TICKET);
        if (saleEvent != null)
        {
            // m_SalePercent is the share still paid, and the result is truncated: fee 10 at 50
            // shows 5, and fee 30 at 33 shows 9.
            int saleTeeNum = (int)((float)teeNum * saleEvent.m_SalePercent / 100f);

            label_TeeCount.text = string.Format("X {0:n0}", saleTeeNum);
        }
        else
        {
            saleEvent = CommonDataCenter.GetTicketEvent((int)TICKET_KIND.ALL_TICKET);
            if (saleEvent != null)
            {
                int saleTeeNum = (int)((float)teeNum * saleEvent.m_SalePercent / 100f);
                label_TeeCount.text = string.Format("X {0:n0}", saleTeeNum);
            }
            else
            {
                label_TeeCount.text = string.Format("X {0:n0}", teeNum);
            }
        }
    }

    // 입장에 실제로 드는 티/골드 : 화면과 같이 할인 이벤트(플레이 티켓, 없으면 전체 티켓)를 적용한 값
    public int GetNeedsTeePin()
    {
        return GetSalePrice(teeNum);
    }

    public int GetNeedsGold()
    {
        return GetSalePrice(goldNum);
    }

    /// <summary>
    /// For example, 1000 at 70 returns 700. With no sale the fee is returned unchanged, and 0 stays
    /// 0.
    /// </summary>
    int GetSalePrice(int fee)
    {
        EventInfoTicketSale sale = CommonDataCenter.GetTicketEvent((int)TICKET_KIND.PLAY_TICKET);
        if (sale == null)
            sale = CommonDataCenter.GetTicketEvent((int)TICKET_KIND.ALL_TICKET);
        if (sale == null)
            return fee;
        return (int)((float)fee * sale.m_SalePercent / 100f);
    }

    void SetGold(int goldNumber)
    {
        if (goldNumber == 0)
        {
            return;
        }

        saleEvent = null;
        // Replaces the event stored by SetTeePin with the result of the same lookup order.
        saleEvent = CommonDataCenter.GetTicketEvent((int)TICKET_KIND.PLAY_TICKET);
        if (saleEvent != null)
        {
            int saleGoldNum = (int)((float)goldNum * saleEvent.m_SalePercent / 100f);

            label_GoldCount.text = string.Format("{0:n0}", saleGoldNum);
        }
        else
        {
            saleEvent = CommonDataCenter.GetTicketEvent((int)TICKET_KIND.ALL_TICKET);
            if (saleEvent != null)
            {
                int saleGoldNum = (int)((float)goldNum * saleEvent.m_SalePercent / 100f);
                label_GoldCount.text = string.Format("{0:n0}", saleGoldNum);

            }
            else
            {
                label_GoldCount.text = string.Format("{0:n0}", goldNum);
            }
        }
    }

    /// <summary>
    /// Compares the full fees, not the sale prices, with current tee and gold holdings. Tee is
    /// checked first. Returns the handler name for the first shortfall, or null when both are
    /// covered.
    /// </summary>
    public string StartCheck()
    {
        if (teeNum > CommonDataCenter.GetTEEPEG())
        {
            return "OnButton_ChargeTeepeg";
        }

        if (goldNum > CommonDataCenter.GetGOLD())
        {
            return "OnButton_ChargeGold";
        }

        return null;
    }

    void Update()
    {
        if (saleEvent != null)
        {
            // Once the sale's end time is before server time, the labels go back to full price.
            // saleEvent is cleared so this runs only once.
            if (saleEvent.m_EndTime < Time_Handler.ServerTime)
            {
                saleEvent = null;
                label_TeeCount.text = string.Format("X {0:n0}", teeNum);

                if (label_GoldCount != null)
                {
                    label_GoldCount.text = string.Format("{0:n0}", goldNum);
                }
            }
        }
    }
}
