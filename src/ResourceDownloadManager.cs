/*
 * Drives the startup resource patch as a state machine. TABLE waits for the tables and READY waits
 * for a RESOURCE_START message. After that, each category state fills a shared queue in OnEnter,
 * and OnUpdate downloads the entries one at a time, moving to the next state when the queue is
 * empty and nothing is pending. Leaving READY counts every pending download, so the label and
 * slider can show done over total across all categories. ResourceDownloadSuccess clears the
 * pending entry, which gates the next request. END hides the object and reports the elapsed patch
 * time.
 */
using UnityEngine;
using System;
using System.Text;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Collections;
using System.Collections.Generic;
using Shared;

/// <summary>
/// 게임 시작시 패치할 리소스를 다운로드 하는 클래스입니다.
/// </summary>
public class ResourceDownloadManager : StateMachine<eResourceDownloadManagerState, eResourceDownloadManagerMessage> {
	/// <summary>
	/// Describes one queued download. Which fields matter depends on the constructor used: an
	/// integer item index with a club detail type, a resource file name, or hole info.
	/// </summary>
	private class DownloadResource {
		public int resource_index;								// 클럽, 가방, 공, 의상의 인덱스
		public ICourseHoleInfo holeinfo;						// 그라운드의 홀 정보
		public string resource_string;							// 리소스에서의 파일명스트링
		public eClubDetailType club_detail_type;				// 세부 모델타입

		/// <summary>
		/// The detail type defaults to MAX, and every category in OnEnter also passes MAX
		/// explicitly.
		/// </summary>
		public DownloadResource(int resource_index_in, eClubDetailType club_model_type_in = eClubDetailType.MAX) {
			resource_index = resource_index_in;
			club_detail_type = club_model_type_in;
		}

		/// <summary>
		/// resource_index keeps its default 0 here. ResourceDownloadSuccess compares that 0 with
		/// rr.index for name-keyed downloads such as the animations and the image pack.
		/// </summary>
		public DownloadResource(string resource_string_in) {
			resource_string = resource_string_in;
		}

		public DownloadResource(ICourseHoleInfo holeinfo_in) {
			// Integer division drops the hole number: for CourseIndex 3 and HoleNum 7 this is (30
			// + 7) / 10 = 3. So any HoleNum from 0 to 9 yields the course index itself.
			resource_index = (holeinfo_in.CourseIndex * 10 + holeinfo_in.HoleNum) / 10;
			holeinfo = holeinfo_in;
		}
	}

	// 리소스 다운로드 상태 UI
	public UILabel Label_State;							// 상태텍스트
	public UILabel Label_DownloadPercent;				// 퍼센트 텍스트
	public UISlider Slider_Percent;						// 리소스 다운로드 진행 UI
	public LoadingUI_Tip LoadingTip;					// 로딩 TIP UI

	// Member Variables
	private float deltaTime;							// DeltaTime Sum
	/// <summary>
	/// Length of the status text being shown by the one-second ellipsis cycle in OnUpdate; 0 means
	/// the full text is shown.
	/// </summary>
	private int messageStateCount;
	/// <summary>
	/// State whose text was last written into sb. A mismatch in OnUpdate restarts the cycle with
	/// the full text.
	/// </summary>
	private int checkState;								// 상태
	private int totalDownloadCount;						// 토탈 다운로드 카운트
	private int currentDownloadCount;					// 현재까지 진행한 다운로드 카운트
	private DownloadResource m_currentDownloadResource;	// 현 다운로드 리소스의 정보
	/// <summary>
	/// Entries still to download in the current category. OnEnter fills it, and OnUpdate drains it
	/// one entry at a time whenever no download is pending.
	/// </summary>
	private Queue<DownloadResource> m_keyQueue = new Queue<DownloadResource>();
	private List<string> m_MapCheckList = new List<string>();
	/// <summary>
	/// One localized status text per state, indexed by the state's integer value, so the enum order
	/// must match the 13 slots filled in OnLocalize.
	/// </summary>
	private string[] strStateMesage = new string[13];
	/// <summary>
	/// Estimated unzip progress for the image pack. It grows by frame time and is capped at 1.
	/// </summary>
	private float extractRate;
	/// <summary>
	/// Set when the image directory is missing. The image pack is then fetched as a zip and
	/// unpacked on success.
	/// </summary>
	private bool isExtract;
	/// <summary>
	/// Once RESOURCE_NETWORK_DISCONNECTED sets this, OnUpdate does nothing more. Within this class,
	/// only Start clears it.
	/// </summary>
	private bool isNetworkDisconnected;

