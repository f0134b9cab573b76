/*
 * Shows the materials chosen for a costume enchant as stacked cards with a count label out of ten,
 * and keeps a list that matches the visible cards. SetMaterialCard takes the items from the
 * inventory by sequence, SetMaterialCard_Tuto builds items in memory from fixed tutorial indices,
 * and PopMaterialCard removes the last one. Card i stays matched to list entry i, which
 * PopMaterialCard relies on to hide the right card.
 */
using System.Collections.Generic;
using UnityEngine;

public class Slot_EnchantMaterialList : MonoBehaviour
{
    public CostumeCard_BigNew[] Cards;
    public UILabel Text_MaterialNum;

    /// <summary>
    /// The count is wrapped in NGUI colour markup and shown over a fixed 10.
    /// </summary>
    readonly string strFormatMaterialNum = "[FFF400]{0}[-] / 10";

    List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>> List_EnchantMaterial = new List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>>();

    /// <summary>
    /// Base item indices for the tutorial cards; card i gets the base plus i.
    /// </summary>
    int tuto_costume_index_guy = 22017;
    int tuto_costume_index_girl = 12019;
    public void SetMaterialCard(List<long> material_seq)
    {
        List_EnchantMaterial.Clear();
        
        Text_MaterialNum.text = string.Format(strFormatMaterialNum, material_seq.Count);

        // The loop runs over cards, not sequences, so sequences beyond the card count are counted
        // in the label but get no card or list entry.
        for (int i = 0; i < Cards.Length; i++)
        {
            if (i < material_seq.Count)
            {
                long seq = material_seq[i];
                // The result is used without a null check, so each sequence must exist in the
                // inventory.
                Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> material = CommonDataCenter.m_Inventory.GetClothesItem(seq);
                // Each card's depth rises in steps of 5 with its position: 5, 10, 15 and so on.
                Cards[i].SortWidgetDepth((i + 1) * 5);
                Cards[i].Init(material.instance);
                Cards[i].gameObject.SetActive(true);

                List_EnchantMaterial.Add(material);
            }
            else
            {
                Cards[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 테스트튜토리얼용 카드
    /// </summary>
    public void SetMaterialCard_Tuto(List<long> material_seq)
    {
        List_EnchantMaterial.Clear();

        Text_MaterialNum.text = string.Format(strFormatMaterialNum, material_seq.Count);

        int costume_index = 0;
        
        // DEFAULT_GUY uses one base index and every other character code uses the other.
        if (CommonDataCenter.m_characterCustomize.char_cd == Shared.CharacterCode.DEFAULT_GUY)
        {
            costume_index = tuto_costume_index_guy;
        } else
        {
            costume_index = tuto_costume_index_girl;
        }

        for (int i = 0; i < Cards.Length; i++)
        {
            if (i < material_seq.Count)
            {
                long seq = material_seq[i];


                // info is left default-constructed; the card is built from the instance alone.
                Shared.Global_ClothesItemInfo info = new Shared.Global_ClothesItemInfo();

                Shared.Global_ClothesItemInstance instance = new Shared.Global_ClothesItemInstance();
                instance.item_index = costume_index + i;
                instance.item_seq = seq;

                Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> material = new Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>(info, instance);
                Cards[i].SortWidgetDepth((i + 1) * 5);
                Cards[i].Init(instance);
                Cards[i].gameObject.SetActive(true);

                List_EnchantMaterial.Add(material);
            }
            else
            {
                Cards[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the last card shown and returns its item, or null when none remain; with three
    /// materials it hides Cards[2] and returns entry 2.
    /// </summary>
    public Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> PopMaterialCard()
    {
        if (List_EnchantMaterial.Count > 0)
        {
            Cards[List_EnchantMaterial.Count - 1].gameObject.SetActive(false);
            Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> returnInfo = List_EnchantMaterial[List_EnchantMaterial.Count - 1];
            List_EnchantMaterial.RemoveAt(List_EnchantMaterial.Count - 1);

            return returnInfo;
        }

        return null;
    }

    /// <summary>
    /// Clears the list, hides every card and sets the label back to 0.
    /// </summary>
    public void Reset()
    {
        List_EnchantMaterial.Clear();
        for (int i = 0; i < Cards.Length; i++)
        {
            Cards[i].gameObject.SetActive(false);
        }
        Text_MaterialNum.text = string.Format(strFormatMaterialNum, 0);
    }
}
