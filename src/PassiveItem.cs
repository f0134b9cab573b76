/*
 * Shows which passive items the player has bought, for four fixed item indexes, and plays short
 * effects for them. Init reads the used passive slots from CommonDataCenter, decides which of the
 * four icons to show, and sets the starting stage of the effect sequence. Update then steps
 * through that sequence every 0.5 s. On the first shot the sequence plays the intro effects; then
 * it plays the use effects for the first slot and for the one-more slot.
 */
using UnityEngine;

public class PassiveItem : MonoBehaviour 
{
	public UISprite[] Sprite_PassiveItems;
	public GameObject[] m_EffectPassiveItems;
	public GameObject[] m_UseEffectPassiveItems;
	/// <summary>
	/// Stage of the effect sequence: 0 means idle, 1 means the intro effects are showing, 2 to 5
	/// are the steps around the use effects.
	/// </summary>
	public int m_EffectState;

	private readonly string[] strPassiveItemsOn = {"item01", "item02", "item03", "item04"};
	private readonly string[] strPassiveItemsOff = {"item01_off", "item02_off", "item03_off", "item04_off"};
	
    private bool[] isBuyItem = new bool[4];
	private float m_effectStartTime;
	private bool isUseOneMoreItem = false;
	
	private readonly float fEffectTime = 0.5f;
	
	/// <summary>
	/// The item index at position i belongs to icon slot i, so 100 is slot 0 and 103 is slot 3.
	/// </summary>
	private readonly int[] indexList = {100,101,102,103};

	/// <summary>
	/// Set only in Init and never cleared, so the intro effect plays at most once for each instance
	/// of this component.
	/// </summary>
	private bool isFirstEffectPlay = false;

	public void SetOneMoreItem()
	{
		isUseOneMoreItem = true;
	}

	public void SetActive(bool active)
	{
		// The panel is never shown in stage mode, even when active is true.
		if(active && CommonDataCenter.GameMode != Shared.eGameMode.StageModeGame)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void Init()
    {
		SetActive(true);

		// 아이템 초기화
        for (int i = 0; i < isBuyItem.Length; ++i)
        {
            isBuyItem[i] = false;
        }

        for (int i = 0; i < Sprite_PassiveItems.Length; ++i)
        {
            Sprite_PassiveItems[i].gameObject.SetActive(false);
        }

		foreach (Shared.KeyValueT2<int, Shared.PassiveSlotInfo> passiveItem in CommonDataCenter.m_passiveSlotInfo) 
		{
			for(int i = 0 ; i < indexList.Length ; ++i)
			{
				if(indexList[i] == passiveItem.Value.item_index)
				{
					// Slots not in use are skipped, so their icons stay hidden.
					if(!passiveItem.Value.slot_used)
						continue;
					
					isBuyItem[i] = true;
					
					if(passiveItem.Value.item_index == 102 || passiveItem.Value.item_index == 101)
					{
						Sprite_PassiveItems[i].spriteName = strPassiveItemsOn[i];
					}
					else if(passiveItem.Value.item_index == 100)
					{
						// Item 100 counts as owned only on the first shot.
						isBuyItem[i] = GameManager.shot_number == 1 ? true : false;
						Sprite_PassiveItems[i].spriteName = strPassiveItemsOn[i];
					}
					else
					{
						Sprite_PassiveItems[i].spriteName = 
							isUseOneMoreItem ? strPassiveItemsOn[i] :  
							(passiveItem.Value.slot_used) ? strPassiveItemsOn[i] : strPassiveItemsOff[i];
					}

					Sprite_PassiveItems[i].MakePixelPerfect();
				}
			}
		}

        for (int i = 0; i < Sprite_PassiveItems.Length; ++i )
        {
            if (isBuyItem[i] == false)
                Sprite_PassiveItems[i].gameObject.SetActive(false);
        }

		// The one-more item shows slot 3 even if no passive slot holds item 103.
		if(isUseOneMoreItem)
		{
			isBuyItem[3] = true;
			Sprite_PassiveItems[3].spriteName = strPassiveItemsOn[3];
			Sprite_PassiveItems[3].gameObject.SetActive(true);
		}

		// On the first shot, the intro effects are shown in place of the icons, which Update swaps
		// back after 0.5 s. Otherwise the icons are shown at once, and the sequence starts at
		// stage 2.
		if(GameManager.shot_number == 1 && !isFirstEffectPlay)
		{
			isFirstEffectPlay = true;
        	m_EffectState = 1;
			m_effectStartTime = 0f;

			for(int i = 0 ; i < 4 ; ++i)
			{
				if(isBuyItem[i] == true)
					m_EffectPassiveItems[i].gameObject.SetActive(true);
			}
		}
		else
		{
			m_EffectState = 2;
			m_effectStartTime = 0f;
			
			for(int i = 0 ; i < 4 ; ++i)
			{
				Sprite_PassiveItems[i].gameObject.SetActive(isBuyItem[i]);
			}
		}
    }

    void Update()
    {
        if (m_EffectState != 0)
        {
			// Each stage lasts just over fEffectTime. Starting at stage 1, the use effects appear
			// after about 1.5 s and are removed after about 2.5 s. Starting at stage 2, they
			// appear after about 1.0 s and are removed after about 2.0 s.
			m_effectStartTime += Time.deltaTime;
			if(m_effectStartTime > fEffectTime)
			{
				m_effectStartTime = 0f;
				
				if( m_EffectState == 1 )
				{
					for(int i = 0 ; i < 4 ; ++i)
					{
						m_EffectPassiveItems[i].gameObject.SetActive(false);
						Sprite_PassiveItems[i].gameObject.SetActive(isBuyItem[i]);
					}
					m_EffectState = 2;
				}
				else if( m_EffectState == 2 )
				{
					m_EffectState = 3;
				}
				else if( m_EffectState == 3 )
				{
					if(isBuyItem[0] && GameManager.shot_number == 1)
					{
						// The icon of slot 0 is hidden while its use effect plays and is not shown
						// again in this method.
						Sprite_PassiveItems[0].gameObject.SetActive(false);
						m_UseEffectPassiveItems[0].gameObject.SetActive(true);
					}
					
					if(isUseOneMoreItem)
					{
						Sprite_PassiveItems[3].gameObject.SetActive(false);
						m_UseEffectPassiveItems[3].gameObject.SetActive(true);
					}
					m_EffectState = 4;
				}
				else if( m_EffectState == 4 )
				{
					m_EffectState = 5;
				}
				else if( m_EffectState == 5 )
				{
					if(isBuyItem[0] && GameManager.shot_number == 1)
					{
						m_UseEffectPassiveItems[0].gameObject.SetActive(false);
					}
					
					if(isUseOneMoreItem)
					{
						m_UseEffectPassiveItems[3].gameObject.SetActive(false);
						// The one-more flag is used up here, so a later Init no longer forces slot
						// 3.
						isUseOneMoreItem = false;
					}
					m_effectStartTime = 0f;
					m_EffectState = 0;			
				}
			}
        }
    }
}