	// Const Variables
	private readonly string strFormatDownloadPercent = "{0:n0}%";		// 퍼센트 포멧 스트링

	// 로딩 TIP이 띄워지는 다운로드 수
	private readonly int SHOW_LOADING_TIP_COUNT = 10;

	/// <summary>
	/// Pending load of the sound bundle. ResourceResponse_Sound sets it, and the SOUND state polls
	/// it until isDone.
	/// </summary>
	private UnityEngine.AssetBundleCreateRequest m_abcr;
	/// <summary>
	/// Reused buffer for the status text. OnUpdate refills it only once a second, so between ticks
	/// the label keeps the last text.
	/// </summary>
	System.Text.StringBuilder sb = new StringBuilder();
	/// <summary>
	/// Set when RESOURCE_START arrives. END subtracts it from the current UTC time to report the
	/// patch seconds.
	/// </summary>
	DateTime timePacth = default(DateTime);

	// Unity Functions
	void Start() {
		// Starts in TABLE, which waits for the data tables to load before anything is counted or
		// queued.
		Initialize(eResourceDownloadManagerState.TABLE);

		isExtract = false;
		isNetworkDisconnected = false;
		OnLocalize();
	}

	void OnDestroy() {

	}

	public void OnLocalize() {
		strStateMesage[0] = Localization.Get("LOGIN_DESC_LOADING_INIT");
		strStateMesage[1] = Localization.Get("LOGIN_DESC_LOADING_TABLE");
		strStateMesage[2] = Localization.Get("LOGIN_DESC_LOADING_READY");
		strStateMesage[3] = Localization.Get("LOGIN_DESC_LOADING_CLUB");
		strStateMesage[4] = Localization.Get("LOGIN_DESC_LOADING_BALL");
		strStateMesage[5] = Localization.Get("LOGIN_DESC_LOADING_BAG");
		strStateMesage[6] = Localization.Get("LOGIN_DESC_LOADING_COSTUME");
		strStateMesage[7] = Localization.Get("LOGIN_DESC_LOADING_CHAR");
		strStateMesage[8] = Localization.Get("LOGIN_DESC_LOADING_IMAGE");
		strStateMesage[9] = Localization.Get("LOGIN_DESC_LOADING_GROUND");
		strStateMesage[10] = Localization.Get("LOGIN_DESC_LOADING_SOUND");
		strStateMesage[11] = Localization.Get("LOGIN_DESC_LOADING_SOUND");
		strStateMesage[12] = Localization.Get("LOGIN_DESC_LOADING_END");
	}

