/*
 * Row UI for one bot entry that shows a hole number and map id and reads back a typed sequence
 * number and description.
 */
using UnityEngine;
using System;

public class BotInfoDescItem : MonoBehaviour
{
    public UILabel label_order;
    public UILabel label_mapId;
    public UILabel input_seq;
    public UILabel input_desc;

    public void SetData(int order, int mapId)
    {
        // order is zero-based; order 0 shows as "1H".
        label_order.text = String.Format("{0}H", order + 1);
        label_mapId.text = mapId.ToString();
    }

    /// <summary>
    /// Returns the parsed text when it is a non-negative integer; empty, non-numeric or negative
    /// text gives -1.
    /// </summary>
    public int BotSeq
    {
        get
        {
            int n = -1;
            if(false == int.TryParse(input_seq.text, out n))
            {
                return -1;
            }

            return n >= 0 ? n : -1;
        }
    }

    public string BotDesc
    {
        get
        {
            return input_desc.text;
        }
    }
}
