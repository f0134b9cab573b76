/*
 * One row of the download popup that works out which ground maps of a theme are missing or
 * outdated locally. On request, it checks the network and free space before handing its queue to
 * the popup. The popup dequeues from that shared queue as maps finish, and Update turns the
 * remaining count into a percentage until the popup reports nothing left. The download size is
 * measured once with HTTP HEAD requests and compared with free Android storage.
 */
using System.Net;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResourceDown_Item : MonoBehaviour
{
	public UILabel label_Name;
	public UISprite sprite_theme;
	public UILabel label_Percent;

	public UISprite sprite_Fill;
	public UISlider sprite_Gauge;

	int theme_idx;
	Popup_ResourceDownload parent;

	/// <summary>
	/// True when every map of the theme is present with a matching version.
	/// </summary>
	bool have_map = false;
	/// <summary>
	/// Number of distinct maps of the theme, the base of the progress percentage.
	/// </summary>
	int map_num = 0;
	bool is_downloading = false;
	readonly string map_addr = "resource/ground/{0}.hsd";
	/// <summary>
	/// Maps still to download; the popup dequeues from this same object during a download.
	/// </summary>
	Queue<int> map_down_list = new Queue<int>();

	/// <summary>
	/// Kept across calls so that maps sharing a model name are queued and counted only once.
	/// </summary>
	HashSet<string> model_name_list = new HashSet<string> ();

	/// <summary>
	/// -1 marks a size not measured yet; the file size is computed only once and then cached.
	/// </summary>
	float file_size = -1;
	float storage_size = -1;
//─────────────────────────────────────────────────────────────

	void Update ()
	{
		if ( is_downloading )
		{
			// Animates a spinner that wraps about every two seconds.
			sprite_Fill.fillAmount += Time.deltaTime * 0.5F;
			if ( sprite_Fill.fillAmount >= 1.0F )
				sprite_Fill.fillAmount = 0.0F;

			int count = map_down_list.Count;
			// Example: 4 maps with 1 still queued gives 1 - 1/4 = 0.75, shown as "75%".
			float percent = (1.0F - (float)count/map_num);
			label_Percent.text = ( (int)(percent*100) ) + "%";

			sprite_Gauge.value = percent;

			if ( parent.get_remained_map_num () == 0 )
			{
				is_downloading = false;

				// After a cancel the own queue still holds maps, so the row stays not downloaded.
				have_map = (count==0);
			}
		}
	}
//─────────────────────────────────────────────────────────────

	public void Init ( Shared.StageThemeInfo theme_info, Popup_ResourceDownload p )
	{
		parent = p;

		label_Name.text = Localization.Get ( theme_info.name_key );
		sprite_theme.spriteName = theme_info.img + "_2";
		sprite_theme.MakePixelPerfect ();

		have_map = check_map ( theme_info );
		if ( have_map )
		{
			if ( map_num == 0 )
			{
				sprite_Gauge.value = 0.0F;
				label_Percent.text = "0%";
			}
			else
			{
				sprite_Gauge.value = 100.0F;
				label_Percent.text = "100%";
			}
		}
		else
		{
			// Reached only with a non-empty queue, so map_num is at least 1 and the division is
			// safe.
			float percent = 1.0F-((float)map_down_list.Count/map_num);
			sprite_Gauge.value = percent;
			label_Percent.text = (int)(percent*100) + "%";
		}
	}

	bool check_map ( Shared.StageThemeInfo theme_info )
	{
		var map_list = get_theme_map_list ( theme_info.licence );

		for ( int i=0; i<map_list.Count; i++ )
		{
			int index = map_list[i];
			Shared.GlobalMapInfo map_info = Shared.Global_MapTable.GetGlobalMapInfo ( index );

			if ( map_info == null )
				continue;

			byte[] buffer = null;

			// A map is queued if its local file cannot be loaded or its version check fails.
			if ( !DataManager.LoadFile ( string.Format ( map_addr, map_info.modelName ), out buffer, false )
				|| !ResourceManager.IsVersionMatched ( buffer, map_info.modelName, Shared.eResourceGroup.Ground, false ) )
			{
				map_down_list.Enqueue ( index );
			}
		}

		return map_down_list.Count == 0;
	}

	List<int> get_theme_map_list ( Dictionary<int, Shared.StageLicenceInfo> licences )
	{
		List<int> map_list = new List<int> ();
		foreach ( var license in licences.Values )
		{
			foreach ( var step in license.step.Values )
			{
				for ( int i=0; i<step.map.Count; i++ )
				{
					int index = step.map[i];
					Shared.GlobalMapInfo map_info = Shared.Global_MapTable.GetGlobalMapInfo ( index );

					if ( map_info == null )
						continue;

					if ( !model_name_list.Contains ( map_info.modelName ) )
					{
						model_name_list.Add ( map_info.modelName );
						
						map_list.Add ( index );
					}
				}
			}
		}

		map_num = map_list.Count;

		return map_list;
	}
//─────────────────────────────────────────────────────────────

	public void OnBtn_Download ()
	{
		if ( is_downloading )
		{
			PopupManager.ViewPopup1 ( Localization.Get ( "STAGE_BUTTON_RESOURCE_DOWNLOADING" ) );
			return;
		}

		if ( have_map )
		{
			PopupManager.ViewPopup1 ( Localization.Get ( "STAGE_BUTTON_RESOURCE_ALREADY_DOWN" ) );
			return;
		}
		else if ( SingletonComponent<Social_Manager>.Instance.GetNetworkReachability () == NetworkReachability.NotReachable )
		{
			PopupManager.ViewPopup1 ( Localization.Get ( "ERR_NETWORK_FAIL" ) );
		}
		else
		{
			// The size is measured once; the queue only changes during a download, after which the
			// row no longer asks.
			if ( file_size < 0 )
				file_size = Get_file_size ();

			storage_size = Get_storage_size ();
			if ( storage_size < file_size )
			{
				PopupManager.ViewPopup1 ( Localization.Get ( "STAGE_BUTTON_RESOURCE_DOWN_ERROR" ) );
				return;
			}
			else
			{
				// The confirm dialog runs Process_Map_Download only when accepted; the second
				// action does nothing.
				string message = string.Format ( Localization.Get ( "STAGE_BUTTON_RESOURCE_DOWN_INFO" ), file_size );
				PopupManager.ViewPopup2 ( message, delegate {
					Process_Map_Download ();
				}, null );
			}
		}
	}

	float Get_file_size ()
	{
		float file_size = 0.0F;
		long file_length = 0;
		int count = map_down_list.Count;

		if ( count == 0 )
			return file_size;

		var enumerator = map_down_list.GetEnumerator ();
		while ( enumerator.MoveNext () ) 
		{
			int map_index = enumerator.Current;
			Shared.GlobalMapInfo map_info = Shared.Global_MapTable.GetGlobalMapInfo ( map_index );

			if ( map_info == null )
				continue;

			string web_url = string.Format ( "http://cdn.example/game/{0}/resource/ground/{1}/{2}.hsd", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, map_info.modelName );

			// Each HEAD request is synchronous, so this blocks until every response arrives.
			WebRequest req = HttpWebRequest.Create ( web_url );
			req.Method = "HEAD";
			using ( WebResponse resp = req.GetResponse () )
			{
				long fileSize = resp.ContentLength;
				file_length += fileSize;
				// Bytes are converted to megabytes, e.g. 3,145,728 bytes gives 3.0.
				file_size += (fileSize) * ( 1.0F/Mathf.Pow ( 1024, 2 ) );
			}
		}

		return file_size;
	}

	float Get_storage_size ()
	{
		float file_size = 0.0F;
		long file_length = 0;

		//용량가져오기.
		var path = Application.persistentDataPath;

		var statFs = new AndroidJavaObject("android.os.StatFs", path);
		// Android's StatFs gives the free bytes as block size times available blocks, e.g. 4096 ×
		// 262144 = 1,073,741,824.
		file_length = (long)statFs.Call<int>("getBlockSize") * statFs.Call<int>("getAvailableBlocks");

		// Integer division to whole megabytes, so the example gives 1024.
		file_length = file_length/(long)(Mathf.Pow ( 1024, 2 ));
		file_size = file_length;

		return file_size;
	}

	public void Process_Map_Download ()
	{
		// The row shows progress only if the popup accepted the download.
		if ( parent.Download_Map ( ref map_down_list ) )
		{
			is_downloading = true;
		}
	}
}
