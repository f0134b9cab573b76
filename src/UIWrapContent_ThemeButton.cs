/*
 * Feeds a wrap-content scroller with theme buttons built from the stage table. The list leaves out
 * index 910000. Each visible slot shows its theme and is highlighted when it matches the selected
 * theme index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIWrapContent_ThemeButton : UIWrapContent
{
	int m_select_theme_index;

	List < Shared.StageThemeInfo > List_ThemeInfo = new List<Shared.StageThemeInfo>();
	
	void Start()
	{
		MakeThemeInfo ();
		// Start needs at least one theme. The first one is selected by default.
		m_select_theme_index = List_ThemeInfo[ 0 ].index;
		this.minIndex = 0;
		this.maxIndex = List_ThemeInfo.Count-1;
		this.onInitializeItem = SetItem;
		base.Start();
	}

	public void MakeThemeInfo()
	{
		Dictionary < int, Shared.StageThemeInfo> theme_info = Shared.Global_StageTable.Instance.GetWholeInfo ();
		List_ThemeInfo = theme_info.Values.ToList ();
		for ( int i = 0; i < List_ThemeInfo.Count; i++ )
		{
			Shared.StageThemeInfo info = List_ThemeInfo[ i ];
			if ( info.index == 910000 )
			{
				List_ThemeInfo.Remove ( info );
			}
		}
	}
	
	public void UpdateList( int select_theme_index )
	{
		m_select_theme_index = select_theme_index;
		this.minIndex = 0;
		this.maxIndex = List_ThemeInfo.Count-1;
		// Rebuilds the visible items so the new selection highlight is applied.
		Reset(false);
	}
		
	void SetItem(GameObject go, int wrapIndex, int realIndex)
	{
		// realIndex can be negative, so its absolute value is used. Slots past the list end are
		// left untouched.
		int index = Mathf.Abs(realIndex);
		if ( index < 0 || List_ThemeInfo.Count <= index )
		{
			return;
		}

		Btn_Theme btn = go.GetComponent<Btn_Theme>();
		if ( btn == null )
		{
			return;
		}

		Shared.StageThemeInfo info = List_ThemeInfo[ index ];
		if ( info.index == 910000 )
		{
			go.SetActive(false);
		}
		else
		{
			go.SetActive(true);
		}
		
		btn.SetButton ( info );
		if ( m_select_theme_index == info.index )
		{
			btn.SelectButton ( true );
		}
		else
		{
			btn.SelectButton ( false );
		}
	}
}