	/// <summary>
	/// 상태가 변경될 때 불리는 함수
	/// </summary>
	protected override void OnEnter(eResourceDownloadManagerState state) {
		messageStateCount = 0;
		Label_DownloadPercent.text = string.Empty;

		sb.Length = 0;
		// Shows the state's full text at once. OnUpdate's ellipsis cycle takes over on the next
		// one-second tick.
		sb.Append(strStateMesage[(int)state]);
		Label_State.text = sb.ToString();

		switch (state) {
			case eResourceDownloadManagerState.TABLE:
				Label_DownloadPercent.text = string.Empty;
				LoadingTip.gameObject.SetActive(false);
				break;
			case eResourceDownloadManagerState.CLUB:
				{
					// 판매 중인 클럽의 경우에만 패치
					Dictionary<int, Global_BaseClubItemInfo>.Enumerator enumerator = Global_BaseClubItemTable.GetAllInfos().GetEnumerator();
					while (enumerator.MoveNext()) {
						if (ShopProductTable.CheckSalesItem(enumerator.Current.Key) && ResourceManager.RequestVersionMatch(enumerator.Current.Key, eClubModelType.MAX) == false) {
							m_keyQueue.Enqueue(new DownloadResource(enumerator.Current.Key, (eClubDetailType.MAX)));
						}
					}
				} break;
			case eResourceDownloadManagerState.BALL:
				{
					Dictionary<int, Global_BallItemInfo>.Enumerator enumerator = Global_BallItemTable.GetAllInfos().GetEnumerator();
					while (enumerator.MoveNext()) {
						if (ShopProductTable.CheckSalesItem(enumerator.Current.Key) && ResourceManager.RequestVersionMatch(enumerator.Current.Key, eClubModelType.MAX) == false) {
							m_keyQueue.Enqueue(new DownloadResource(enumerator.Current.Key, eClubDetailType.MAX));
						}
					}
				} break;
			// Nothing is queued for bags, so OnUpdate passes straight on to COSTUME on the next
			// frame.
			case eResourceDownloadManagerState.BAG:
				break;
			case eResourceDownloadManagerState.COSTUME:
				{
					Dictionary<int, Global_ClothesItemInfo>.Enumerator enumerator1 = Global_ClothesItemTable.GetAllItemInfo().GetEnumerator();
					while (enumerator1.MoveNext()) {
						if (ResourceManager.RequestVersionMatch(enumerator1.Current.Key, eClubModelType.MAX) == false) {
							m_keyQueue.Enqueue(new DownloadResource(enumerator1.Current.Key, eClubDetailType.MAX));
						}
					}

					Dictionary<ItemKey, Global_BeautyItemInfo>.Enumerator enumerator2 = Global_BeautyItemTable.GetAllItemInfo().GetEnumerator();
					while (enumerator2.MoveNext()) {
						// Beauty entries are keyed by ItemKey, so the item_index in each value is
						// what gets checked and queued.
						if (ResourceManager.RequestVersionMatch(enumerator2.Current.Value.item_index, eClubModelType.MAX) == false) {
							m_keyQueue.Enqueue(new DownloadResource(enumerator2.Current.Value.item_index, eClubDetailType.MAX));
						}
					}
				} break;
			case eResourceDownloadManagerState.CHARACTER:
				{
					Dictionary<int, BaseCharacterInfo>.Enumerator enumerator = CharacterTable.GetAllInfos().GetEnumerator();
					while (enumerator.MoveNext()) {
						if (ResourceManager.RequestVersionMatch(enumerator.Current.Key, eClubModelType.MAX) == false) {
							m_keyQueue.Enqueue(new DownloadResource(enumerator.Current.Key, eClubDetailType.MAX));
						}
					}
				} break;
			case eResourceDownloadManagerState.ANIMATION:
				{
					// Checks the female animation set, then the male one. Each is queued by name
					// only when its version does not match.
					for (int i = 0; i < 2; ++i) {
						if (i == 0) {
							if (ResourceManager.RequestVersionMatch("FemaleCharacterAni", eResourceGroup.CharacterAni) == false) {
								m_keyQueue.Enqueue(new DownloadResource("FemaleCharacterAni"));
							}
						} else {
							if (ResourceManager.RequestVersionMatch("MaleCharacterAni", eResourceGroup.CharacterAni) == false) {
								m_keyQueue.Enqueue(new DownloadResource("MaleCharacterAni"));
							}
						}
					}
				} break;
			case eResourceDownloadManagerState.IMAGE:
				{
					// A download starts only when the image directory is missing, and then it
					// fetches a zip to extract.
					if (DataManager.ExistsDirectory("resource/image/") == false) {
						isExtract = true;
						extractRate = 0;
						m_keyQueue.Enqueue(new DownloadResource("image"));
					}
				} break;
			case eResourceDownloadManagerState.GROUND:
				// Only the map check list is reset here. No ground entries are queued, so OnUpdate
				// moves on to SOUND once it finds the queue empty.
				m_MapCheckList.Clear();
				break;
			case eResourceDownloadManagerState.SOUND:
				// If the bundle is already loaded, the state goes straight to END. Otherwise the
				// request's callback hands the data to SoundLoader, and OnUpdate waits for the
				// result.
				if (SoundBundle.isLoaded() == false) {
					ResourceManager.RequestResource_SoundBundle("SoundBundle", ResourceResponse_Sound);
				} else {
					SetState(eResourceDownloadManagerState.END);
				}
				break;
			case eResourceDownloadManagerState.END:
				this.gameObject.SetActive(false);


				// 리소스 다운로드 종료
				BelmeLia.LOG_ACCOUNT_PATCHEND psLog = new BelmeLia.LOG_ACCOUNT_PATCHEND();
				// Whole seconds since RESOURCE_START; the int cast truncates any fraction.
				psLog.PatchTime = (int)((DateTime.UtcNow - timePacth).TotalSeconds);			
				BelmeLiaManager.Instance.SendLog_ACCOUNT_PATCH_END(psLog);
				break;
		}
	}

