/*
 * Downloads, caches and hands out binary game assets for a scene object that survives scene loads.
 * Static RequestResource_* methods first try the local file through DataManager and a
 * version-table check; if that fails they enqueue a WebManager download. Either way they park a
 * ResourceRequest in a per-kind dictionary. Update then polls each dictionary once per frame. It
 * delivers cached bytes, drops requests from an earlier scene, retries failed or mismatched
 * downloads, and saves good ones. All static entry points reach the shared StringBuilder through
 * _instance, so Awake must have run first. A fatal error stops polling and leads to the login
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Shared;
using NetworkLibrary;

public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the newest instance. Every static request method dereferences it for the
    /// shared builder, so calling them before any instance has awoken throws a
    /// NullReferenceException.
    /// </summary>
    private static ResourceManager _instance = null;
    /// <summary>
    /// Objects assigned on the component, exposed to other code through the static attach_objects
    /// property of whichever instance is current.
    /// </summary>
    public GameObject[] attachObjects;

    public string cheat_map_model_name;

    /// <summary>
    /// One pending or ready delivery in a request dictionary. An entry is either ready or
    /// downloading. A ready entry has data set and name null, filled from the local cache. A
    /// downloading entry has name set to the WebManager key and data null. RequestCheck tells the
    /// two apart by testing data first.
    /// </summary>
    public class ResourceRequest
    {
        /// <summary>
        /// Key under which the download was enqueued and is later popped from WebManager. It is
        /// null for cache hits, which also makes the progress getters fall back to their default
        /// value.
        /// </summary>
        public string name;
        /// <summary>
        /// File name after the quality suffix and GetFileName mapping. RequestCheck uses it both
        /// for the save path and for the version-table lookup, so it must be the mapped name, not
        /// the raw table model name.
        /// </summary>
        public string model_name;
        /// <summary>
        /// Multicast delegate: repeated requests for the same key append to it with +=, so one
        /// response reaches every caller that asked while the entry was pending.
        /// </summary>
        public Action<ResourceResponse> callback;
        public byte[] data;
        /// <summary>
        /// Extra number stored by the ground overloads: the map index for map-based grounds, or the
        /// hole number for hole-based ones.
        /// </summary>
        public int param;
        /// <summary>
        /// Attempt number, 1 by default. Each retry re-requests with try_count + 1, and retries
        /// stop once it exceeds m_MaxTryCount. With the limit of 2, a resource gets three attempts:
        /// 1, 2 and 3.
        /// </summary>
        public int try_count;
        public ICourseHoleInfo holeInfo;     // a hole's ground, whose key is no map index

        /// <summary>
        /// Level index at creation time. When it no longer equals Application.loadedLevel,
        /// RequestCheck discards the entry without calling back, so callbacks bound to objects of
        /// an old scene are not invoked.
        /// </summary>
        public int currentScene = -1;

        /// <summary>
        /// Argument order differs from field order. name_in is the web key or null, model_name_in
        /// is the mapped file name, and data_in is the cached buffer or null.
        /// </summary>
        public ResourceRequest(string name_in, string model_name_in, int try_count_in, Action<ResourceResponse> callback_in, byte[] data_in, int param_in = 0)
        {
            model_name = model_name_in;
            name = name_in;
            callback = callback_in;
            data = data_in;
            param = param_in;
            try_count = try_count_in;
            currentScene = Application.loadedLevel;
        }
    }

    /// <summary>
    /// Scratch builder shared by RequestCheck and, through _instance, by every static method. Each
    /// user resets Length to 0 first. A built string must be read out before calling anything that
    /// may reuse the builder, such as a RequestResource_* method or a callback.
    /// </summary>
    StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Set by ResponseError. While true, Update polls nothing, so no queued callback of any kind is
    /// delivered by this instance.
    /// </summary>
    bool m_ErrorOccur = false;

    /// <summary>
    /// Pending requests per resource kind, keyed by item index. Ground entries use either the map
    /// index or course index * 10 + hole number. The dictionaries are static, so they outlive a
    /// single manager instance; Start empties most of them when a new one starts.
    /// </summary>
    public static Dictionary<int, ResourceRequest> m_clothesRequest = new Dictionary<int, ResourceRequest>();
    public static Dictionary<int, ResourceRequest> m_beautyRequest = new Dictionary<int, ResourceRequest>();
    public static Dictionary<int, ResourceRequest> m_characterRequest = new Dictionary<int, ResourceRequest>();
    public static Dictionary<int, ResourceRequest> m_groundRequest = new Dictionary<int, ResourceRequest>();
	/// <summary>
	/// Clubs need a composite key because one skin index has separate entries per club detail type.
	/// </summary>
	public static Dictionary<KeyValuePair<int, eClubDetailType>, ResourceRequest> m_clubRequest = new Dictionary<KeyValuePair<int, eClubDetailType>, ResourceRequest>();
	public static Dictionary<int, ResourceRequest> m_bagRequest = new Dictionary<int, ResourceRequest>();
	public static Dictionary<int, ResourceRequest> m_ballRequest = new Dictionary<int, ResourceRequest>();
	public static Dictionary<int, ResourceRequest> m_caddieRequest = new Dictionary<int, ResourceRequest>();
	/// <summary>
	/// String-keyed queues. Images, sounds and animations are keyed by the mapped file name,
	/// profile images by their URL, and zip files by the name passed in.
	/// </summary>
	public static Dictionary<string, ResourceRequest> m_imageRequest = new Dictionary<string, ResourceRequest>();
	public static Dictionary<string, ResourceRequest> m_profileImageRequest = new Dictionary<string, ResourceRequest>();
    public static Dictionary<string, ResourceRequest> m_SoundBundleRequest = new Dictionary<string, ResourceRequest>();
    public static Dictionary<string, ResourceRequest> m_zipFileRequest = new Dictionary<string, ResourceRequest>();
    public static Dictionary<string, ResourceRequest> m_charAnimationRequest = new Dictionary<string, ResourceRequest>();

    /// <summary>
    /// Highest try_count that may still be retried; a request failing on attempt 3 is not retried.
    /// </summary>
    private static readonly int m_MaxTryCount = 2;
    /// <summary>
    /// Counts table reloads triggered by version mismatches across all kinds. It is static and
    /// nothing here resets it. Because counts 0, 1 and 2 pass the &lt;= m_MaxTryCount test, at most
    /// three reloads happen overall.
    /// </summary>
    private static int m_CurrentTryCount = 0;
	/// <summary>
	/// Local iOS version records, keyed by lower-case model name followed by the group name.
	/// IsIOSVersionCheck only reads it, and while it is empty that check returns false.
	/// </summary>
	private static Dictionary<string, ResourceVersionInfo> m_versionDic_iOSLocal = new Dictionary<string, ResourceVersionInfo>();

    /// <summary>
    /// Static accessor for the current instance's inspector array; throws if no instance has
    /// awoken.
    /// </summary>
    public static GameObject[] attach_objects
    {
        get { return _instance.attachObjects; }
    }

    /// <summary>
    /// Keeps only the newest manager: an older instance's GameObject is destroyed before this one
    /// takes _instance. The new one is then kept across scene loads, so the request dictionaries
    /// and the polling in Update continue after level changes.
    /// </summary>
    void Awake()
    {
        if (_instance != null && _instance.gameObject != null)
        {
            Destroy(_instance.gameObject);
        }

        _instance = this;
        DontDestroyOnLoad(this);

		// Selects the small style for the platform activity indicator.
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
    }

	/// <summary>
	/// Resets the error flag and empties the request dictionaries. A new manager then starts with
	/// no entries that were queued under a previous instance.
	/// </summary>
	void Start ()
	{
        m_ErrorOccur = false;
        m_clothesRequest.Clear();
        m_beautyRequest.Clear();
        m_characterRequest.Clear();
        m_groundRequest.Clear();
        m_clubRequest.Clear();
        m_bagRequest.Clear();
        m_ballRequest.Clear();
        m_imageRequest.Clear();
        m_profileImageRequest.Clear();
        m_SoundBundleRequest.Clear();
        m_zipFileRequest.Clear();
        m_charAnimationRequest.Clear();
	}

    /// <summary>
    /// Polls every request kind once per frame, skipping Caddie. Each call handles at most one
    /// entry per kind, so several finished downloads of one kind are delivered over consecutive
    /// frames.
    /// </summary>
    void Update()
    {   
        if (!m_ErrorOccur)
        { 
            for (int i = 0; i < (int)ResourceRquestKind.Max; ++i)
            {
                if (i == (int)ResourceRquestKind.Caddie) continue;

                RequestCheck((ResourceRquestKind)i);        
            }
        }         
    }

    /// <summary>
    /// Fatal path: it stops all polling and shows a one-button popup whose confirm action sends the
    /// player to the login scene. The flag stays set on this instance.
    /// </summary>
    private void ResponseError()
    {
        m_ErrorOccur = true;
        PopupManager.ViewPopup1(Localization.Get("POPUP1_39"), GoToLogin, PopupColorType.Blue);
    }

    private void GoToLogin()
    {
        SceneChanger.instance.GoToLoginScene();
    }

    /// <summary>
    /// Reports whether any on-sale ball, clothes or character item lacks a valid local file,
    /// returning true at the first such item. Items not on sale are skipped. RequestVersionMatch
    /// treats an index missing from its table as matched, so such rows never cause a true result.
    /// </summary>
    public static bool IsHaveDownloadItem()
	{
		var ballInfos = Global_BallItemTable.GetAllInfos();
		foreach( var itemInfo in ballInfos )
		{
			if( !ShopProductTable.CheckSalesItem( itemInfo.Key ) ) continue;

			if( !RequestVersionMatch(itemInfo.Key) )
				return true;
		}

		var clothesInfos = Global_ClothesItemTable.GetAllItemInfo();
		foreach( var itemInfo in clothesInfos )
		{
			if( !ShopProductTable.CheckSalesItem( itemInfo.Key ) ) continue;

			if( !RequestVersionMatch(itemInfo.Key) )
				return true;
		}
		var characterInfos = CharacterTable.GetAllInfos();
		foreach( var itemInfo in characterInfos )
		{
			if( !ShopProductTable.CheckSalesItem( itemInfo.Key ) ) continue;

			if( !RequestVersionMatch(itemInfo.Key) )
				return true;
		}

        return false;
    }

    /// <summary>
    /// Handles at most one entry of the given kind per call. The loop stops at the first entry that
    /// is ready, stale or finished, and skips entries still downloading. Removing from the
    /// dictionary inside foreach is only valid because a break or return always follows before the
    /// enumerator advances again.
    /// </summary>
    private void RequestCheck(ResourceRquestKind kind)
    {
        // Version checks and file-name mapping read tables, so nothing is processed until
        // TableLoader reports it is ready. Until then requests simply wait in their dictionaries.
        if(!TableLoader.IsInitialized())
        {
            // TableLoder 가 초기화 되지 않았으면
            return;
        }
        // Exactly one of these is set by the switch: int-keyed kinds use the first, string-keyed
        // kinds the second. Club and Ground have their own key shapes and are handled by dedicated
        // methods that return directly.
        Dictionary<int, ResourceRequest> ResourceRequestQueue = null;
        Dictionary<string, ResourceRequest> ResourceStringRequestQueue = null;

        switch(kind)
        {
            case ResourceRquestKind.Clothes:
                ResourceRequestQueue = m_clothesRequest;
                break;
			case ResourceRquestKind.Beauty:
				ResourceRequestQueue = m_beautyRequest;
				break;
            case ResourceRquestKind.Character:
                ResourceRequestQueue = m_characterRequest;
                break;
			case ResourceRquestKind.Bag:
				ResourceRequestQueue = m_bagRequest;
				break;
			case ResourceRquestKind.Ball:
				ResourceRequestQueue = m_ballRequest;
				break;
            case ResourceRquestKind.Image:
                ResourceStringRequestQueue = m_imageRequest;
                break;
            case ResourceRquestKind.ProfileImage:
                ResourceStringRequestQueue = m_profileImageRequest;
                break;
            case ResourceRquestKind.Sound:
                ResourceStringRequestQueue = m_SoundBundleRequest;
                break;
            case ResourceRquestKind.Zip:
                ResourceStringRequestQueue = m_zipFileRequest;
                break;
            case ResourceRquestKind.CharacterAni:
                ResourceStringRequestQueue = m_charAnimationRequest;
                break;
			case ResourceRquestKind.Club:
				ClubRequestCheck();
				return;
			case ResourceRquestKind.Ground:
                GroundRequestCheck();
                return;
            default:
                return;
        }

        if (ResourceRequestQueue != null && ResourceRequestQueue.Count > 0)
        {
            foreach (var kv in ResourceRequestQueue)
            {
                // Cache hit recorded by a RequestResource_* call. The bytes were already checked
                // there, so they are delivered without another version check.
                if (kv.Value.data != null)
                {
                    ResourceRequestQueue.Remove(kv.Key);
                    if (kv.Value.callback != null)
                        kv.Value.callback(new ResourceResponse(kv.Key, kv.Value.data));
                    break;
                }
                else if (kv.Value.currentScene != Application.loadedLevel)
                {
                    // The scene changed since the request was made. The entry is dropped without a
                    // callback, and any response WebManager already holds under its key is popped
                    // and released so it does not linger.
                    ResourceRequestQueue.Remove(kv.Key);

                    WebResponse response = WebManager.PopResponse(kv.Value.name);
                    if (response != null) response.Release();
                    break;
                }
                else if (WebManager.IsDone(kv.Value.name))
                {
                    // Download finished. The entry is removed before any retry, so the
                    // RequestResource_* call below can Add a fresh entry under the same key
                    // without a duplicate-key exception.
                    ResourceRequestQueue.Remove(kv.Key);
                    WebResponse result = WebManager.PopResponse(kv.Value.name);

                    if (result.IsError())
                    {
                        // Without a network connection no retry can succeed, so the failure goes
                        // straight to the fatal popup and this call returns.
                        if (SingletonComponent<Social_Manager>.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
                        {
                            // 네트워크 연결이 되어있지 않을 경우 
                            ResponseError();
                            return;
                        }

                        // Retry: the new request re-checks the local file first, then downloads
                        // again. The merged callback delegate is passed on, so every waiting
                        // caller is still served. Example: try 1 fails and is re-requested as 2;
                        // try 2 fails and becomes 3; try 3 fails, 3 <= 2 is false, and the else
                        // branch runs.
                        if (kv.Value.try_count <= m_MaxTryCount)
                        {
                            switch (kind)
                            {
                                case ResourceRquestKind.Clothes:
                                    RequestResource_Clothes(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                    break;
                                case ResourceRquestKind.Beauty:
                                    RequestResource_Beauty(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                    break;
                                case ResourceRquestKind.Character:
                                    RequestResource_Character(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                    break;
                                case ResourceRquestKind.Bag:
                                    RequestResource_Bag(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                    break;
                                case ResourceRquestKind.Ball:
                                    RequestResource_Ball(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                    break;
                            }
                        }
                        else
                        {
                            // Out of retries. If the scene changed meanwhile, only the loading
                            // panel is hidden; otherwise the fatal popup is shown. In neither case
                            // does the caller receive a callback.
                            if (kv.Value.currentScene != Application.loadedLevel)
                            {
                                LoadingPanelManager.HideTransparent("ReqeustCheck "+kind.ToString()+" Error");
                            }
                            else
                            {
                                ResponseError();
                            }
                        }
                    }
                    else
                    {
                        // The byte array is taken from the finished WWW before Release frees the
                        // response; buff is what gets checked, saved and delivered below.
                        byte[] buff = result.GetWWW().bytes;
                        result.Release();

                        // group and sb are set together. group selects the version-table row, and
                        // sb holds the local save path, which mirrors the path the matching
                        // RequestResource_* method loads from. For example, a Character with model
                        // name X is saved to resource/character/X.ara.
                        var group = eResourceGroup.MAX;
                        switch (kind)
                        {
                            case ResourceRquestKind.Clothes:
                                group = eResourceGroup.Costume;
                                sb.Length = 0;
                                sb.AppendFormat("resource/costume/{0}.psw", kv.Value.model_name);
                                break;
                            case ResourceRquestKind.Beauty:
                                group = eResourceGroup.Costume;
                                sb.Length = 0;
                                sb.AppendFormat("resource/costume/{0}.psw", kv.Value.model_name);
                                break;
                            case ResourceRquestKind.Character:
                                group = eResourceGroup.Character;
                                sb.Length = 0;
                                sb.AppendFormat("resource/character/{0}.ara", kv.Value.model_name);
                                break;
                            case ResourceRquestKind.Bag:
                                group = eResourceGroup.Bag;
                                sb.Length = 0;
                                sb.AppendFormat("resource/bag/{0}.kdn", kv.Value.model_name);
                                break;
                            case ResourceRquestKind.Ball:
                                group = eResourceGroup.Ball;
                                sb.Length = 0;
                                sb.AppendFormat("resource/ball/{0}.kjs", kv.Value.model_name);
                                break;
                        }

                        // downloaded = true also accepts a file whose header carries the table's
                        // previous version, provided its size equals the previous size. A download
                        // served slightly behind a table update therefore still passes.
                        if (IsVersionMatched(buff, kv.Value.model_name, group, true))
                        {
                            // When the iOS local record already covers this version, the bytes are
                            // delivered without being written. This matches the load side, which
                            // skips the version check in that case.
                            if (!IsIOSVersionCheck(kv.Value.model_name, group))
                            {
                                DataManager.SaveFile(sb.ToString(), buff);
                            }

                            // The callback runs after SaveFile has consumed sb, so a callback that
                            // queues another request cannot overwrite the path before it is used.
                            if (kv.Value.callback != null)
                                kv.Value.callback(new ResourceResponse(kv.Key, buff));
                        }
                        else
                        {
                            // Version or size mismatch after a download. Before retrying, the
                            // shared tables are reloaded, at most three times in total across all
                            // kinds, in case the table rather than the file is out of date.
                            if (kv.Value.try_count <= m_MaxTryCount)
                            {
                                if (m_CurrentTryCount <= m_MaxTryCount)
                                {
                                    //기본 테이블이 다르지 않나를 확인
                                    m_CurrentTryCount++;
                                    TableLoader.Reload();
                                }

                                switch (kind)
                                {
                                    case ResourceRquestKind.Clothes:
                                        RequestResource_Clothes(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                        break;
                                    case ResourceRquestKind.Beauty:
                                        RequestResource_Beauty(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                        break;
                                    case ResourceRquestKind.Character:
                                        RequestResource_Character(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                        break;
                                    case ResourceRquestKind.Bag:
                                        RequestResource_Bag(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                        break;
                                    case ResourceRquestKind.Ball:
                                        RequestResource_Ball(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                        break;
                                }
                            }
                            else
                            {
                                // Retries exhausted on a mismatch: the file is still saved and
                                // delivered. Callers then receive the last downloaded bytes rather
                                // than nothing.
                                if (!IsIOSVersionCheck(kv.Value.model_name, group))
                                {
                                    DataManager.SaveFile(sb.ToString(), buff);
                                }

                                if (kv.Value.callback != null)
                                    kv.Value.callback(new ResourceResponse(kv.Key, buff));
                            }
                        }
                    }
                    // Reached after any finished download, so only one result per kind is handled
                    // per frame and the enumerator is never advanced after Remove.
                    break;
                }
            }
        }
        else if (ResourceStringRequestQueue != null && ResourceStringRequestQueue.Count > 0)
        {
            // Same flow as the int-keyed branch, with per-kind differences. Profile images are
            // never written to disk, and image kinds end their retries quietly instead of showing
            // the fatal popup.
            foreach (var kv in ResourceStringRequestQueue)
            {
                if (kv.Value.data != null)
                {
                    ResourceStringRequestQueue.Remove(kv.Key);
                    if (kv.Value.callback != null)
                        kv.Value.callback(new ResourceResponse(kv.Key, kv.Value.data));
                    break;
                }
                // A plain if behaves like else-if here, because the branch above always breaks.
                if (kv.Value.currentScene != Application.loadedLevel)
                {
                    ResourceStringRequestQueue.Remove(kv.Key);
                    WebResponse response = WebManager.PopResponse(kv.Value.name);
                    if (response != null) response.Release();
                    break;
                }
                else if (WebManager.IsDone(kv.Value.name))
                {
                    // As in the int-keyed branch, removing first lets the retry calls Add under
                    // the same key.
                    ResourceStringRequestQueue.Remove(kv.Key);
                    WebResponse result = WebManager.PopResponse(kv.Value.name);
                    if (result.IsError())
                    {
                        if (SingletonComponent<Social_Manager>.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
                        {
                            // 네트워크 연결이 되어있지 않을 경우 
                            ResponseError();
                            return;
                        }

                        // Same retry rule as above: attempts 1 and 2 are retried with try_count +
                        // 1, and attempt 3 falls to the else branch.
                        if (kv.Value.try_count <= m_MaxTryCount)
                        {
                            switch (kind)
                            {
                                case ResourceRquestKind.Image:
                                    RequestResource_Image(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                    break;
                                case ResourceRquestKind.ProfileImage:
                                    RequestResource_ProfileImage(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                    break;
                                case ResourceRquestKind.Sound:
                                    RequestResource_SoundBundle(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                    break;
                                case ResourceRquestKind.Zip:
                                    RequestResource_ZipFile(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                    break;
                                case ResourceRquestKind.CharacterAni:
                                    RequestResource_CharAnimation(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                    break;
                            }
                        }
                        else
                        {
                            // Failed image and profile-image loads only hide the loading panel,
                            // even in the current scene, so a missing picture does not send the
                            // player back to login.
                            if (kind == ResourceRquestKind.Image || kind == ResourceRquestKind.ProfileImage)
                            {
                                LoadingPanelManager.HideTransparent("Image Load Error");
                            }
                            else
                            {
                                if (kv.Value.currentScene != Application.loadedLevel)
                                {
                                    LoadingPanelManager.HideTransparent("ReqeustCheck "+kind.ToString()+" Error");
                                }
                                else
                                {
                                    ResponseError();
                                }
                            }
                        }
                    }
                    else
                    {
                        byte[] buff = result.GetWWW().bytes;
                        result.Release();

                        // ProfileImage has no case here, so its group stays MAX and
                        // IsVersionMatched returns true without looking at the bytes. Zip sets MAX
                        // explicitly, so zip files are saved under resource/{name}.zip without a
                        // version or size check.
                        var group = eResourceGroup.MAX;
                        switch(kind)
                        {
                            case ResourceRquestKind.Image:
                                group = eResourceGroup.Image;
                                sb.Length = 0;
                                sb.AppendFormat("resource/image/{0}.moo", kv.Value.model_name);
                                break;
                            case ResourceRquestKind.Sound:
                                group = eResourceGroup.Sound;
                                sb.Length = 0;
                                sb.AppendFormat("resource/sound/{0}.khs", kv.Value.model_name);
                                break;
                            case ResourceRquestKind.Zip:
                                group = eResourceGroup.MAX;
                                sb.Length = 0;
                                sb.AppendFormat("resource/{0}.zip", kv.Value.model_name);
                                break;
                            case ResourceRquestKind.CharacterAni:
                                group = eResourceGroup.CharacterAni;
                                sb.Length = 0;
                                sb.AppendFormat("resource/characterani/{0}.bmj", kv.Value.model_name);
                                break;
                        }

                        if (IsVersionMatched(buff, kv.Value.model_name, group, true))
                        {
                            // Profile images are delivered from memory only. Every other string
                            // kind is written to the path built above, unless the iOS local record
                            // covers it.
                            if(kind != ResourceRquestKind.ProfileImage && !IsIOSVersionCheck(kv.Value.model_name, group))
                            {
                                DataManager.SaveFile(sb.ToString(), buff);
                            }

                            if (kv.Value.callback != null)
                                kv.Value.callback(new ResourceResponse(kv.Key, buff));
                        }
                        else
                        {
                            if (kv.Value.try_count <= m_MaxTryCount)
                            {
                                if (m_CurrentTryCount <= m_MaxTryCount)
                                {
                                    //기본 테이블이 다르지 않나를 확인
                                    m_CurrentTryCount++;
                                    TableLoader.Reload();
                                }

                                // Only kinds that can fail the version check appear here. Zip and
                                // ProfileImage always match because their group is MAX.
                                switch (kind)
                                {
                                    case ResourceRquestKind.Image:
                                        RequestResource_Image(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                        break;
                                    case ResourceRquestKind.Sound:
                                        RequestResource_SoundBundle(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                        break;
                                    case ResourceRquestKind.CharacterAni:
                                        RequestResource_CharAnimation(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                                        break;
                                }
                            }
                            else
                            {
                                // Exhausted mismatch for a string kind: the file is saved, unless
                                // iOS local data covers it, and then delivered, as in the
                                // int-keyed branch.
                                if (!IsIOSVersionCheck(kv.Value.model_name, group))
                                {
                                    DataManager.SaveFile(sb.ToString(), buff);
                                }

                                if (kv.Value.callback != null)
                                    kv.Value.callback(new ResourceResponse(kv.Key, buff));
                            }
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Club counterpart of RequestCheck's int-keyed branch. It is separate because the key is a
    /// (skin index, detail type) pair. Responses carry both parts, with the detail type cast to
    /// int.
    /// </summary>
    private void ClubRequestCheck()
    {
        if(m_clubRequest.Count > 0)
        { 
            // 클럽(공)은 따로 체크한다.
            foreach (var kv in m_clubRequest)
            {
                if (kv.Value.data != null)
                {
                    m_clubRequest.Remove(kv.Key);
                    if (kv.Value.callback != null)
                        kv.Value.callback(new ResourceResponse(kv.Key.Key, (int)kv.Key.Value, kv.Value.data));
                    break;
                }
                else if (kv.Value.currentScene != Application.loadedLevel)
                {
                    // Stale entry from an earlier scene: dropped without a callback, and its
                    // pending response is released.
                    m_clubRequest.Remove(kv.Key);

                    WebResponse response = WebManager.PopResponse(kv.Value.name);
                    if (response != null) response.Release();
                    break;
                }
                else if (WebManager.IsDone(kv.Value.name))
                {
                    // Removed before any retry so RequestResource_Club can re-add the same key
                    // pair.
                    m_clubRequest.Remove(kv.Key);
                    WebResponse result = WebManager.PopResponse(kv.Value.name);
                    if (result.IsError())
                    {
                        if (SingletonComponent<Social_Manager>.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
                        {
                            // 네트워크 연결이 되어있지 않을 경우 
                            ResponseError();
                            return;
                        }

                        // Same three-attempt rule as the other kinds; the retry rebuilds the
                        // request from both parts of the key.
                        if (kv.Value.try_count <= m_MaxTryCount)
                        {
                            RequestResource_Club(kv.Key.Key, kv.Key.Value, kv.Value.callback, kv.Value.try_count + 1);
                        }
                        else
                        {
                            if (kv.Value.currentScene != Application.loadedLevel)
                            {
                                LoadingPanelManager.HideTransparent("ReqeustCheck club Error");
                            }
                            else
                            {
                                ResponseError();
                            }
                        }
                    }
                    else
                    {
                        byte[] buff = result.GetWWW().bytes;
                        result.Release();

                        // Clubs always use the Club group and the resource/club directory with the
                        // model name that RequestResource_Club chose, e.g. M_<skin>_wd for a wood.
                        var group = eResourceGroup.Club;
                        sb.Length = 0;
                        sb.AppendFormat("resource/club/{0}.kkr", kv.Value.model_name);

                        if (IsVersionMatched(buff, kv.Value.model_name, group, true))
                        {
                            if(!IsIOSVersionCheck(kv.Value.model_name, group))
                            {
                                DataManager.SaveFile(sb.ToString(), buff);
                            }
                            
                            if (kv.Value.callback != null)
                                kv.Value.callback(new ResourceResponse(kv.Key.Key, (int)kv.Key.Value, buff));
                        }
                        else
                        {
                            // A mismatch also triggers the shared table reload (at most three in
                            // total) before the club is requested again.
                            if (kv.Value.try_count <= m_MaxTryCount)
                            {
                                if (m_CurrentTryCount <= m_MaxTryCount)
                                {
                                    //기본 테이블이 다르지 않나를 확인
                                    m_CurrentTryCount++;
                                    TableLoader.Reload();
                                }

                                RequestResource_Club(kv.Key.Key, kv.Key.Value, kv.Value.callback, kv.Value.try_count + 1);
                            }
                            else
                            {
                                if (!IsIOSVersionCheck(kv.Value.model_name, group))
                                {
                                    DataManager.SaveFile(sb.ToString(), buff);
                                }

                                if (kv.Value.callback != null)
                                    kv.Value.callback(new ResourceResponse(kv.Key.Key, (int)kv.Key.Value, buff));
                            }
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Ground counterpart, with three differences. Retries go to the hole-based overload when the
    /// entry has holeInfo, otherwise to the index overload. Exhausted errors call back with null
    /// data instead of showing a popup. Saves skip the iOS local check, like the ground loaders do.
    /// </summary>
    private void GroundRequestCheck()
    {
        if(m_groundRequest.Count > 0)
        { 
            // 그라운드는 따로 체크한다.
            foreach (var kv in m_groundRequest)
            {
                if (kv.Value.data != null)
                {
                    m_groundRequest.Remove(kv.Key);
                    if (kv.Value.callback != null)
                        kv.Value.callback(new ResourceResponse(kv.Key, kv.Value.data));
                    break;
                }
                else if (kv.Value.currentScene != Application.loadedLevel)
                {
                    m_groundRequest.Remove(kv.Key);

                    WebResponse response = WebManager.PopResponse(kv.Value.name);
                    if (response != null) response.Release();
                    break;
                }
                else if (WebManager.IsDone(kv.Value.name))
                {
                    m_groundRequest.Remove(kv.Key);
                    WebResponse result = WebManager.PopResponse(kv.Value.name);
                    if (result.IsError())
                    {
                        if (SingletonComponent<Social_Manager>.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
                        {
                            // 네트워크 연결이 되어있지 않을 경우 
                            ResponseError();
                            return;
                        }

                        // holeInfo decides which overload rebuilds the request, so a hole ground
                        // is retried with the same course * 10 + hole key rather than being looked
                        // up as a map index.
                        if (kv.Value.try_count <= m_MaxTryCount)
                        {
                            if (kv.Value.holeInfo != null) RequestResource_Ground(kv.Value.holeInfo, kv.Value.callback, kv.Value.try_count + 1);
                            else RequestResource_Ground(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                        }
                        else
                        {
                            // This is the only failure path in this class that reports through the
                            // callback, so ground callers must handle a null buffer.
                            if (kv.Value.callback != null)
                                kv.Value.callback(new ResourceResponse(kv.Key, null));
                        }
                    }
                    else
                    {
                        byte[] buff = result.GetWWW().bytes;
                        result.Release();

                        // Grounds are saved whenever the version check passes; IsIOSVersionCheck
                        // always returns false for the Ground group, so no iOS branch is needed.
                        if (IsVersionMatched(buff, kv.Value.model_name, eResourceGroup.Ground, true))
                        {
                            sb.Length = 0;
                            sb.AppendFormat("resource/ground/{0}.hsd", kv.Value.model_name);
                            DataManager.SaveFile(sb.ToString(), buff);

                            if (kv.Value.callback != null)
                                kv.Value.callback(new ResourceResponse(kv.Key, buff));
                        }
                        else
                        {
                            // Same mismatch handling as other kinds: a shared table reload if any
                            // remain, then a re-request with try_count + 1.
                            if (kv.Value.try_count <= m_MaxTryCount)
                            {
                                if (m_CurrentTryCount <= m_MaxTryCount)
                                {
                                    //기본 테이블이 다르지 않나를 확인
                                    m_CurrentTryCount++;
                                    TableLoader.Reload();
                                }

                                if (kv.Value.holeInfo != null) RequestResource_Ground(kv.Value.holeInfo, kv.Value.callback, kv.Value.try_count + 1);
                                else RequestResource_Ground(kv.Key, kv.Value.callback, kv.Value.try_count + 1);
                            }
                            else
                            {
                                // Out of retries on a mismatch: the ground file is saved and
                                // delivered anyway.
                                sb.Length = 0;
                                sb.AppendFormat("resource/ground/{0}.hsd", kv.Value.model_name);
                                DataManager.SaveFile(sb.ToString(), buff);

                                if (kv.Value.callback != null)
                                    kv.Value.callback(new ResourceResponse(kv.Key, buff));
                            }
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns WebManager's download progress for a queued download. An index that is not queued,
    /// or an entry served from cache (name is null), reports 0 here. Grounds, balls, images, zips
    /// and animations report 1 in the same situation.
    /// </summary>
    public static float GetClothesProgress(int index)
    {
        ResourceRequest request = null;

		if (m_clothesRequest.TryGetValue(index, out request))
		{
			if (request.name != null)
			{
				return WebManager.GetProgress(request.name);
			}
		}
		return 0;
    }
    /// <summary>
    /// Same lookup over the character queue, with the same default of 0 when nothing is
    /// downloading.
    /// </summary>
    public static float GetCharacterProgress(int index)
    {
        ResourceRequest request = null;

		if (m_characterRequest.TryGetValue(index, out request))
		{
			if (request.name != null)
			{
				return WebManager.GetProgress(request.name);
			}
		}
		return 0;
    }
	/// <summary>
	/// Defaults to 1, so a ground with no pending download reads as complete.
	/// </summary>
	public static float GetGroundProgress(int index)
    {
        ResourceRequest request = null;

        if (m_groundRequest.TryGetValue(index, out request))
        {
            if (request.name != null)
            {
                return WebManager.GetProgress(request.name);
            }
        }
        return 1;
    }
    /// <summary>
    /// Uses the same key as the hole-based RequestResource_Ground. For example, course 12 and hole
    /// 3 give key 123, so this reports that hole's download.
    /// </summary>
    public static float GetGroundProgress(int index, int hole)
    {
        ResourceRequest request = null;

        if (m_groundRequest.TryGetValue((index * 10) + hole, out request))
        {
            if (request.name != null)
            {
                return WebManager.GetProgress(request.name);
            }
        }
        return 1;
    }
	/// <summary>
	/// The pair must match the skin index and detail type used in RequestResource_Club exactly; a
	/// different detail type finds no entry and reports 0.
	/// </summary>
	public static float GetClubProgress(KeyValuePair<int, eClubDetailType> type)
	{
		ResourceRequest request = null;

		if (m_clubRequest.TryGetValue(type, out request))
		{
			if (request.name != null)
			{
				return WebManager.GetProgress(request.name);
			}
		}
		return 0;
	}
	public static float GetBagProgress(int index)
	{
		ResourceRequest request = null;

		if (m_bagRequest.TryGetValue(index, out request))
		{
			if (request.name != null)
			{
				return WebManager.GetProgress(request.name);
			}
		}
		return 0;
	}
	/// <summary>
	/// Ball progress defaults to 1 when no download is pending, unlike clothes and bags, which
	/// default to 0.
	/// </summary>
	public static float GetBallProgress(int index)
	{
		ResourceRequest request = null;

		if (m_ballRequest.TryGetValue(index, out request))
		{
			if (request.name != null)
			{
				return WebManager.GetProgress(request.name);
			}
		}

		return 1;
	}
    /// <summary>
    /// The image queue is keyed by the mapped file name, and this getter does not apply
    /// GetFileName, so callers must pass the mapped name to find the entry.
    /// </summary>
    public static float GetImageProgress(string name)
    {
        ResourceRequest request = null;

        if (m_imageRequest.TryGetValue(name, out request))
        {
            if (request.name != null)
            {
                return WebManager.GetProgress(request.name);
            }
        }
        return 1;
    }
    /// <summary>
    /// Zip entries are keyed by the exact name given to RequestResource_ZipFile, which applies no
    /// mapping.
    /// </summary>
    public static float GetZipFileProgress(string name)
    {
        ResourceRequest request = null;

        if (m_zipFileRequest.TryGetValue(name, out request))
        {
            if (request.name != null)
            {
                return WebManager.GetProgress(request.name);
            }
        }
        return 1;
    }
    /// <summary>
    /// Like images, animation entries are keyed by the mapped file name, so a raw model name only
    /// matches when the table maps it to itself.
    /// </summary>
    public static float GetCharAnimationProgress(string name)
    {
        ResourceRequest request = null;

		if (m_charAnimationRequest.TryGetValue(name, out request))
		{
			if (request.name != null)
			{
				return WebManager.GetProgress(request.name);
			}
		}

        return 1;
    }
    
    /// <summary>
    /// A second request for an index already queued only adds its callback, so one download serves
    /// all callers. Otherwise the item's model name is resolved and the local file is used if it
    /// passes the check; if not, a download is enqueued. Either way the callback runs later from
    /// Update, never inside this call. Unknown indexes return without ever calling back.
    /// </summary>
    public static void RequestResource_Clothes(int index, Action<ResourceResponse> callback, int try_count = 1)
    {
        ResourceRequest request = null;

        if (m_clothesRequest.TryGetValue(index, out request))
        {
            request.callback += callback;
            return;
        }
        var equipInfo = Global_ClothesItemTable.GetItemInfo(index);
        if (equipInfo == null)
        {
            return;
		}

		string modelname_key = string.Empty;

        // Quality levels 0 and 1 use the low-detail variant named with an _L suffix: model name
        // Foo becomes Foo_L before the GetFileName mapping.
        if( QualitySettings.GetQualityLevel() == 0 || QualitySettings.GetQualityLevel() == 1 )
        {
            _instance.sb.Length = 0;
            _instance.sb.AppendFormat("{0}_L", equipInfo.model_file_name);
            modelname_key = _instance.sb.ToString();
        }
        else
        {
            modelname_key = equipInfo.model_file_name;
        }

		// Maps to the file name listed in the version table for this build target; without a row
		// the name is kept.
		modelname_key = GetFileName(modelname_key, eResourceGroup.Costume);

		_instance.sb.Length = 0;
		_instance.sb.AppendFormat("resource/costume/{0}.psw",modelname_key);

		byte[] buff = null;

		// When the iOS local record covers this version, the file is accepted if it exists and
		// IsVersionMatched is skipped. The same flag is also handed to LoadFile.
		bool isIosLocalCheck = IsIOSVersionCheck(modelname_key, eResourceGroup.Costume);
		bool exist = DataManager.LoadFile(_instance.sb.ToString(), out buff, isIosLocalCheck);
		
        // Cache hit: stored with a null web key and the loaded bytes, which RequestCheck delivers
        // on its next poll.
        if (exist && (isIosLocalCheck || IsVersionMatched(buff, modelname_key, eResourceGroup.Costume)))
        {
            m_clothesRequest.Add(index, new ResourceRequest(null, modelname_key, try_count, callback, buff));
        }
        else
        {
            _instance.sb.Length = 0;
            // WebManager key for this download. RequestCheck later checks and pops the response by
            // this key, so it has to identify the download among pending ones.
            _instance.sb.AppendFormat("Costume{0}", index);
            string string_key = _instance.sb.ToString();

			_instance.sb.Length = 0;
			// The download path contains the client type, the build target and the mapped file
			// name, in that order.
			_instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/costume/{1}/{2}.psw", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, modelname_key);
            WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());

            m_clothesRequest.Add(index, new ResourceRequest(string_key, modelname_key, try_count, callback, null));
        }
    }
	
	/// <summary>
	/// Same flow as clothes, but reads the beauty table and has no low-quality variant. It uses the
	/// costume group, the costume directory and the Costume{index} web key.
	/// </summary>
	public static void RequestResource_Beauty(int index, Action<ResourceResponse> callback, int try_count = 1)
	{
		ResourceRequest request = null;
		
		if (m_beautyRequest.TryGetValue(index, out request))
		{
			request.callback += callback;
			return;
		}
		var equipInfo = Global_BeautyItemTable.GetItemInfo(index);
		if (equipInfo == null)
		{
			return;
		}

		string modelname_key = equipInfo.model_file_name;
		
		modelname_key = GetFileName(modelname_key, eResourceGroup.Costume);
		
		_instance.sb.Length = 0;
		_instance.sb.AppendFormat("resource/costume/{0}.psw",modelname_key);
		
		byte[] buff = null;
		
		bool isIosLocalCheck = IsIOSVersionCheck(modelname_key, eResourceGroup.Costume);
		bool exist = DataManager.LoadFile(_instance.sb.ToString(), out buff, isIosLocalCheck);

		if (exist && (isIosLocalCheck || IsVersionMatched(buff, modelname_key, eResourceGroup.Costume)))
		{
			m_beautyRequest.Add(index, new ResourceRequest(null, modelname_key, try_count, callback, buff));
		}
		else
		{
			_instance.sb.Length = 0;
			_instance.sb.AppendFormat("Costume{0}", index);
			string string_key = _instance.sb.ToString();
			
			_instance.sb.Length = 0;
			_instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/costume/{1}/{2}.psw", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, modelname_key);
			WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());
			
			m_beautyRequest.Add(index, new ResourceRequest(string_key, modelname_key, try_count, callback, null));
		}
	}

	/// <summary>
	/// Same flow as clothes, with the character table, the Character group, the .ara extension and
	/// Character{index} as the web key; quality levels 0 and 1 again take the _L variant.
	/// </summary>
	public static void RequestResource_Character(int index, Action<ResourceResponse> callback, int try_count = 1)
    {
        ResourceRequest request = null;

        if (m_characterRequest.TryGetValue(index, out request))
        {
            request.callback += callback;
            return;
        }
        var characterInfo = Shared.CharacterTable.Get(index);
        if (characterInfo == null)
        {
            return;
        }

		string modelname_key = string.Empty;

        if( QualitySettings.GetQualityLevel() == 0 || QualitySettings.GetQualityLevel() == 1 )
        {
            _instance.sb.Length = 0;
            _instance.sb.AppendFormat("{0}_L", characterInfo.model_name);
            modelname_key = _instance.sb.ToString();
        }
        else
        {
            modelname_key = characterInfo.model_name;
        }

		modelname_key = GetFileName(modelname_key, eResourceGroup.Character);

		_instance.sb.Length = 0;
		_instance.sb.AppendFormat("resource/character/{0}.ara",modelname_key);

		byte[] buff = null;

		bool isIosLocalCheck = IsIOSVersionCheck(modelname_key, eResourceGroup.Character);
		bool exist = DataManager.LoadFile(_instance.sb.ToString(), out buff, isIosLocalCheck);

        if (exist && ( isIosLocalCheck || IsVersionMatched(buff, modelname_key, eResourceGroup.Character)))
        {
            m_characterRequest.Add(index, new ResourceRequest(null, modelname_key, try_count, callback, buff));
        }
        else
        {
            _instance.sb.Length = 0;
            _instance.sb.AppendFormat("Character{0}", index);
            string string_key = _instance.sb.ToString();

			_instance.sb.Length = 0;
			_instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/character/{1}/{2}.ara", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, modelname_key);
            WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());

            m_characterRequest.Add(index, new ResourceRequest(string_key, modelname_key, try_count, callback, null));
        }
    }

	/// <summary>
	/// Keyed by map index. Unlike the other loaders, grounds never use the iOS local check, so a
	/// local file is used only if IsVersionMatched passes. The map index is also stored as param.
	/// </summary>
	public static void RequestResource_Ground(GlobalMapInfo map_info, Action<ResourceResponse> callback, int try_count = 1)
	{
        if (map_info == null)
        {
            return;
        }

		ResourceRequest request = null;

        if (m_groundRequest.TryGetValue(map_info.index, out request))
        {
            request.callback += callback;
            return;
        }

		string model_name = map_info.modelName;

		model_name = GetFileName(model_name, eResourceGroup.Ground);

        _instance.sb.Length = 0;
        _instance.sb.AppendFormat("RequestResource_Ground : Game Index : {0} {1}", map_info.index, model_name);

		_instance.sb.Length = 0;
		_instance.sb.AppendFormat("resource/ground/{0}.hsd",model_name);

		byte[] buff = null;
		// LoadFile is called without the iOS flag here; both conditions must hold for the cached
		// bytes to be used.
		if (DataManager.LoadFile(_instance.sb.ToString(), out buff) && IsVersionMatched(buff, model_name, eResourceGroup.Ground))
        {
            m_groundRequest.Add(map_info.index, new ResourceRequest(null, model_name, try_count, callback, buff, map_info.index));
        }
        else
        {
            _instance.sb.Length = 0;
            _instance.sb.AppendFormat("Ground{0}", map_info.index);
            string string_key = _instance.sb.ToString();

            _instance.sb.Length = 0;
            _instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/ground/{1}/{2}.hsd", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, model_name);
            WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());

            m_groundRequest.Add(map_info.index, new ResourceRequest(string_key, model_name, try_count, callback, null, map_info.index));
		}
	}

    /// <summary>
    /// Looks up the map by index and otherwise behaves like the GlobalMapInfo overload. An unknown
    /// index returns without calling back.
    /// </summary>
    public static void RequestResource_Ground(int index, Action<ResourceResponse> callback, int try_count = 1)
    {
        _instance.sb.Length = 0;
        _instance.sb.AppendFormat("index : {0}", index);

        ResourceRequest request = null;

        if (m_groundRequest.TryGetValue(index, out request))
        {
            request.callback += callback;
            return;
        }

        var info = Global_MapTable.GetGlobalMapInfo(index);
        
        if (info == null)
        {
            return;
        }

		string model_name = info.modelName;

		model_name = GetFileName(model_name, eResourceGroup.Ground);

		_instance.sb.Length = 0;
		_instance.sb.AppendFormat("resource/ground/{0}.hsd",model_name);

		byte[] buff = null;
		if (DataManager.LoadFile(_instance.sb.ToString(), out buff) && IsVersionMatched(buff, model_name, eResourceGroup.Ground))
        {

            m_groundRequest.Add(index, new ResourceRequest(null, model_name, try_count, callback, buff, info.index));
        }
        else
        {
            _instance.sb.Length = 0;
            _instance.sb.AppendFormat("Ground{0}", index);
            string string_key = _instance.sb.ToString();

			_instance.sb.Length = 0;
            _instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/ground/{1}/{2}.hsd", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, model_name);
            WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());

            m_groundRequest.Add(index, new ResourceRequest(string_key, model_name, try_count, callback, null, info.index));
        }
    }
    // 그라운드는 인덱스 * 10 을 해서 홀번호를 더해서 request에 들어갈 키값을 만든다
    public static void RequestResource_Ground(ICourseHoleInfo holeInfo, Action<ResourceResponse> callback, int try_count = 1)
    {
        _instance.sb.Length = 0;
        _instance.sb.AppendFormat("index : {0}, {1}", holeInfo.CourseIndex, holeInfo.HoleNum);

        ResourceRequest request = null;

        if (m_groundRequest.TryGetValue(holeInfo.CourseIndex * 10 + holeInfo.HoleNum, out request))
        {
            request.callback += callback;
            return;
        }

		string model_name = holeInfo.Meta.modelName;
		model_name = GetFileName(model_name, eResourceGroup.Ground);

		_instance.sb.Length = 0;
		_instance.sb.AppendFormat("resource/ground/{0}.hsd",model_name);

		byte[] buff = null;
		if (DataManager.LoadFile(_instance.sb.ToString(), out buff) && IsVersionMatched(buff, model_name, eResourceGroup.Ground))
        {
            m_groundRequest.Add(holeInfo.CourseIndex * 10 + holeInfo.HoleNum, new ResourceRequest(null, model_name, try_count, callback, buff, holeInfo.HoleNum) { holeInfo = holeInfo });
        }
        else
        {
            _instance.sb.Length = 0;
            _instance.sb.AppendFormat("Ground{0}", holeInfo.CourseIndex * 10 + holeInfo.HoleNum);
            string string_key = _instance.sb.ToString();

			_instance.sb.Length = 0;
            _instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/ground/{1}/{2}.hsd", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, model_name);
            WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());

            m_groundRequest.Add(holeInfo.CourseIndex * 10 + holeInfo.HoleNum, new ResourceRequest(string_key, model_name, try_count, callback, null, holeInfo.HoleNum) { holeInfo = holeInfo });
        }
    }

	/// <summary>
	/// Keyed by skin index plus detail type, so each detail type of one skin has its own entry,
	/// download and callbacks, even when two detail types reduce to the same model type.
	/// </summary>
	public static void RequestResource_Club(int clubSkinIndex, eClubDetailType detailType, Action<ResourceResponse> callback, int try_count = 1)
    {
		ResourceRequest request = null;

		KeyValuePair<int, eClubDetailType> key = new KeyValuePair<int, eClubDetailType>(clubSkinIndex, detailType);

		if (m_clubRequest.TryGetValue(key, out request))
		{
			request.callback += callback;
			return;
		}

		Global_ClubSkinItemInfo clubInfo = Global_ClubSkinItemTable.GetInfo(clubSkinIndex);
		if (clubInfo == null)
		{
		    return;
		}

		string modelName = string.Empty;
		eClubModelType modelType = NSUtils.GetClubModelTypeByDetailType(detailType);
		// The detail type is first reduced to a model type. That model type's suffix (_wd, _i, _we
		// or _p) is then appended, with an M_ prefix, to the skin's model file name. Any other
		// model type leaves modelName empty.
		switch (modelType)
		{
			case eClubModelType.WOOD: // ex) M_Stitch_wd
				modelName = string.Format("M_{0}_wd", clubInfo.model_file_name);
				break;
			case eClubModelType.IRON: // ex) M_Stitch_i
				modelName = string.Format("M_{0}_i", clubInfo.model_file_name);
				break;
			case eClubModelType.WEDGE: // ex) M_Stitch_we
				modelName = string.Format("M_{0}_we", clubInfo.model_file_name);
				break;
			case eClubModelType.PUTTER: // ex) M_Stitch_p
				modelName = string.Format("M_{0}_p", clubInfo.model_file_name);
				break;
		}
		
		modelName = GetFileName(modelName, eResourceGroup.Club);

		_instance.sb.Length = 0;
		_instance.sb.AppendFormat("resource/club/{0}.kkr",modelName);

		byte[] buff = null;

		bool isIosLocalCheck = IsIOSVersionCheck(modelName, eResourceGroup.Club);
		bool exist = DataManager.LoadFile(_instance.sb.ToString(), out buff, isIosLocalCheck);

		if (exist && (isIosLocalCheck || IsVersionMatched(buff, modelName, eResourceGroup.Club)))
		{
		    m_clubRequest.Add(key, new ResourceRequest(null, modelName, try_count, callback, buff));
		}
		else
		{
		    _instance.sb.Length = 0;
		
		    // The web key combines the index and the detail type name, so entries of one skin do
		    // not share a download key.
		    _instance.sb.AppendFormat("Club{0}{1}", clubSkinIndex, detailType.ToString());
			
		    string string_key = _instance.sb.ToString();
			
			_instance.sb.Length = 0;
			_instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/club/{1}/{2}.kkr", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, modelName);
			
		    WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());
			
		    m_clubRequest.Add(key, new ResourceRequest(string_key, modelName, try_count, callback, null));
		}
	}

	public static void RequestResource_Bag(int index, Action<ResourceResponse> callback, int try_count = 1)
	{
		ResourceRequest request = null;

		if (m_bagRequest.TryGetValue(index, out request))
		{
			request.callback += callback;
			return;
		}
	}

	/// <summary>
	/// Same flow as clothes, using the ball table's item_model and the Ball group, without a
	/// low-quality variant. Local files live under resource/ball with the .kjs extension, the path
	/// RequestCheck saves to.
	/// </summary>
	public static void RequestResource_Ball(int index, Action<ResourceResponse> callback, int try_count = 1)
	{
		ResourceRequest request = null;

		if (m_ballRequest.TryGetValue(index, out request))
		{

			request.callback += callback;
			return;
		}
		var ballInfo = Shared.Global_BallItemTable.GetItemInfo(index);
		if (ballInfo == null)
		{
			return;
		}

		string modelName = ballInfo.item_model;
		
		modelName = GetFileName(modelName, eResourceGroup.Ball);
		_instance.sb.Length = 0;
		_instance.sb.AppendFormat("resource/ball/{0}.kjs",modelName);

		byte[] buff = null;

		bool isIosLocalCheck = IsIOSVersionCheck(modelName, eResourceGroup.Ball);
		bool exist = DataManager.LoadFile(_instance.sb.ToString(), out buff, isIosLocalCheck);

		if (exist && (isIosLocalCheck || IsVersionMatched(buff, modelName, eResourceGroup.Ball)))
		{
			m_ballRequest.Add(index, new ResourceRequest(null, modelName, try_count, callback, buff));
		}
		else
		{
			_instance.sb.Length = 0;
			_instance.sb.AppendFormat("ball{0}", index);
			string string_key = _instance.sb.ToString();
			
			_instance.sb.Length = 0;
			_instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/ball/{1}/{2}.kkr", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, modelName);
			WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());
			
			m_ballRequest.Add(index, new ResourceRequest(string_key, modelName, try_count, callback, null));
		}
	}

	/// <summary>
	/// The name is mapped before the lookup, so the dictionary key and the save path both use the
	/// table's file name. Unlike the other kinds, the download path has no build-target segment.
	/// </summary>
	public static void RequestResource_Image(string imageName, Action<ResourceResponse> callback, int try_count = 1)
    {
        imageName = GetFileName(imageName, eResourceGroup.Image);

		ResourceRequest request = null;

		if (m_imageRequest.TryGetValue(imageName, out request))
		{
			request.callback += callback;
			return;
		}

		_instance.sb.Length = 0;
		_instance.sb.AppendFormat("resource/image/{0}.moo", imageName);
		byte[] buff = null;

		bool isIosLocalCheck = IsIOSVersionCheck(imageName, eResourceGroup.Image);
		bool exist = DataManager.LoadFile(_instance.sb.ToString(),out buff, isIosLocalCheck);
		if (exist && (isIosLocalCheck || IsVersionMatched(buff, imageName, eResourceGroup.Image)))
		{
			m_imageRequest.Add(imageName, new ResourceRequest(null, imageName, try_count, callback, buff));
		}
		else
		{
			_instance.sb.Length = 0;
			_instance.sb.AppendFormat("Image{0}", imageName);
			string string_key = _instance.sb.ToString();

			_instance.sb.Length = 0;
			_instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/image/{1}.moo", GameServerInfo.clientInfo.ClientType, imageName);
			WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());

			m_imageRequest.Add(imageName, new ResourceRequest(string_key, imageName, try_count, callback, null));
		}
    }

    /// <summary>
    /// Same pattern as images: the name is mapped first and then used as dictionary key, file name
    /// and part of the web key sound{name}. The download path includes the build target.
    /// </summary>
    public static void RequestResource_SoundBundle(string name, Action<ResourceResponse> callback, int try_count = 1)
    {
        name = GetFileName(name, eResourceGroup.Sound);

        ResourceRequest request = null;
        if (m_SoundBundleRequest.TryGetValue(name, out request))
        {
            request.callback += callback;
            return;
        }

        _instance.sb.Length = 0;
        _instance.sb.AppendFormat("resource/sound/{0}.khs", name);

        byte[] buff = null;
        bool isIosLocalCheck = IsIOSVersionCheck(name, eResourceGroup.Sound);
        bool exist = DataManager.LoadFile(_instance.sb.ToString(), out buff, isIosLocalCheck);
        if (exist && (isIosLocalCheck || IsVersionMatched(buff, name, eResourceGroup.Sound)))
        {
            m_SoundBundleRequest.Add(name, new ResourceRequest(null, name, try_count, callback, buff));
        }
        else
        {
            _instance.sb.Length = 0;
            _instance.sb.AppendFormat("sound{0}", name);
            string string_key = _instance.sb.ToString();

            _instance.sb.Length = 0;
			_instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/sound/{1}/{2}.khs", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, name);
            WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());

            m_SoundBundleRequest.Add(name, new ResourceRequest(string_key, name, try_count, callback, null));
        }
    }

    /// <summary>
    /// Always downloads: there is no local-file check and no name mapping. RequestCheck saves the
    /// result as resource/{name}.zip without a version check.
    /// </summary>
    public static void RequestResource_ZipFile(string name, Action<ResourceResponse> callback, int try_count = 1)
    {
        ResourceRequest request = null;
        if (m_zipFileRequest.TryGetValue(name, out request))
        {
            request.callback += callback;
            return;
        }

        _instance.sb.Length = 0;
        _instance.sb.AppendFormat("Zip{0}", name);
        string string_key = _instance.sb.ToString();

        _instance.sb.Length = 0;
        _instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/{1}.zip", GameServerInfo.clientInfo.ClientType, name);
        WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());

        m_zipFileRequest.Add(name, new ResourceRequest(string_key, name, try_count, callback, null));
    }

    /// <summary>
    /// Same pattern as sounds for character animations, with the CharacterAni group, the .bmj
    /// extension and CharAnimation{name} as the web key.
    /// </summary>
    public static void RequestResource_CharAnimation(string name, Action<ResourceResponse> callback, int try_count = 1)
    {
        name = GetFileName(name, eResourceGroup.CharacterAni);

        ResourceRequest request = null;
        if (m_charAnimationRequest.TryGetValue(name, out request))
        {
            request.callback += callback;
            return;
        }

        _instance.sb.Length = 0;
        _instance.sb.AppendFormat("resource/characterani/{0}.bmj", name);

        byte[] buff = null;
        bool isIosLocalCheck = IsIOSVersionCheck(name, eResourceGroup.CharacterAni);
        bool exist = DataManager.LoadFile(_instance.sb.ToString(), out buff, isIosLocalCheck);
        if (exist && (isIosLocalCheck || IsVersionMatched(buff, name, eResourceGroup.CharacterAni)))
        {
            m_charAnimationRequest.Add(name, new ResourceRequest(null, name, try_count, callback, buff));
        }
        else
        {
            _instance.sb.Length = 0;
            _instance.sb.AppendFormat("CharAnimation{0}", name);
            string string_key = _instance.sb.ToString();

            _instance.sb.Length = 0;
			_instance.sb.AppendFormat("http://cdn.game.example/game/{0}/resource/characterani/{1}/{2}.bmj", GameServerInfo.clientInfo.ClientType, BuildInfo.BUILD_TARGET_STR, name);
            WebManager.EnqueueWebRequest(string_key, _instance.sb.ToString());

            m_charAnimationRequest.Add(name, new ResourceRequest(string_key, name, try_count, callback, null));
        }
    }

	/// <summary>
	/// Probes the URL with a coroutine first and queues a download only when the probe succeeds. If
	/// the probe fails, nothing is queued and the callback is never called. The URL serves as the
	/// dictionary key, the web key and the model name.
	/// </summary>
	public static void RequestResource_ProfileImage(string url, Action<ResourceResponse> callback, int try_count = 1)
	{
		ResourceRequest request = null;
		
		if (m_profileImageRequest.TryGetValue(url, out request))
		{
			request.callback += callback;
            return;
		}
        _instance.StartCoroutine(_instance._WebCheck(url, delegate(bool bCheck) {            
            if(bCheck == true)
            {
                WebManager.EnqueueWebRequest(url);

                // Another call for the same URL may have registered while this probe ran, so Add
                // is guarded against a duplicate key.
                if(m_profileImageRequest.ContainsKey(url) == false)
                {
                    m_profileImageRequest.Add(url, new ResourceRequest(url, url, try_count, callback, null));
                }
            }
        }));
	}
   
    /// <summary>
    /// Checks whether the local file for an item index is present and valid. The index type decides
    /// the table, directory, extension and group. Items missing from their table count as matched,
    /// so callers see nothing to download for them.
    /// </summary>
    public static bool RequestVersionMatch(int index, eClubModelType clubType = eClubModelType.MAX)
    {
        var type = IndexSystem.GetType(index);

        string name = string.Empty;
        string index_str = string.Empty;
        string s_pDir = string.Empty;

        eResourceGroup group = eResourceGroup.MAX;

        switch (type)
        {
            case IndexSystem.eIndexType.CHRACTER:
                {
                    var info = CharacterTable.Get(index);
                    if (info == null)
                    {
                        return true;
                    }

                    // The same _L rule as the character loader, so the check looks at the file
                    // that RequestResource_Character would load at the current quality level.
                    if( QualitySettings.GetQualityLevel() == 0 || QualitySettings.GetQualityLevel() == 1 )
                    {
                        _instance.sb.Length = 0;
                        _instance.sb.AppendFormat("{0}_L", info.model_name);
                        name = _instance.sb.ToString();
                    }
                    else
                    {
                        name = info.model_name;
                    }
                    
                    index_str = ".ara";
                    s_pDir = "resource/character/";
                    group = eResourceGroup.Character;
                }
                break;
            case IndexSystem.eIndexType.EQUIP:
                {
                    var info = Global_ClothesItemTable.GetItemInfo(index);
                    if (info == null)
                    {
                        return true;
                    }

                    if( QualitySettings.GetQualityLevel() == 0 || QualitySettings.GetQualityLevel() == 1 )
                    {
                        _instance.sb.Length = 0;
                        _instance.sb.AppendFormat("{0}_L", info.model_file_name);
                        name = _instance.sb.ToString();
                    }
                    else
                    {
                        name = info.model_file_name;
                    }
                    
                    index_str = ".psw";
                    s_pDir = "resource/costume/";
                    group = eResourceGroup.Costume;
                }
                break;
			// Club-set indexes read the beauty table and are stored with costumes, matching
			// RequestResource_Beauty.
			case IndexSystem.eIndexType.CLUBSET:
				{
					var info = Global_BeautyItemTable.GetItemInfo(index);
				    if (info == null)
				    {
				        return true;
				    }
				    	name = info.model_file_name;
				    	
				    	index_str = ".psw";
				    	s_pDir = "resource/costume/";
				    	group = eResourceGroup.Costume;
				}
				break;
            // Base-club indexes are checked against the bag directory and the .kdn extension with
            // the Bag group.
            case IndexSystem.eIndexType.BASECLUB:
                {
                    var info = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(index);
                    if (info == null)
                    {
                        return true;
                    }

                    name = info.model_file_name;

                    index_str = ".kdn";
                    s_pDir = "resource/bag/";
                    group = eResourceGroup.Bag;
                }
                break;
            case IndexSystem.eIndexType.CLUBBAG:
                break;
            case IndexSystem.eIndexType.BALL:
                {
                    var info = Global_BallItemTable.GetItemInfo(index);
                    if (info == null)
                    {
                        return true;
                    }
                    index_str = ".kjs";
                    name = info.item_model;


                    s_pDir = "resource/ball/";
                    group = eResourceGroup.Ball;
                }
                break;
        }

        // The path is directory + mapped name + extension: a ball becomes resource/ball/ + name +
        // .kjs.
        name = GetFileName(name, group);

        _instance.sb.Length = 0;
        _instance.sb.AppendFormat("{0}{1}{2}", s_pDir, name, index_str);

		byte[] buff = null;
		bool isIosLocalCheck = IsIOSVersionCheck(name, group);
		bool exist = DataManager.LoadFile(_instance.sb.ToString(), out buff, isIosLocalCheck);
        if (exist && (isIosLocalCheck || IsVersionMatched(buff, name, group)))
        {
            return true;
        }

		return false;
    }

    /// <summary>
    /// The name is used as given, without GetFileName, so callers pass the already-mapped file
    /// name. Only Image, Ground and CharacterAni set a directory and an extension.
    /// </summary>
    public static bool RequestVersionMatch(string name, eResourceGroup group)
    {
        // a.moo
        // 퍼블리서 이미지, 그라운드 사용 
        string buff_name = name;

        string index_str = string.Empty;
        string s_pDir = string.Empty;

        switch (group)
        {
            case eResourceGroup.Image:
                {
                    s_pDir = "resource/image/";
                    index_str = ".moo";
                }
                break;
            case eResourceGroup.Ground:
                {
                    s_pDir = "resource/ground/";
                    index_str = ".hsd";
                }
                break;
            case eResourceGroup.CharacterAni:
                {
                    s_pDir = "resource/characterani/";
                    index_str = ".bmj";
                }
                break;
        }

        _instance.sb.Length = 0;
        _instance.sb.AppendFormat("{0}{1}{2}", s_pDir, buff_name, index_str);

        byte[] buff = null;
        bool isIosLocalCheck = IsIOSVersionCheck(name, group);
        bool exist = DataManager.LoadFile(_instance.sb.ToString(), out buff, isIosLocalCheck);
        if (exist && (isIosLocalCheck  || IsVersionMatched(buff, name, group)))
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// Validates a buffer against the version-table row for the current build target. The first
	/// four bytes hold a version number; the rest is the payload, whose length must equal the
	/// table's size for that version. Group MAX skips all checks. A missing row, or a buffer
	/// shorter than four bytes, fails.
	/// </summary>
	public static bool IsVersionMatched(byte[] buff, string model_name, eResourceGroup group, bool downloaded = false)
    {
		if (group == eResourceGroup.MAX)
		{
			return true;
		}

		ResourceVersionInfo versionInfo = null;

		if (BuildInfo.BUILD_TARGET == BuildInfoTarget.android)
			versionInfo = ResourceVersionTable.GetResourceVersionInfo(model_name, eResourceTarget.Android, group);
		else if (BuildInfo.BUILD_TARGET == BuildInfoTarget.ios)
			versionInfo = ResourceVersionTable.GetResourceVersionInfo(model_name, eResourceTarget.iOS, group);
		else if (BuildInfo.BUILD_TARGET == BuildInfoTarget.webplayer)
			versionInfo = ResourceVersionTable.GetResourceVersionInfo(model_name, eResourceTarget.WebPlayer, group);

        if (versionInfo == null)
        {
            return false;
        }

        if (buff.Length < 4)
        {
            return false;
        }

        // Example: the table says current 7 with size 2048. A 2052-byte buffer whose header reads
        // 7 passes. A header of 6 fails for a cached file. For a download it passes only if
        // previous is 6 and the buffer is previousFileSize + 4 bytes long.
        int checkVersion = NetworkLibrary.Util.ByteArrToInt(buff, 0);

        if ((versionInfo.currentVersion != checkVersion))
        {
            if ((downloaded && (versionInfo.previousVersion != checkVersion)) || (!downloaded))
            {
                return false;
            }
        }
        // The size test compares the payload only, so the four header bytes are subtracted from
        // the buffer length.
        if (versionInfo.currentVersion == checkVersion)
        {
            if (versionInfo.currentFileSize != buff.Length - 4)
            {
                return false;
            }
        }
        else if (downloaded && versionInfo.previousVersion == checkVersion)
        {
            if (versionInfo.previousFileSize != buff.Length - 4)
            {
                return false;
            }
        }

        return true;
    }

	/// <summary>
	/// Returns true only on iOS, for groups other than MAX and Ground, when a local record exists
	/// for the name and its version is at least the table's current version. Callers then skip
	/// IsVersionMatched and pass true to LoadFile. The key for model Abc in group Ball is abcBall.
	/// </summary>
	public static bool IsIOSVersionCheck(string model_name, eResourceGroup group)
	{
		if(BuildInfo.BUILD_TARGET != BuildInfoTarget.ios) return false;
		
		if(group == eResourceGroup.MAX || group == eResourceGroup.Ground) return false;
		
		if(m_versionDic_iOSLocal.Count <= 0) return false;
		
		ResourceVersionInfo oldVersion = null;
		
		string key = model_name.ToLower() + group.ToString();
		
		m_versionDic_iOSLocal.TryGetValue(key, out oldVersion);
				
		if(oldVersion == null) return false;
		
		ResourceVersionInfo versionInfo  = ResourceVersionTable.GetResourceVersionInfo(model_name, eResourceTarget.iOS, group);
		
		if(versionInfo == null) return false;

		if(oldVersion.currentVersion >= versionInfo.currentVersion)
		{            
			return true;
		}
		else if(oldVersion.currentVersion < versionInfo.currentVersion)
		{
			return false;
		}

		return false;
	}

    /// <summary>
    /// Maps a model name to the file name in the version table for the current build target. Group
    /// MAX, a missing row, or a target other than android, ios or webplayer returns the input
    /// unchanged.
    /// </summary>
    public static string GetFileName(string model_name, eResourceGroup group)
    {
        if (group == eResourceGroup.MAX)
        {
            return model_name;
        }

        ResourceVersionInfo versionInfo = null;
        if (BuildInfo.BUILD_TARGET == BuildInfoTarget.android)
            versionInfo = ResourceVersionTable.GetResourceVersionInfo(model_name, eResourceTarget.Android, group);
        else if (BuildInfo.BUILD_TARGET == BuildInfoTarget.ios)
            versionInfo = ResourceVersionTable.GetResourceVersionInfo(model_name, eResourceTarget.iOS, group);
        else if (BuildInfo.BUILD_TARGET == BuildInfoTarget.webplayer)
            versionInfo = ResourceVersionTable.GetResourceVersionInfo(model_name, eResourceTarget.WebPlayer, group);

        if(versionInfo == null)
        {
            return model_name;
        }
        else
        {
            return versionInfo.fileName;
        }
    }

    /// <summary>
    /// Runs the same checks as IsVersionMatched against a row supplied by the caller, returning a
    /// result code and a description instead of a bool. The codes are: 1 no row, 2 under four
    /// bytes, 3 version differs, 4 current size differs, 5 previous size differs. Success adds only
    /// result 0 with no description.
    /// </summary>
    public static Dictionary<string, string> checkFileIntegrityFromTableData(byte[] buff, string model_name, ResourceVersionInfo versionInfo, bool downloaded = false)
    {
        string keyResult = "result";
        string keyDesc = "description";

        Dictionary<string, string> dic = new Dictionary<string, string>() ;

        if (versionInfo == null)
        {
            dic.Add(keyResult, "1");
            dic.Add(keyDesc, "테이블 정보가 없음.");
            return dic;
        }

        if (buff.Length < 4)
        {
            dic.Add(keyResult, "2");
            dic.Add(keyDesc, "파일이 다운로드 받아지지 않음.");
            return dic;
        }

       
        // Codes 3 to 5 put the table and file values into the description. Sizes are counted
        // without the four-byte header, as in IsVersionMatched.
        int checkVersion = NetworkLibrary.Util.ByteArrToInt(buff, 0);

        if ((versionInfo.currentVersion != checkVersion))
        {
            if ((downloaded && (versionInfo.previousVersion != checkVersion)) || (!downloaded))
            {
                dic.Add(keyResult, "3");
                dic.Add(keyDesc, "버전이 서로 다름. Table : " + versionInfo.currentVersion + " File : " + checkVersion);
                return dic;
            }
        }
        if (versionInfo.currentVersion == checkVersion)
        {
            if (versionInfo.currentFileSize != buff.Length - 4)
            {
                int checkSize = buff.Length - 4;
                dic.Add(keyResult, "4");
                dic.Add(keyDesc, "파일크기가 서로 다름. Table : " + versionInfo.currentFileSize.ToString() + " File : " + checkSize.ToString());
                return dic;
            }
        }
        else if (downloaded && versionInfo.previousVersion == checkVersion)
        {
            if (versionInfo.previousFileSize != buff.Length - 4)
            {
                int checkSize = buff.Length - 4;
                dic.Add(keyResult, "5");
                dic.Add(keyDesc, "파일크기가 서로 다름. (이전버전) Table : " + versionInfo.previousFileSize.ToString() + " File : " + checkSize.ToString());
                return dic;
            }
        }

        dic.Add(keyResult, "0");

        return dic;
    }

	#region InternalFunc

	/// <summary>
	/// Fetches the URL once and reports true through onComplete when the request finished with no
	/// error text, false otherwise. The using block disposes the WWW after the check, so only the
	/// outcome is kept, not the data.
	/// </summary>
	private System.Collections.IEnumerator _WebCheck(string url, System.Action<bool> onComplete)
	{
        using (WWW www = new WWW(url))
        {
            yield return www;

            if (www.isDone)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    onComplete(true);
                }
                else
                {
                    onComplete(false);
                }
            }
        }
	}

	#endregion InternalFunc
}
