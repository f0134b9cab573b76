/*
 * Groups items from the global clothes table by clothes_type_cd, with key 0 collecting every
 * listed item, and sorts each group by grade. One group at a time is shown in wrapped rows of four
 * cards. UpdateList selects a group, moves an owned item to its front and resets the scroll range.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class UIWrapContent_CostumeList : UIWrapContent {

	Dictionary<int, List<Global_ClothesItemInfo>> Dic_InvenToType = new Dictionary<int, List<Global_ClothesItemInfo>>();
	List<Global_ClothesItemInfo>	List_CurrentType = new List<Global_ClothesItemInfo>();

	int cur_clothes_type = 2;
	readonly int MAX_CONTAIN_COUNT = 4;

	void Start()
	{
		MakeCostumeList(true);

		if ( Dic_InvenToType.ContainsKey(cur_clothes_type) )
		{
			List_CurrentType = Dic_InvenToType[cur_clothes_type];
		}

		onInitializeItem = SetItem;
		base.Start();
	}

	public void MakeCostumeList(bool isUp)
	{
		Dic_InvenToType.Clear();
		Dic_InvenToType.Add( 0, new List<Global_ClothesItemInfo>() );

		Dictionary<int,Global_ClothesItemInfo> staticClothesItemTable = Global_ClothesItemTable.GetAllItemInfo();
        foreach(Global_ClothesItemInfo item in staticClothesItemTable.Values)
        {
			if( !Dic_InvenToType.ContainsKey( item.clothes_type_cd ) ) Dic_InvenToType.Add( item.clothes_type_cd , new List<Global_ClothesItemInfo>() );	

			// An item is listed only if its list_up_weight is positive and its gender differs from
			// the current character's index modulo 10. Types with no such item still get an empty
			// group.
			if(item.list_up_weight>0 && CommonDataCenter.m_currentCharacterInstance.character.index%10 != item.gender)
			{
				Dic_InvenToType[ item.clothes_type_cd ].Add(item);
				Dic_InvenToType[ 0 ].Add(item);
			}
		}

		// Only keys 0 to 5 are sorted. Equal grade_cd values order by ascending item_index;
		// otherwise isUp puts the highest grade first and false puts the lowest first.
		for( int n = 0 ; n<6 ; n++ )
		{
			if( Dic_InvenToType.ContainsKey( n ) )
			{
				List<Global_ClothesItemInfo> sortingList = Dic_InvenToType[ n ];
				sortingList.Sort((item1, item2)=>
				{
					int result = item2.grade_cd.CompareTo( item1.grade_cd  );
					
					if(result==0){
						return item1.item_index.CompareTo(item2.item_index);
					}
					else if(isUp) return result;
					else return item1.grade_cd.CompareTo( item2.grade_cd );
				});
			}
		}


		UpdateList( cur_clothes_type );
	}
    

	public void UpdateList(int clothes_type)
	{
		cur_clothes_type = clothes_type;
		// An unknown type leaves List_CurrentType pointing at the previously shown group.
		if( Dic_InvenToType.ContainsKey(cur_clothes_type) )
		{
			List_CurrentType = Dic_InvenToType[cur_clothes_type];
		}

		if(List_CurrentType.Count!=0)
			minIndex = -(List_CurrentType.Count / MAX_CONTAIN_COUNT) - 1;
		else
			minIndex = -1;
		maxIndex = 0;

		bool isOwing = false;
		int owedIndex = -1;
		
		CharacterInstanceDetail chInstance = CommonDataCenter.GetCharacterDetail();
		
		for(int index=0; index < List_CurrentType.Count; index ++)
		{
			for(int costumeIndex = 0; costumeIndex < chInstance.costume_item_list.Count; costumeIndex ++)
			{	
				if(List_CurrentType[index].item_index == chInstance.costume_item_list[costumeIndex].item_index)
				{
					isOwing = true;
					// The scan keeps going after a match, so owedIndex ends at the last list item
					// the character owns.
					owedIndex = index;
					break;
				}
			}
		}
			
		if(isOwing)
		{
			List<Global_ClothesItemInfo> tempList = new List<Global_ClothesItemInfo>();
			tempList.Add(List_CurrentType[owedIndex]);
			for(int index=0; index < List_CurrentType.Count; index ++)
			{
				if(index != owedIndex)
					tempList.Add(List_CurrentType[index]);
			}
			List_CurrentType.Clear();
			List_CurrentType = tempList;
			Dic_InvenToType[cur_clothes_type] = List_CurrentType;
		}
		
		Reset(true);
	}
	
	public void UpdateCurrentList()
	{
		UpdateList(cur_clothes_type);
	}

	void SetItem(GameObject go, int wrapIndex, int realIndex)
	{

		// A realIndex of -2 covers items 8 to 11. Slots past the end of the list are deactivated.
		int realStartIndex = Mathf.Abs(realIndex) * MAX_CONTAIN_COUNT ;
		if(realStartIndex < 0)
		{
			return;
		}
				
		Container_CostumeCard cc = go.GetComponent<Container_CostumeCard>();
		if (cc == null) return;

		for( int n = 0 ; n < MAX_CONTAIN_COUNT ; n++ )
		{
			if(realStartIndex+n < List_CurrentType.Count)
			{
				int realStartItemIndex = realStartIndex+n ; 

				var costume_item_info = List_CurrentType[realStartItemIndex];

				cc.SetCard(costume_item_info, n);
				cc.ActiveSlot(n, true);
			}
			else
			{				
				cc.ActiveSlot(n, false);
			}
		}
	}	
}
