/*
 * Start registers SetItem as the item callback before running the base setup. UpdateList fixes the
 * index range to the single index 0 and resets the layout.
 */
using UnityEngine;

public class UIWrapContent_RouletteList : UIWrapContent {

    public ShopCostume_RoulettePick RoulettePick;
    public UILabel Text_RemainTime;

    public int targetIndex = 24043;

    bool isBreak = true;

	void Start()
	{
		MakeCostumeList();

		onInitializeItem = SetItem;
		base.Start();
	}

	public void MakeCostumeList()
	{
	}
    
	public void UpdateList()
	{
        minIndex = 0;
        maxIndex = 0;

		Reset();
	}

	void SetItem(GameObject go, int wrapIndex, int realIndex)
	{
		CostumeCard cc = go.GetComponent<CostumeCard>();
		if (cc == null) return;
	}	

}
