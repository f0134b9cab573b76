/*
 * Scrolling grid of clothes items in which each recycled row object shows cellPerItem costumes.
 * List_CurrentType can be built in three ways: from given inventory sequences, with equipped items
 * moved to the front; from fixed tutorial item indices with fresh instances; or by picking a
 * per-type list that MakeCostumeList prepares from the player's clothes. SetItem cuts the current
 * list into rows of cellPerItem and pads the last row with nulls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent_CostumeManage : UIWrapContent
{
	/// <summary>
	/// Keyed by clothes_type_cd, and key 0 holds every listed item. MakeCostumeList also makes sure
	/// keys 0 to 5 exist.
	/// </summary>
	private Dictionary<int, List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>>> Dic_InvenToType = new Dictionary<int, List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>>>();
	private List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>> List_CurrentType = new List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>>();

	public int cur_clothes_type = 2;

	/// <summary>
	/// Costumes per row. It is also the divisor for the row ranges, so it must be at least 1.
	/// </summary>
	int cellPerItem = 1;

	int[] tuto_costume_index_guy={22001,22008,24014};
	int[] tuto_costume_index_girl={12005,12017,14001};


	void Start ()
	{
		onInitializeItem = SetItem;
		base.Start();
	}
	
	public void UpdateList(List<long> seqsList, int itemCountPerCell ) {
		
		List_CurrentType.Clear();
		cellPerItem=itemCountPerCell;
		
		for (int i=0; i<seqsList.Count; ++i) {

			long seq = seqsList[i];

			Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> item = CommonDataCenter.m_Inventory.GetClothesItem( seq );
			
			// Only non-base clothes whose user_type is 0 get listed.
			if( item != null && item.info.is_base_clothes==0 && item.info.user_type==0)
			{
				bool isEquipped = false;

				Shared.CharacterInstanceDetail charDetail = CommonDataCenter.GetCharacterDetail();
				for( int j = 0; j<charDetail.costume_item_list.Count; ++j )
				{
					if( item.instance.item_seq == charDetail.costume_item_list[j].item_seq)
					{
						isEquipped = true;
						break;
					}
				}
				
				// An equipped item is put at the front, so with inputs A (equipped), B and C
				// (equipped) the result is C, A, B.
				if( isEquipped == true && List_CurrentType.Count != 0 )
				{
					List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>> tempList = new List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>>();
					tempList.Add(item);
					foreach(Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> listedItem in List_CurrentType )
					{
						tempList.Add(listedItem);
					}
					List_CurrentType.Clear();
					// After UpdateList(type), List_CurrentType is the same object as a dictionary
					// entry, so the Clear calls here empty that entry too.
					List_CurrentType = tempList;
				}
				else
				{
					List_CurrentType.Add(item);
				}
			}
		}
		// The range counts rows, not items: 7 items at 3 per row give minIndex -2, so rows 0 to 2
		// are shown through the absolute value.
		minIndex = -(List_CurrentType.Count / cellPerItem );
		maxIndex = 0;
		
		Reset (true);
	}


	public void UpdateList_Toturial(int itemCountPerCell ) {
	
		int[] tuto;
		// The default guy code picks one index set, and every other character code uses the other
		// set.
		if(CommonDataCenter.m_characterCustomize.char_cd==Shared.CharacterCode.DEFAULT_GUY)
		{
			tuto=tuto_costume_index_guy;
		}
		else
		{
			tuto=tuto_costume_index_girl;
		}
		
		cellPerItem=itemCountPerCell;
		
		List_CurrentType.Clear();

		for (int i=0; i<tuto.Length; ++i) 
		{
			Shared.Global_ClothesItemInfo costume = Shared.Global_ClothesItemTable.GetItemInfo(tuto[i]);
			
			if(costume == null) continue;
			
			// The instance carries only item_index, so these tutorial items exist only in the
			// list.
			Shared.Global_ClothesItemInstance seq = new global::Shared.Global_ClothesItemInstance();
			
			seq.item_index = costume.item_index;
			
			Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> item = new Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>(costume, seq);
			
			List_CurrentType.Add( item );
		}
		minIndex = -(List_CurrentType.Count / cellPerItem );
		maxIndex = 0;
		
		Reset (true);
	}

	public void UpdateList(int clothes_type, bool updateList = false){
		
		if (updateList) {
			MakeCostumeList();
		}
		
		cur_clothes_type = clothes_type;
		
		// An unknown type keeps whatever list was current before.
		if( Dic_InvenToType.ContainsKey(cur_clothes_type) )
			List_CurrentType = Dic_InvenToType[cur_clothes_type];
		
		// This path counts items rather than rows and uses a positive range, while SetItem still
		// reads cellPerItem items for each index.
		minIndex = 0;
		maxIndex = (List_CurrentType.Count-1);

		Reset (true);
	}

	public void MakeCostumeList()
	{
		Dic_InvenToType.Clear();
		Dic_InvenToType.Add(0, new List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>>());

		List<long> PlayerItemSeqs = CommonDataCenter.m_Inventory.GetPlayerClothesItems();
		for( int i = 0; i < PlayerItemSeqs.Count; ++i )
		{
			long itemSeq = PlayerItemSeqs[i];
			Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> item = CommonDataCenter.m_Inventory.GetClothesItem(itemSeq);

			// Items whose enchant_pattern_index is 0 are left out of every list.
			if(item.info.enchant_pattern_index == 0) continue;

			if( Dic_InvenToType.ContainsKey(item.info.clothes_type_cd)==false)
			{
				Dic_InvenToType.Add(item.info.clothes_type_cd, new List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>>());
			}
			Dic_InvenToType[item.info.clothes_type_cd].Add(item);
			Dic_InvenToType[0].Add(item);
		}

		//list sorting
		for (int i=0; i<6; i++) {
			if( Dic_InvenToType.ContainsKey(i) == false)
			{
				Dic_InvenToType.Add(i, new List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>>());
			}
			else
			{
				List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>> List_Target = Dic_InvenToType[i];
				List_Target.Sort((item1,item2) => {
					if(item2.info.grade_cd.CompareTo(item1.info.grade_cd)!=0)
					{
						return item2.info.grade_cd.CompareTo(item1.info.grade_cd);
					}
					else if( item2.instance.enchant_level.CompareTo(item1.instance.enchant_level)!=0)
					{
						return item2.instance.enchant_level.CompareTo(item1.instance.enchant_level);
					}
					return item1.info.item_index.CompareTo(item2.info.item_index);
				});
			}
		}
	}
	
	private void SetItem(GameObject go, int wrapIndex, int realIndex)
	{
		int rowIndex = Mathf.Abs(realIndex);
		
		// The row count is Count / cellPerItem + 1, which matches the ranges set by the UpdateList
		// overloads.
		if (rowIndex < 0 || rowIndex >=  List_CurrentType.Count / cellPerItem + 1 || List_CurrentType.Count == 0) {
			go.SetActive (false);
			return;
		}
		// will show Item soon
		go.SetActive (true);
		
		// get Item Slot
		var slot = go.GetComponent<Slot_CostumeManage> ();
		if (null == slot)
						return;

		List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>> costumeList = new List<Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance>>();

		for (int i=0; i<cellPerItem; ++i) {
						Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> costume = null;
						// For example, row 2 at 3 per row reads items 6, 7 and 8; positions past
						// the end stay null and go to InitSlot as empty cells.
						int itemIndex =cellPerItem * rowIndex + i;
						if(itemIndex<List_CurrentType.Count)
						{
							costume=List_CurrentType[cellPerItem * rowIndex + i] ;
						}

						costumeList.Add(costume);
		}

		slot.InitSlot (costumeList);
	}
}
