/*
 * Keeps one quality button selected at a time: Awake prepares the buttons and, if startingState is
 * set, selects index 0 and deselects the rest. SelectButton and SetButton deselect every button
 * first, then select the chosen one; buttons without a Btn_Base are skipped, and SetButton ignores
 * indices outside 0 to buttons.Length - 1.
 */
using UnityEngine;

public class QualityButtonGroup : RadioButton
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
