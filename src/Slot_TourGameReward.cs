/*
 * Draws one reward tier row. The rank text and left icon with count come from the main reward; the
 * right icon with count comes from the optional sub reward and is hidden when there is none.
 */
using UnityEngine;

public class Slot_TourGameReward : MonoBehaviour {

	public UILabel					Label_Rank;

	public UISprite					Sprite_RewardItem_Left;
	public UISprite					Sprite_RewardItem_Right;

	public UILabel					Label_RewardCount_Left;
	public UILabel					Label_RewardCount_Right;

	private Shared.Global_TourRankingReward_Info leftInfo = null;
	private Shared.Global_TourRankingReward_Info rightInfo = null;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	public void SetInfo( Shared.Global_TourRankingReward_Info mainInfo, Shared.Global_TourRankingReward_Info subInfo = null)
	{
		this.leftInfo = mainInfo;
		this.rightInfo = subInfo;
		
		// With a null main reward, both fields are set to null but nothing is redrawn, so a reused
		// slot keeps its previous text and icons.
		if( leftInfo == null ) return;
		
		this.Label_Rank.text = NSUtils.ToStringRankType(mainInfo);

		this.Sprite_RewardItem_Left.spriteName = NSUtils.GetSpriteName_TypeIconSmall( leftInfo.reward_item_index );
		this.Sprite_RewardItem_Left.MakePixelPerfect();
		// Quantities use group separators, so 1500 shows as X 1,500.
		this.Label_RewardCount_Left.text = string.Format("X {0:N0}", leftInfo.reward_item_qty );
		
		if( rightInfo != null )
		{
			// The right-hand items are activated before filling, because an earlier call without a
			// sub reward may have hidden them.
			this.Sprite_RewardItem_Right.gameObject.SetActive(true);
			this.Label_RewardCount_Right.gameObject.SetActive(true);
			
			this.Sprite_RewardItem_Right.spriteName = NSUtils.GetSpriteName_TypeIconSmall( rightInfo.reward_item_index );
			this.Sprite_RewardItem_Right.MakePixelPerfect();
			this.Label_RewardCount_Right.text = string.Format("X {0:N0}", rightInfo.reward_item_qty );
		}
		else
		{
			this.Sprite_RewardItem_Right.gameObject.SetActive(false);
			this.Label_RewardCount_Right.gameObject.SetActive(false);		
		}

	}
}