	/// <summary>
	/// Sound 번들 로딩 Resoonse
	/// </summary>
	/// <param name="res"></param>
	void ResourceResponse_Sound(ResourceResponse res) {
		m_abcr = SoundLoader.LoadSoundRequest_Compressed(res.data);
	}

	/// <summary>
	/// 상태가 종료될 때 불리는 함수
	/// </summary>
	protected override void OnExit(eResourceDownloadManagerState state) {
		switch (state) {
			case eResourceDownloadManagerState.READY:

				// Counting happens while leaving READY: after the tables are ready and before CLUB
				// fills its first queue. This also restarts currentDownloadCount at 0.
				CheckTotalDownloadCount();

				// The loading tip appears only when more than 10 items are pending, so exactly 10
				// shows no tip.
				if (totalDownloadCount > SHOW_LOADING_TIP_COUNT) {
					LoadingTip.InitLoadingTip();
					LoadingTip.InitTipImg();
					LoadingTip.gameObject.SetActive(true);
				}

				break;
		}
	}

	/// <summary>
	/// 토탈 다운로드/로드 카운트를 체크합니다.
	/// </summary>
	private void CheckTotalDownloadCount() {
		currentDownloadCount = 0;
		totalDownloadCount = 0;

		// 다운로드할 클럽
		Dictionary<int, Global_BaseClubItemInfo>.Enumerator enumerator1 = Global_BaseClubItemTable.GetAllInfos().GetEnumerator();
		while (enumerator1.MoveNext()) {
			if (ShopProductTable.CheckSalesItem(enumerator1.Current.Key) && ResourceManager.RequestVersionMatch(enumerator1.Current.Key, eClubModelType.MAX) == false) {
				totalDownloadCount++;
			}
		}

		// 다운로드할 공
		Dictionary<int, Global_BallItemInfo>.Enumerator enumerator2 = Global_BallItemTable.GetAllInfos().GetEnumerator();
		while (enumerator2.MoveNext()) {
			if (ShopProductTable.CheckSalesItem(enumerator2.Current.Key) && ResourceManager.RequestVersionMatch(enumerator2.Current.Key, eClubModelType.MAX) == false) {
				totalDownloadCount++;
			}
		}

		// 다운로드할 의상
		Dictionary<int, Global_ClothesItemInfo>.Enumerator enumerator3 = Global_ClothesItemTable.GetAllItemInfo().GetEnumerator();
		while (enumerator3.MoveNext()) {
			if (ResourceManager.RequestVersionMatch(enumerator3.Current.Key, eClubModelType.MAX) == false) {
				totalDownloadCount++;
			}
		}

		// 다운로드할 화장
		Dictionary<ItemKey, Global_BeautyItemInfo>.Enumerator enumerator4 = Global_BeautyItemTable.GetAllItemInfo().GetEnumerator();
		while (enumerator4.MoveNext()) {
			if (ResourceManager.RequestVersionMatch(enumerator4.Current.Value.item_index, eClubModelType.MAX) == false) {
				totalDownloadCount++;
			}
		}

		// 다운로드할 캐릭터
		Dictionary<int, BaseCharacterInfo>.Enumerator enumerator5 = CharacterTable.GetAllInfos().GetEnumerator();
		while (enumerator5.MoveNext()) {
			if (ResourceManager.RequestVersionMatch(enumerator5.Current.Key, eClubModelType.MAX) == false) {
				totalDownloadCount++;
			}
		}

		// 다운로드할 애니메이션
		if (ResourceManager.RequestVersionMatch("FemaleCharacterAni", eResourceGroup.CharacterAni) == false) {
			totalDownloadCount++;
		}

		if (ResourceManager.RequestVersionMatch("MaleCharacterAni", eResourceGroup.CharacterAni) == false) {
			totalDownloadCount++;
		}

		// 다운로드할 이미지
		if (DataManager.ExistsDirectory("resource/image/") == false) {
			totalDownloadCount++;
		}

		// 다운로드할 Sound
		if (SoundBundle.isLoaded() == false) {
			totalDownloadCount++;
		}
	}

