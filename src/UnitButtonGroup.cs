/*
 * Radio group for unit buttons in which only one can be selected: after Awake runs InitButtons, a
 * set startingState selects button 0 and deselects the others. SelectButton and SetButton both
 * clear every Btn_Base first and then select one button, so only that button stays selected if it
 * has a Btn_Base; SetButton returns without change for an index below 0 or at least
 * buttons.Length.
 */
using UnityEngine;

public class UnitButtonGroup : RadioButton
{
	void Awake()
	{
		InitButtons();
		SetStartState();
	}
	
	void SetStartState()
	{
		if( startingState == true )
		{
			for( int i = 0; i < buttons.Length; i++ )
			{
				Btn_Base btnBase = buttons[i].GetComponent<Btn_Base>();

				if( btnBase == null )
					continue;
				
				// 초기값에서는 야드로 선택하도록 한다.
				if( i < 1 ) 
				{
					btnBase.SelectButton();
				}
				else
				{
					btnBase.DeselectButton();
				}
			}
		}
	}
	
	// 버튼 간 선택 Grouping이 있는 버튼
	// 오직 하나만 선택할 수 있도록 해준다.
	public override void SelectButton(UIButton select_button)
	{
		DeactiveAllButton();
		
		Btn_Base clickedButton = select_button.GetComponent<Btn_Base>();
		if( clickedButton != null )
		{
			clickedButton.SelectButton();
		}
	}
	
	public override void SetButton(int index)
	{
		if (index < 0 || buttons.Length <= index)
			return;
		
		DeactiveAllButton();
		
		Btn_Base button = buttons[index].GetComponent<Btn_Base>();
		if( button != null )
		{
			button.SelectButton();
		}
	}
	
	// 전체 속성을 비활성화 상태로 만들어준다.
	public override void DeactiveAllButton()
	{
		for( int i = 0; i < buttons.Length; i++ )
		{
			Btn_Base btnBase = buttons[i].GetComponent<Btn_Base>();
			if( btnBase != null )
			{
				btnBase.DeselectButton();
			}
		}
	}
}
