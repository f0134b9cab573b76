/*
 * Lays out costume cards four to a row in a wrapping list for the enchant menu, marking each card
 * as the enchant target, a numbered material or in use. UpdateList rebuilds the list from the
 * player inventory when asked, keeps the chosen target and material seqs, sets the row range and
 * redraws. UpdateList_Tuto fills the same list from item table entries instead of the inventory.
 * SetItem then reads the list and those seqs to fill each row, and the sortState setter re-sorts
 * the current list and redraws without reloading it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;

public class UIWrapContent_EnchantCostume : UIWrapContent
{
	/// <summary>
	/// SortList has no case for MAX, so choosing it leaves the current order unchanged.
	/// </summary>
	public enum eSortState
	{
		CREATE_TIME,		//접수 순
		HIGH_GRADE,			//품종 순
		LOW_GRADE,
		MAX
	}

	private eSortState m_state = eSortState.CREATE_TIME;
	/// <summary>
	/// Setting this sorts the list already held and redraws with the stored target and materials;
	/// it passes reset false, so the inventory is not read again.
	/// </summary>
	public eSortState sortState
	{
		set
		{
			m_state = value;
			SortList( m_state );
			UpdateList( target_costume_seq, material_costume_seq, false );
		}
		get { return m_state; }
	}

    /// <summary>
    /// SetItem marks the card whose item_seq matches this as TARGET, and it applies IN_USE marks
    /// only when this is non-zero.
    /// </summary>
    long target_costume_seq;                        // 강화 대상 코스튬
    List<long> material_costume_seq = new List<long>();	 // 강화 재료 코스튬

	private List<InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>> m_ClothesItem_list = new List<InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>>();

    /// <summary>
    /// Holds the item_seqs of the costumes in the character's costume_item_list, refilled on each
    /// inventory rebuild and used by SetItem for IN_USE marks.
    /// </summary>
    List<long> equip_costume_list = new List<long>();

    /// <summary>
    /// Used both to turn the item count into a row count and to turn a row number into its first
    /// list index.
    /// </summary>
    readonly private int MAX_CONTAIN_CARD = 4; // a container per row.

    /// <summary>
    /// Item table indices used by UpdateList_Tuto, with the guy or girl value picked by character
    /// code.
    /// </summary>
    int tuto_costume_index_guy = 22008;
    int tuto_costume_index_girl = 12017;

    int tuto_material_start_index_guy = 22017;
    int tuto_material_start_index_girl = 12019;

    int MAX_TUTO_COSTUME_NUM = 4;

	new void Start()
	{
		// The callback is assigned before base.Start runs, so it is already in place during the
		// base setup.
		onInitializeItem = SetItem;

		base.Start();
	}

	/// <summary>
	/// Keeps only items the inventory resolves that have is_base_clothes and user_type both equal
	/// to 0, then applies the current sort.
	/// </summary>
	void GetMyCostumeList()
	{
		m_ClothesItem_list.Clear();

		var list = CommonDataCenter.m_Inventory.GetPlayerClothesItems();
		var costume_list = CommonDataCenter.GetCharacterDetail().costume_item_list;
        equip_costume_list.Clear();
        for (int i = 0; i < costume_list.Count; ++i)
        {
            equip_costume_list.Add(costume_list[i].item_seq);
        }

		for(int i=0; i< list.Count; ++i)
		{	InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item = CommonDataCenter.m_Inventory.GetClothesItem(list[i]);

			if(item != null && item.info.is_base_clothes == 0 && item.info.user_type == 0)
			{
				m_ClothesItem_list.Add(item);
			}
		}

		SortList( m_state);
	}

	void SortList( eSortState state )
	{
		switch(state)
		{
        case eSortState.CREATE_TIME: OrderByTime(); break;
        case eSortState.HIGH_GRADE: OrderByHighGrade(); break;
        case eSortState.LOW_GRADE: OrderByLowGrade(); break;
		}
	}


    //접수순 정렬.
    void OrderByTime()
    {
        // Lists with zero or one item need no sorting.
        if (null == m_ClothesItem_list || m_ClothesItem_list.Count < 2) return;

        m_ClothesItem_list.Sort(delegate(InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item1, InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item2)
        {
            // Sorts by create_time ascending, and item_seq breaks ties so that equal times still
            // get a fixed order.
            if (item1.instance.create_time.CompareTo(item2.instance.create_time) == 0)
            {
                return item1.instance.item_seq.CompareTo(item2.instance.item_seq);
            }
            return item1.instance.create_time.CompareTo(item2.instance.create_time);
        });
    }

    //상위등급순 정렬.
    void OrderByHighGrade()
    {
        if (null == m_ClothesItem_list || m_ClothesItem_list.Count < 2) return;

        m_ClothesItem_list.Sort(delegate(InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item1, InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item2)
        {
            // Sorts by grade_cd ascending, with ties ordered by item_seq ascending.
            if (item1.info.grade_cd.CompareTo(item2.info.grade_cd) == 0)
            {
                return item1.instance.item_seq.CompareTo(item2.instance.item_seq);
            }
            return item1.info.grade_cd.CompareTo(item2.info.grade_cd);
        });
    }

    //하위등급순 정렬.
    void OrderByLowGrade()
    {
        if (null == m_ClothesItem_list || m_ClothesItem_list.Count < 2) return;

        m_ClothesItem_list.Sort((item1, item2) =>
            {
                // Swapping item2 and item1 gives descending grade_cd, while ties still fall back
                // to item_seq ascending.
                if (item2.info.grade_cd.CompareTo(item1.info.grade_cd) == 0)
                {
                    return item1.instance.item_seq.CompareTo(item2.instance.item_seq);
                }
                return item2.info.grade_cd.CompareTo(item1.info.grade_cd);
            });
    }

    /// <summary>
    /// 강화 메뉴 전용
    /// </summary>
    /// <param name="target_seq">강화의 주가 되는 코스튬의 item_seq.</param>
    /// <param name="material_seq">강화의 재료가 되는 코스튬의 item_seq'들.</param>
    /// <param name="reset">인벤토리로부터 전체를 재구축 할것인지에 대한 여부</param>
    public void UpdateList(long target_seq, List<long> material_seq, bool reset = false)
    {
        target_costume_seq = target_seq;
        // The caller's list is stored by reference rather than copied, so later changes to it show
        // up on the next redraw.
        material_costume_seq = material_seq;

        if (reset)
        {
            GetMyCostumeList();         //인벤토리로부터 재추출.
        }

        // The row range is taken from the list as rebuilt above.
        if (m_ClothesItem_list.Count != 0)
        {
            // With 9 items, 9 / 4 = 2 gives minIndex -3, so realIndex runs from -3 to 0. Slots
            // whose list index is 9 or more are deactivated in SetItem.
            minIndex = -(m_ClothesItem_list.Count / MAX_CONTAIN_CARD) - 1;
        }
        else
        {
            // An empty list still keeps a range of -1 to 0.
            minIndex = -1;
        }

        maxIndex = 0;

        Reset(false);
    }

    /// <summary>
    /// 강화 메뉴 전용 ( 튜토리얼 전용 강화때는 코스튬이 기본옷 들을 인식하지 못한다. )
    /// </summary>
    /// <param name="target_seq">강화의 주가 되는 코스튬의 item_seq.</param>
    /// <param name="material_seq">강화의 재료가 되는 코스튬의 item_seq'들.</param>
    /// <param name="reset">인벤토리로부터 전체를 재구축 할것인지에 대한 여부</param>
    public void UpdateList_Tuto(long target_seq, List<long> material_seq, bool reset = false)
    {
        int costume_index;

        // Any character code other than DEFAULT_GUY uses the girl indices.
        if (CommonDataCenter.m_characterCustomize.char_cd == CharacterCode.DEFAULT_GUY)
        {
            costume_index = tuto_costume_index_guy;
        }
        else
        {
            costume_index = tuto_costume_index_girl;
        }

        int start_index;

        if (CommonDataCenter.m_characterCustomize.char_cd == CharacterCode.DEFAULT_GUY)
        {
            start_index = tuto_material_start_index_guy;
        }
        else
        {
            start_index = tuto_material_start_index_girl;
        }

        m_ClothesItem_list.Clear();

        if (reset)
        {
            Global_ClothesItemInfo info = Global_ClothesItemTable.GetItemInfo(costume_index);
            Global_ClothesItemInstance _insitem = new Global_ClothesItemInstance();
            
            _insitem.item_index = info.item_index;
            // The item_seq values are made up here: 1 for the target and i + 2 for the materials.
            // Callers can pass these as target_seq and material_seq to get the matching marks.
            _insitem.item_seq = 1;
            InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item = new InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>(info, _insitem);
            m_ClothesItem_list.Add(item);
        }
        else
        {
            Global_ClothesItemInfo info = Global_ClothesItemTable.GetItemInfo(costume_index);
            if (info != null)
            {
                Global_ClothesItemInstance _insitem = new Global_ClothesItemInstance();
                _insitem.item_index = info.item_index;
                _insitem.item_seq = 1;
                InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item = new InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>(info, _insitem);
                m_ClothesItem_list.Add(item);
            }

            // For the girl start index 12019, indices 12019 through 12022 are looked up and given
            // item_seq 2 through 5.
            for (int i = 0; i < MAX_TUTO_COSTUME_NUM; i++)
            {
                Global_ClothesItemInfo info2 = Global_ClothesItemTable.GetItemInfo(start_index + i);
                
                if (info2 == null)
                {
                    continue;
                }

                Global_ClothesItemInstance _insitem2 = new Global_ClothesItemInstance();
                _insitem2.item_index = info2.item_index;
                _insitem2.item_seq = i + 2;
                InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item2 = new InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>(info2, _insitem2);
                m_ClothesItem_list.Add(item2);
            }

        }
        target_costume_seq = target_seq;
        material_costume_seq = material_seq;

        if (m_ClothesItem_list.Count != 0)
        {
            minIndex = -(m_ClothesItem_list.Count / MAX_CONTAIN_CARD) - 1;
        }
        else
        {
            minIndex = -1;
        }

        maxIndex = 0;

        Reset(false);
    }

    /// <summary>
    /// The absolute value of realIndex is the row number, so realIndex -2 gives index 8 and fills
    /// list items 8 through 11.
    /// </summary>
    void SetItem(GameObject go, int wrapIndex, int realIndex)
	{
		int index = Math.Abs(realIndex) * MAX_CONTAIN_CARD;
        Container_EnchantCostume container = go.GetComponent<Container_EnchantCostume>();

		if (null == container)
        {
            return;
        }

        {
            for (int i = 0; i < MAX_CONTAIN_CARD; ++i)
            {
                if (index + i < m_ClothesItem_list.Count)
                {
                    InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item = m_ClothesItem_list[(index + i)];
                    // Every card is first reset to NONE, and later SetCard calls override it. The
                    // target is checked first; otherwise each matching material gets its 1-based
                    // position j + 1.
                    container.SetCard(item.instance, i, Slot_EnchantCostume.eSlotEnchantState.NONE);
                    if (item.instance.item_seq == target_costume_seq)
                    {
                        container.SetCard(item.instance, i, Slot_EnchantCostume.eSlotEnchantState.TARGET);
                    }
                    else
                    {
                        for (int j = 0; j < material_costume_seq.Count; j++)
                        {
                            if (item.instance.item_seq == material_costume_seq[j])
                            {
                                container.SetCard(item.instance, i, Slot_EnchantCostume.eSlotEnchantState.MATERIAL, j + 1);
                            }
                        }

                        // The IN_USE check runs after the material check, so an equipped card that
                        // is also a material ends up marked IN_USE, but only once a target is set.
                        if (target_costume_seq != 0)
                        {
                            if (equip_costume_list.Contains(item.instance.item_seq))
                            {
                                container.SetCard(item.instance, i, Slot_EnchantCostume.eSlotEnchantState.IN_USE);
                            }
                        }
                    }
                    container.ActiveSlot(i, true);
                }
                else
                {
                    // Slots past the end of the list are hidden, which covers a partly filled last
                    // row and rows past the end of the list.
                    container.ActiveSlot(i, false);
                }
            }
        }
	}
}