	/// <summary>
	/// 리소스 다운로드가 성공한 경우 불리는 함수
	/// </summary>
	/// <param name="rr"></param>
	private void ResourceDownloadSuccess(ResourceResponse rr) {
		// A response for any other index is ignored. The current entry stays set, so OnUpdate
		// keeps waiting for it instead of starting the next.
		if (m_currentDownloadResource != null && m_currentDownloadResource.resource_index == rr.index) {
			if (isExtract == true && m_currentDownloadResource.resource_string == "image") {
				// Unpacks the zip into the resource/image folder of the same save directory, the
				// folder whose absence caused the download.
				string strZipPath = DataManager.GetSaveDirectory(false) + "/resource/image.zip";
				string strResultPath = DataManager.GetSaveDirectory(false) + "/resource/image/";
				ExtractZipFile.Run(strZipPath, strResultPath);
			}

			isExtract = false;
			// Clearing the entry is what lets OnUpdate dequeue the next item or move to the next
			// state.
			m_currentDownloadResource = null;
		}
	}

	/// <summary>
	/// 매 프레임마다 불리는 함수
	/// </summary>
	protected override void OnUpdate() {
		if (isNetworkDisconnected == true) {
			return;
		}

		eResourceDownloadManagerState state = GetState();

		// The status-text animation runs only for states from TABLE up to, but not including, END,
		// in enum order.
		if (state >= eResourceDownloadManagerState.TABLE && state < eResourceDownloadManagerState.END) {
			deltaTime += Time.deltaTime;

			if (deltaTime >= 1f) {
				deltaTime = 0f;

				sb.Length = 0;

				// Every second the text cycles: full, one character dropped, then two dropped. For
				// a 10-character text ending in three dots, it shows the 9-character prefix, then
				// the 8-character prefix, then the whole text again. Texts of three characters or
				// fewer stay whole.
				if (checkState == (int)state) {
					if (strStateMesage[(int)state].Length > 3) {
						if (messageStateCount == 0) {
							messageStateCount = strStateMesage[(int)state].Length - 1;
							sb.Append(strStateMesage[(int)state].Remove(messageStateCount));
						} else {
							if (messageStateCount > strStateMesage[(int)state].Length - 2) {
								messageStateCount--;
								sb.Append(strStateMesage[(int)state].Remove(messageStateCount));
							} else {
								messageStateCount = 0;
								sb.Append(strStateMesage[(int)state]);
							}
						}
					} else {
						messageStateCount = 0;
						sb.Append(strStateMesage[(int)state]);
					}
				} else {
					checkState = (int)state;
					sb.Append(strStateMesage[(int)state]);
				}
			}
		}

		float progress = 0f;

		switch (state) {
			case eResourceDownloadManagerState.TABLE:
				Label_DownloadPercent.text = string.Empty;
				// TABLE only waits. READY then holds until the RESOURCE_START message moves on to
				// CLUB.
				if (TableLoader.IsInitialized()) {
					SetState(eResourceDownloadManagerState.READY);
				}
				break;
			case eResourceDownloadManagerState.CLUB:
				{
					// Each download state follows the same pattern. When idle with items left, it
					// dequeues one, counts it and requests it, then returns so the label is not
					// updated this frame. When idle with an empty queue, it collects garbage and
					// moves to the next state. Otherwise a download is pending.
					if (m_currentDownloadResource == null && m_keyQueue.Count > 0) {
						progress = 0f;
						m_currentDownloadResource = m_keyQueue.Dequeue();
						// The count rises when a request starts, not when it finishes, so the
						// label shows the item in progress: 1 / 8 during the first download.
						currentDownloadCount++;
						ResourceManager.RequestResource_Club(m_currentDownloadResource.resource_index, m_currentDownloadResource.club_detail_type, ResourceDownloadSuccess);
						return;
					} else if (m_currentDownloadResource == null && m_keyQueue.Count == 0) {
						GC.Collect();
						SetState(eResourceDownloadManagerState.BALL);
						return;
					} else {
						KeyValuePair<int, eClubDetailType> resource_info = new KeyValuePair<int, eClubDetailType>(m_currentDownloadResource.resource_index, m_currentDownloadResource.club_detail_type);
						progress = ResourceManager.GetClubProgress(resource_info);
					}
				} break;
			case eResourceDownloadManagerState.BALL:
				{
					if (m_currentDownloadResource == null && m_keyQueue.Count > 0) {
						progress = 0f;
						m_currentDownloadResource = m_keyQueue.Dequeue();
						currentDownloadCount++;
						ResourceManager.RequestResource_Ball(m_currentDownloadResource.resource_index, ResourceDownloadSuccess);
						return;
					} else if (m_currentDownloadResource == null && m_keyQueue.Count == 0) {
						GC.Collect();
						SetState(eResourceDownloadManagerState.BAG);
						return;
					} else {
						progress = ResourceManager.GetBallProgress(m_currentDownloadResource.resource_index);
					}
				} break;
			case eResourceDownloadManagerState.BAG:
				{
					if (m_currentDownloadResource == null && m_keyQueue.Count > 0) {
						progress = 0f;
						m_currentDownloadResource = m_keyQueue.Dequeue();
						currentDownloadCount++;
						ResourceManager.RequestResource_Bag(m_currentDownloadResource.resource_index, ResourceDownloadSuccess);
						return;
					} else if (m_currentDownloadResource == null && m_keyQueue.Count == 0) {
						GC.Collect();
						SetState(eResourceDownloadManagerState.COSTUME);
						return;
					} else {
						progress = ResourceManager.GetBagProgress(m_currentDownloadResource.resource_index);
					}
				} break;
			case eResourceDownloadManagerState.COSTUME:
				{
					if (m_currentDownloadResource == null && m_keyQueue.Count > 0) {
						progress = 0f;
						m_currentDownloadResource = m_keyQueue.Dequeue();
						currentDownloadCount++;
						// The same queue holds clothes and beauty indices, so the index type
						// decides which request to make.
						if (IndexSystem.GetType(m_currentDownloadResource.resource_index) == IndexSystem.eIndexType.CLUBSET) {
							ResourceManager.RequestResource_Beauty(m_currentDownloadResource.resource_index, ResourceDownloadSuccess);
						} else {
							ResourceManager.RequestResource_Clothes(m_currentDownloadResource.resource_index, ResourceDownloadSuccess);
						}
						return;
					} else if (m_currentDownloadResource == null && m_keyQueue.Count == 0) {
						GC.Collect();
						SetState(eResourceDownloadManagerState.CHARACTER);
						return;
					} else {
						progress = ResourceManager.GetClothesProgress(m_currentDownloadResource.resource_index);
					}
				} break;
			case eResourceDownloadManagerState.CHARACTER:
				{
					if (m_currentDownloadResource == null && m_keyQueue.Count > 0) {
						progress = 0f;
						m_currentDownloadResource = m_keyQueue.Dequeue();
						currentDownloadCount++;
						ResourceManager.RequestResource_Character(m_currentDownloadResource.resource_index, ResourceDownloadSuccess);
						return;
					} else if (m_currentDownloadResource == null && m_keyQueue.Count == 0) {
						GC.Collect();
						SetState(eResourceDownloadManagerState.ANIMATION);
						return;
					} else {
						progress = ResourceManager.GetCharacterProgress(m_currentDownloadResource.resource_index);
					}
				} break;
			case eResourceDownloadManagerState.ANIMATION:
				{
					if (m_currentDownloadResource == null && m_keyQueue.Count > 0) {
						progress = 0f;
						m_currentDownloadResource = m_keyQueue.Dequeue();
						currentDownloadCount++;
						ResourceManager.RequestResource_CharAnimation(m_currentDownloadResource.resource_string, ResourceDownloadSuccess);
						return;
					} else if (m_currentDownloadResource == null && m_keyQueue.Count == 0) {
						GC.Collect();
						// Images are fetched only on a local-area connection. On any other
						// reachability, the IMAGE and GROUND states are skipped and SOUND follows.
						if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.ReachableViaLocalAreaNetwork) {
							SetState(eResourceDownloadManagerState.IMAGE);
						} else {
							SetState(eResourceDownloadManagerState.SOUND);
						}
						return;
					} else {
						progress = ResourceManager.GetCharAnimationProgress(m_currentDownloadResource.resource_string);
					}
				} break;
			case eResourceDownloadManagerState.IMAGE:
				{
					if (m_currentDownloadResource == null && m_keyQueue.Count > 0) {
						progress = 0f;
						m_currentDownloadResource = m_keyQueue.Dequeue();
						currentDownloadCount++;
						// OnEnter set isExtract when the image directory was missing; only then is
						// the pack fetched as a zip.
						if (isExtract == true) {
							ResourceManager.RequestResource_ZipFile(m_currentDownloadResource.resource_string, ResourceDownloadSuccess);
						} else {
							ResourceManager.RequestResource_Image(m_currentDownloadResource.resource_string, ResourceDownloadSuccess);
						}
						return;
					} else if (m_currentDownloadResource == null && m_keyQueue.Count == 0) {
						GC.Collect();
						SetState(eResourceDownloadManagerState.GROUND);
						return;
					} else {
						if (isExtract == true) {
							extractRate += Time.deltaTime;

							if (extractRate >= 1f) {
								extractRate = 1f;
							}

							// Averages the zip download progress with the unzip estimate: 0.6
							// downloaded and 0.4 elapsed gives 0.5.
							progress = (ResourceManager.GetZipFileProgress(m_currentDownloadResource.resource_string) + extractRate) / 2;

						} else {
							progress = ResourceManager.GetImageProgress(m_currentDownloadResource.resource_string);
						}
					}
				} break;
			case eResourceDownloadManagerState.GROUND:
				{
					if (m_currentDownloadResource == null && m_keyQueue.Count > 0) {
						progress = 0f;
						m_currentDownloadResource = m_keyQueue.Dequeue();
						currentDownloadCount++;
						ResourceManager.RequestResource_Ground(m_currentDownloadResource.resource_index, ResourceDownloadSuccess);
						return;
					} else if (m_currentDownloadResource == null && m_keyQueue.Count == 0) {
						GC.Collect();
						SetState(eResourceDownloadManagerState.SOUND);
						return;
					} else {
						// Ground entries are identified by their hole info, so this depends on the
						// hole-info constructor having set holeinfo.
						progress = ResourceManager.GetGroundProgress(m_currentDownloadResource.holeinfo.CourseIndex, m_currentDownloadResource.holeinfo.HoleNum);
					}
				} break;
			case eResourceDownloadManagerState.SOUND:
				{
					// isDone is polled each frame. The count rises only once, after the bundle has
					// loaded, and END follows.
					if (m_abcr != null && m_abcr.isDone == true) {
						currentDownloadCount++;
						SoundLoader.LoadSound(m_abcr, null);
						m_abcr = null;
						GC.Collect();
						Resources.UnloadUnusedAssets();
						SetState(eResourceDownloadManagerState.END);
					}
				} break;
		}

