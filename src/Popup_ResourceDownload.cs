/*
 * Lists every eligible stage theme as a download row and runs one queued map download at a time on
 * behalf of whichever row asks. A row passes in its own queue of map indices, and the popup stores
 * that same queue object. Each completed request dequeues and requests the next map, so the row
 * can follow progress by watching the shrinking count. A null queue means "idle": pausing stops
 * the chain between requests, cancelling or finishing clears the queue, and closing is diverted
 * into the pause dialog while a download is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shared;

public class Popup_ResourceDownload : MonoBehaviour 
{
	public ResourceDown_Item item;
	public UITable parent;

	/// <summary>
	/// Holds the requesting row's queue itself rather than a copy, so each Dequeue here also lowers
	/// the row's count; null whenever no download is active.
	/// </summary>
	Queue<int> download_map_list;
	bool is_paused = false;
	bool isInit = false;
	bool isExit = false;

//─────────────────────────────────────────────────────────────

	void OnEnable()
	{
		// Cleared so that the end of the opening tween does not hide the popup through
		// FinishTweenScale.
		isExit = false;
		//-------------------------------------
		this.gameObject.GetComponent<TweenScale>().PlayForward();
		this.gameObject.GetComponent<TweenAlpha>().PlayForward();
		
		this.gameObject.GetComponent<TweenScale>().enabled = true;
		this.gameObject.GetComponent<TweenAlpha>().enabled = true;
		
		// Rewinds both tweens so each activation replays the opening animation from its start.
		this.gameObject.GetComponent<TweenScale>().ResetToBeginning();
		this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
	}

	public void Activate ()
	{
		// Rows are built only on the first activation; later activations reuse them and their
		// download state.
		if ( !isInit )
		{
			Init();

			isInit = true;
		}

		this.gameObject.SetActive( true );
	}

	void Init ()
	{
		Dictionary<int, StageThemeInfo> wholeInfo = ThreadSafeSingleton<Global_StageTable>.Instance.GetWholeInfo ();
		foreach ( var itemData in wholeInfo.Values )
		{
			int output = GlobalStageModeData.get_gameidx_number ( itemData.index, GlobalStageModeData.StageGameDigit.THEME);
			// Themes whose theme digit is 90 or above, or exactly 16, get no row.
			if ( output >= 90 || output == 16 )
				continue;

			ResourceDown_Item newItem = Instantiate ( item ) as ResourceDown_Item;
			newItem.transform.parent = parent.gameObject.transform;
			// Reparenting keeps the world scale, so the local scale is reset to keep the row at
			// its prefab size.
			newItem.transform.localScale = Vector3.one;

			newItem.Init ( itemData, this );
		}

		parent.Reposition ();
	}

	public bool Download_Map ( ref Queue<int> map_list, bool is_restart = false )
	{
		// Only one download may run; a restart bypasses this check because the queue is
		// deliberately still set while paused.
		if ( is_restart == false && download_map_list != null ) 
		{
			// 이미 진행중
			PopupManager.ViewPopup1( Localization.Get ( "STAGE_RESOURCE_DOWNLOADING" ) );
			return false;
		}

		download_map_list = map_list;

		// Precondition: the queue is non-empty, since Dequeue throws on an empty queue; the
		// callers only call with pending maps.
		int map_index = download_map_list.Dequeue ();
		GlobalMapInfo map_info = Global_MapTable.GetGlobalMapInfo ( map_index );

		// Checked after the dequeue. With 1 map queued, 0 remain, so that request ends the chain
		// in Download_Map_Finished; otherwise it chains to Download_Map_Continue.
		if ( get_remained_map_num () == 0 )
		{
			ResourceManager.RequestResource_Ground ( map_info, Download_Map_Finished, 1 );
		}
		else
		{
			ResourceManager.RequestResource_Ground ( map_info, Download_Map_Continue, 1 );
		}

		return true;
	}

	public void Download_Map_Continue ( ResourceResponse response )
	{
		// Also covers a cancel during an in-flight request: the queue is then null, so the late
		// callback does nothing.
		if ( get_remained_map_num () == 0 ) 
		{
			return;
		}

		// While paused the chain stops here without dequeuing, leaving the remaining maps for
		// Download_Map_ReStart.
		if ( is_paused )
			return;

		int map_index = download_map_list.Dequeue ();
		GlobalMapInfo map_info = Global_MapTable.GetGlobalMapInfo ( map_index );

		if ( get_remained_map_num () == 0 )
		{
			ResourceManager.RequestResource_Ground ( map_info, Download_Map_Finished, 1 );
		}
		else
		{
			ResourceManager.RequestResource_Ground ( map_info, Download_Map_Continue, 1 );
		}
	}

	public void Download_Map_Pause ()
	{
		is_paused = true;
		PopupManager.ViewPopup2(Localization.Get("STAGE_RESOURCE_CANCLE"), Download_Map_Cancle, Download_Map_ReStart );
	}

	public void Download_Map_ReStart ()
	{
		is_paused = false;
		if ( get_remained_map_num () == 0 )
			return;
		// Reuses the stored queue and passes true to skip the "already downloading" guard.
		Download_Map ( ref download_map_list, true );
	}

	public void Download_Map_Finished ( ResourceResponse response )
	{
		// Nulling the queue makes get_remained_map_num return 0, which the row's Update reads as
		// the end of the download.
		download_map_list = null;
		PopupManager.ViewPopup1( Localization.Get ( "STAGE_RESOURCE_FINISH" ) );
	}

	public void Download_Map_Cancle ()
	{
		download_map_list = null;
		PopupManager.ViewPopup1( Localization.Get ( "STAGE_RESOURCE_CANCLED" ) );
	}

	public int get_remained_map_num ()
	{
		if ( download_map_list == null )
			return 0;

		return download_map_list.Count;
	}

	public void OnBtn_Close ()
	{
		SoundManager.PlayEffectSound ( eEffectSound.BASIC_BUTTON, 0.0F );

		// During a download, Close opens the pause dialog (cancel or resume) instead of closing.
		if ( download_map_list != null ) 
		{
			Download_Map_Pause ();
			return;
		}

		// 종료연출
		isExit = true;
		this.gameObject.GetComponent<TweenScale>().PlayReverse();
		this.gameObject.GetComponent<TweenAlpha>().PlayReverse();	
	}

	public void FinishTweenScale()
	{
		// Tween completion also happens after the opening animation; only a close request may
		// deactivate the popup.
		if( true == isExit )
		{
			this.gameObject.SetActive(false);
			isExit = false;
		}
	}
}