		// TABLE and SOUND show the plain state text with a full slider instead of counts.
		if (state == eResourceDownloadManagerState.TABLE || state == eResourceDownloadManagerState.SOUND) {
			Label_State.text = strStateMesage[(int)state];
			Label_DownloadPercent.text = string.Empty;
			Slider_Percent.value = 1.0f;
			progress = 1.0f;
		} else {
			Label_State.text = string.Format("{0:G} ({1:G} / {2:G})", sb.ToString(), currentDownloadCount, totalDownloadCount);
			// With nothing to download, the label reads 100%.
			if (totalDownloadCount == 0) {
				Label_DownloadPercent.text = "100%";
				progress = 100f;
			} else {
				// Truncated percent of started items: 3 of 8 gives 37.5, shown as 37%, and the
				// slider gets 0.375.
				Label_DownloadPercent.text = string.Format(strFormatDownloadPercent, (int)(((float)currentDownloadCount / totalDownloadCount) * 100));
				progress = ((float)currentDownloadCount / totalDownloadCount);
			}

			Slider_Percent.value = progress;
		}
	}

	/// <summary>
	/// 메시지 수신시 불리는 함수
	/// </summary>
	/// <param name="message">Message.</param>
	protected override void OnMessage(eResourceDownloadManagerMessage message) {
		switch (message) {
			case eResourceDownloadManagerMessage.RESOURCE_START:

				// 패치시작.
				BelmeLia.LOG_ACCOUNT_PATCHSTART psLog = new BelmeLia.LOG_ACCOUNT_PATCHSTART(); 
				// The start log is sent and the clock started before entering CLUB, so the
				// reported patch time covers every category.
				BelmeLiaManager.Instance.SendLog_ACCOUNT_PATCH_START(psLog);
				timePacth = DateTime.UtcNow;
				SetState(eResourceDownloadManagerState.CLUB);
				break;
			case eResourceDownloadManagerMessage.RESOURCE_NETWORK_DISCONNECTED:
				// No state change happens here; OnUpdate simply stops, leaving the current state
				// and labels as they are.
				isNetworkDisconnected = true;
				break;
		}
	}
}
