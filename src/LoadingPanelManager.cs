/*
 * Displays loading screens as a singleton state machine: a full panel that fades in and out, a
 * transparent overlay at fixed alpha, tip screens, and a separate mini panel. Static entry points
 * call instance methods that update request counters (m_showCount, m_transShowCount) or the tip
 * flag m_isTipShow. From IDLE they also start a transition. OnUpdate animates the fades and polls
 * those counters, and when a display's requests run out it hides that display and picks the next
 * pending one. All displays share m_loadingPanel, so OnUpdate and SetPercent act on whichever
 * panel was entered last.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingPanelManager : StateMachine<eLoadingPanelManagerState, eLoadingPanelManagerMessage> {

	/// <summary>
	/// Seconds for the fade-in in SHOW. It also sets the half-way head start after SHOWALPHA and
	/// the slope of the fade-out in HIDE.
	/// </summary>
	const float	APPEAR_TIME		= 0.5f;
	/// <summary>
	/// Seconds HIDE waits before it forces alpha to 0 and chooses the next state.
	/// </summary>
	const float	DISAPPEAR_TIME	= 0.5f;

	/// <summary>
	/// Prefab used to create "LoadingPanel" when PanelManager has no panel by that name.
	/// </summary>
	public GameObject	LoadingObj;
	public GameObject	pfLoadingTipPanel;
	public GameObject	pfLoadingCostumePanel;
	public GameObject	pfLoadingResultTipPanel;
	public GameObject	pfLoadingSkillTipPanel;
	public GameObject	pfLoadingMiniPanel;

	/// <summary>
	/// Overwritten by every state that shows or hides a panel, so it refers to the most recently
	/// entered display, not to one fixed panel.
	/// </summary>
	UIPanel		m_loadingPanel;
	UIPanel		m_loadingMiniPanel;

	/// <summary>
	/// Read only on entry to SHOW, to decide whether the fade starts from half alpha.
	/// </summary>
	eLoadingPanelManagerState	m_stateBefore;
	/// <summary>
	/// Time.time at which the current SHOW fade-in or HIDE fade-out began.
	/// </summary>
	float		m_fShowTime;

	/// <summary>
	/// Outstanding Show calls minus Hide calls. SHOW is left only once this reaches zero.
	/// </summary>
	public int	m_showCount;
	/// <summary>
	/// Outstanding transparent-overlay requests. SHOWALPHA is left only once this reaches zero.
	/// </summary>
	public int	m_transShowCount;
	/// <summary>
	/// A flag, not a count: one HideLoadingTip clears it however many ShowLoadingTip calls came
	/// before.
	/// </summary>
	public bool m_isTipShow;

	private List<string> transCountList = new List<string>();
	private List<string> loaindPanelNameList = new List<string>();

	/// <summary>
	/// Set in Awake. Every static method goes through it and does nothing while it is null.
	/// </summary>
	static LoadingPanelManager _instance = null;

	//인스턴스
	void Awake()
	{
		// The most recent Awake wins, so the static API always drives the last instance created.
		_instance = this;
		DontDestroyOnLoad( this );
	}

	// Use this for initialization
	void Start () {
		// Starts the machine in IDLE, so the first Show-type call can trigger a transition.
		Initialize( eLoadingPanelManagerState.IDLE, false );
	}

	/// <summary>
	/// Reuses a panel already registered under the name and creates one from the prefab on the
	/// popup camera only if none exists, so repeated shows do not duplicate panels.
	/// </summary>
	UIPanel LoadLoadingPanel( GameObject targetObject, string name ) {

		UIPanel panel = PanelManager.GetPanel( name );
		if( panel == null ) {
			panel = PanelManager.CreatePanel( targetObject, name, true, eCameraType.POPUP );
		}

		return panel;
	}

	//상태입장
	protected override void	OnEnter( eLoadingPanelManagerState state ) {

		// Every show state starts the platform activity indicator and every hide state or IDLE
		// stops it, whatever happens in the switch below.
		if( state == eLoadingPanelManagerState.SHOWALPHA || state == eLoadingPanelManagerState.SHOW || state == eLoadingPanelManagerState.SHOW_LOADING_TIP || state == eLoadingPanelManagerState.SHOW_LOADING_COSTUME || state == eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP || state == eLoadingPanelManagerState.SHOW_LOADING_SKILLTIP ) {
			Handheld.StartActivityIndicator();
		} else if( state == eLoadingPanelManagerState.IDLE || state == eLoadingPanelManagerState.HIDEALPHA || state == eLoadingPanelManagerState.HIDE || state == eLoadingPanelManagerState.HIDE_LOADING_TIP || state == eLoadingPanelManagerState.HIDE_LOADING_COSTUME || state == eLoadingPanelManagerState.HIDE_LOADING_RESULTTIP || state == eLoadingPanelManagerState.HIDE_LOADING_SKILLTIP ) {
			Handheld.StopActivityIndicator();
		}

		switch( state ) {
		case eLoadingPanelManagerState.SHOW:
			m_loadingPanel = LoadLoadingPanel( LoadingObj, "LoadingPanel" );
			if( m_loadingPanel == null )	break;

			NGUITools.SetActive( m_loadingPanel.gameObject, true );
			// With no prior overlay the fade starts now at alpha 0.
			m_fShowTime = Time.time;

			if( m_stateBefore == eLoadingPanelManagerState.SHOWALPHA ) {
				// Backdating by APPEAR_TIME/2 = 0.25s keeps the fade continuous. On the first
				// update (Time.time - m_fShowTime) / 0.5 = 0.5, which matches the 0.5 alpha set
				// below.
				m_fShowTime = Time.time - APPEAR_TIME / 2.0f;
			}

			UISprite[] sprites = m_loadingPanel.gameObject.GetComponentsInChildren<UISprite>();
			for( int i=0; i<sprites.Length; i++ ) {
				Color col = sprites[i].color;

				if( m_stateBefore == eLoadingPanelManagerState.SHOWALPHA ) {
					sprites[i].color = new Color( col.r, col.g, col.b, 0.5f );
				} else {
					sprites[i].color = new Color( col.r, col.g, col.b, 0.0f );
				}
			}
			break;

		case eLoadingPanelManagerState.HIDE:
			m_loadingPanel = LoadLoadingPanel( LoadingObj, "LoadingPanel" );
			if( m_loadingPanel == null )	break;

			NGUITools.SetActive( m_loadingPanel.gameObject, false );
			// Starts the DISAPPEAR_TIME timer that OnUpdate checks before choosing the next state.
			m_fShowTime = Time.time;

			break;

		case eLoadingPanelManagerState.SHOWALPHA:

			// While a tip screen is requested, the machine still enters SHOWALPHA but shows no
			// overlay. m_transShowCount still decides when it leaves.
			if( m_isTipShow ) break;

			m_loadingPanel = LoadLoadingPanel( LoadingObj, "LoadingPanel" );
			if( m_loadingPanel == null )	break;

			NGUITools.SetActive( m_loadingPanel.gameObject, true );

			UISprite[] sprites2 = m_loadingPanel.gameObject.GetComponentsInChildren<UISprite>();
			for( int i=0; i<sprites2.Length; i++ ) {
				Color col = sprites2[i].color;
				// The overlay uses a fixed alpha of 0.65 with no fade, and OnUpdate does not
				// animate it.
				sprites2[i].color = new Color( col.r, col.g, col.b, 0.65f );
			}

			break;

		case eLoadingPanelManagerState.HIDEALPHA:

			// Deactivates whatever m_loadingPanel currently refers to, which is the overlay when
			// coming from SHOWALPHA.
			if( m_loadingPanel != null && m_loadingPanel.gameObject.activeSelf ) {
				NGUITools.SetActive( m_loadingPanel.gameObject, false );
			}

			// Every call that enters HIDEALPHA does so with m_transShowCount at zero, so only the
			// full panel and then the tip flag are checked here, before falling back to IDLE.
			if( m_showCount > 0 ) {
				SetState( eLoadingPanelManagerState.SHOW );
			} else if( m_isTipShow ) {
				// 배경 로딩 판넬 띄우기
				PanelManager.ShowPanel( "Panel_LoadingBackground", false );

				// rand is fixed at 0 here, so the first branch, SHOW_LOADING_TIP, is taken.
				int rand = 0;

				if( rand == 0 ) {
					SetState( eLoadingPanelManagerState.SHOW_LOADING_TIP );
				} else if( rand == 1 ) {
					SetState( eLoadingPanelManagerState.SHOW_LOADING_COSTUME );
				} else if( rand == 2 ) {
					SetState( eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP );
				} else if( rand == 3 ) {
					SetState( eLoadingPanelManagerState.SHOW_LOADING_SKILLTIP );
				}

			} else {
				SetState( eLoadingPanelManagerState.IDLE );
			}
			break;

		case eLoadingPanelManagerState.SHOW_LOADING_TIP:
			// Each tip state calls PanelManager.ShowPanel for the background panel before loading
			// its own panel.
			PanelManager.ShowPanel( "Panel_LoadingBackground", false );

			m_loadingPanel = LoadLoadingPanel( pfLoadingTipPanel, "LoadingTipPanel" );
			if( m_loadingPanel == null )	break;

			NGUITools.SetActive( m_loadingPanel.gameObject, true );

			// tip msg
			LoadingUI loadingUI_1 = m_loadingPanel.GetComponent< LoadingUI >();
			if( loadingUI_1 != null ) {
				// Called on every entry to this state, including re-entries after another display.
				loadingUI_1.ChangeTipMsg();
			}

			break;

		case eLoadingPanelManagerState.HIDE_LOADING_TIP:
			PanelManager.ShowPanel( "Panel_LoadingBackground", false );

			// Hide states only look the panel up by name and never create it. If it is missing,
			// only the background call has been made.
			m_loadingPanel = PanelManager.GetPanel( "LoadingTipPanel" );
			if( m_loadingPanel == null )	break;

			if( m_loadingPanel != null && m_loadingPanel.gameObject.activeSelf ) {
				NGUITools.SetActive( m_loadingPanel.gameObject, false );
			}

			break;

		case eLoadingPanelManagerState.SHOW_LOADING_COSTUME:
			PanelManager.ShowPanel( "Panel_LoadingBackground", false );

			m_loadingPanel = LoadLoadingPanel( pfLoadingCostumePanel, "LoadingCostumePanel" );
			if( m_loadingPanel == null )	break;

			NGUITools.SetActive( m_loadingPanel.gameObject, true );

			LoadingUI_Costume loadingUI_2 = m_loadingPanel.GetComponent< LoadingUI_Costume >();
			if( loadingUI_2 != null ) {
				loadingUI_2.SetCostume();
			}

			break;

		case eLoadingPanelManagerState.HIDE_LOADING_COSTUME:
			PanelManager.ShowPanel( "Panel_LoadingBackground", false );

			m_loadingPanel = PanelManager.GetPanel( "LoadingCostumePanel" );
			if( m_loadingPanel == null )	break;

			if( m_loadingPanel != null && m_loadingPanel.gameObject.activeSelf ) {
				NGUITools.SetActive( m_loadingPanel.gameObject, false );
			}

			break;

		case eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP:
			PanelManager.ShowPanel( "Panel_LoadingBackground", false );

			m_loadingPanel = LoadLoadingPanel( pfLoadingResultTipPanel, "LoadingResultTipPanel" );
			if( m_loadingPanel == null )	break;

			NGUITools.SetActive( m_loadingPanel.gameObject, true );

			// The result-tip panel is set up through its LoadingUI_Costume component, the same
			// call the costume panel uses.
			LoadingUI_Costume loadingUI_3 = m_loadingPanel.GetComponent< LoadingUI_Costume >();
			if( loadingUI_3 != null ) {
				loadingUI_3.SetCostume();
			}

			break;

		case eLoadingPanelManagerState.HIDE_LOADING_RESULTTIP:
			PanelManager.ShowPanel( "Panel_LoadingBackground", false );

			m_loadingPanel = PanelManager.GetPanel( "LoadingResultTipPanel" );
			if( m_loadingPanel == null )	break;

			if( m_loadingPanel != null && m_loadingPanel.gameObject.activeSelf ) {
				NGUITools.SetActive( m_loadingPanel.gameObject, false );
			}

			break;

		case eLoadingPanelManagerState.SHOW_LOADING_SKILLTIP:
			PanelManager.ShowPanel( "Panel_LoadingBackground", false );

			m_loadingPanel = LoadLoadingPanel( pfLoadingSkillTipPanel, "LoadingSkillTipPanel" );
			if( m_loadingPanel == null )	break;

			NGUITools.SetActive( m_loadingPanel.gameObject, true );

			LoadingUI_SkillTip loadingUI_4 = m_loadingPanel.GetComponent< LoadingUI_SkillTip >();
			if( loadingUI_4 != null ) {
				loadingUI_4.SetSkillTip();
			}
			break;

		case eLoadingPanelManagerState.HIDE_LOADING_SKILLTIP:
			PanelManager.ShowPanel( "Panel_LoadingBackground", false );

			m_loadingPanel = PanelManager.GetPanel( "LoadingSkillTipPanel" );
			if( m_loadingPanel == null )	break;

			if( m_loadingPanel != null && m_loadingPanel.gameObject.activeSelf ) {
				NGUITools.SetActive( m_loadingPanel.gameObject, false );
			}

			break;
		}
	}

	//상태갱신
	protected override void	OnUpdate()
	{
		// Polls the counters and the tip flag, and for SHOW and HIDE also recomputes sprite alpha
		// from elapsed time.
		eLoadingPanelManagerState state = GetState();

		switch( state ) {
		case eLoadingPanelManagerState.SHOW:
			// When the fade-in completes, alpha snaps to exactly 1 and the machine stays in SHOW.
			// The panel stays active until the count drops to zero and HIDE deactivates it.
			if( Time.time - m_fShowTime > APPEAR_TIME )	{
				if( m_loadingPanel != null ) {
					UISprite[] sprites = m_loadingPanel.gameObject.GetComponentsInChildren<UISprite>();
					for( int i=0; i<sprites.Length; i++ ) {
						Color col = sprites[i].color;
						sprites[i].color = new Color( col.r, col.g, col.b, 1.0f );
					}
				}
			} else {
				if( m_loadingPanel != null ) {
					UISprite[] sprites = m_loadingPanel.gameObject.GetComponentsInChildren<UISprite>();
					for( int i=0; i<sprites.Length; i++ ) {
						Color col = sprites[i].color;
						// Linear fade, for example 0.2s after entry gives 0.2 / 0.5 = 0.4 alpha.
						sprites[i].color = new Color( col.r, col.g, col.b, (Time.time - m_fShowTime) / APPEAR_TIME );
					}
				}
			}

			// Checked after the alpha is applied, so HIDE can begin while the fade-in is still
			// under way.
			if( m_showCount == 0 ) {
				SetState( eLoadingPanelManagerState.HIDE );
			}
			break;

		case eLoadingPanelManagerState.HIDE:
			if( Time.time - m_fShowTime > DISAPPEAR_TIME )	{
				if( m_loadingPanel != null ) {
					UISprite[] sprites = m_loadingPanel.gameObject.GetComponentsInChildren<UISprite>();
					for( int i=0; i<sprites.Length; i++ ) {
						Color col = sprites[i].color;
						sprites[i].color = new Color( col.r, col.g, col.b, 0.0f );
					}
				}

				// After the full panel has faded out, pending requests take priority in this
				// order: a full panel first, then a transparent overlay, then a tip screen, then IDLE.
				if( m_showCount > 0 ) {
					SetState( eLoadingPanelManagerState.SHOW );
				} else if( m_transShowCount > 0 ) {
					SetState( eLoadingPanelManagerState.SHOWALPHA );
				} else if( m_isTipShow ) {
					// rand is fixed at 0, so a pending tip request leads to SHOW_LOADING_TIP.
					int rand = 0;

					if( rand == 0 ) {
						SetState( eLoadingPanelManagerState.SHOW_LOADING_TIP );
					} else if( rand == 1 ) {
						SetState( eLoadingPanelManagerState.SHOW_LOADING_COSTUME );
					} else if( rand == 2 ) {
						SetState( eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP );
					} else if( rand == 3 ) {
						SetState( eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP );
					}

				} else {
					SetState( eLoadingPanelManagerState.IDLE );
				}
			} else {
				if( m_loadingPanel != null ) {
					UISprite[] sprites = m_loadingPanel.gameObject.GetComponentsInChildren<UISprite>();
					for( int i=0; i<sprites.Length; i++ ) {
						Color col = sprites[i].color;
						// Fade-out, for example 0.1s after entering HIDE gives 1 - 0.1 / 0.5 = 0.8
						// alpha.
						sprites[i].color = new Color( col.r, col.g, col.b, 1.0f - (Time.time - m_fShowTime) / APPEAR_TIME );
					}
				}
			}
			break;

		case eLoadingPanelManagerState.SHOWALPHA:
			// Polled as well as checked in HideTransparentPanel, so the overlay also ends if the
			// count reaches zero by another path.
			if( m_transShowCount == 0 ) {
				SetState( eLoadingPanelManagerState.HIDEALPHA );
			}
			break;

		case eLoadingPanelManagerState.HIDEALPHA:
			if( m_showCount > 0 ) {
				SetState( eLoadingPanelManagerState.SHOW );
			} else if( m_isTipShow ) {
				int rand = 0;
				// Only boss raid mode draws a random tip screen. Every other mode keeps rand at 0
				// and shows SHOW_LOADING_TIP.
				if( (E_GameMode)CommonDataCenter.GameModeGlobal == E_GameMode.BossRaid ) {
					// The integer Random.Range excludes its maximum, giving 0 to 3. Values 2 and 3
					// both enter SHOW_LOADING_RESULTTIP, so the odds are 1/4 tip, 1/4 costume and
					// 1/2 result tip.
					rand = Random.Range( 0, 4 );
				}

				if( rand == 0 ) {
					SetState( eLoadingPanelManagerState.SHOW_LOADING_TIP );
				} else if( rand == 1 ) {
					SetState( eLoadingPanelManagerState.SHOW_LOADING_COSTUME );
				} else if( rand == 2 ) {
					SetState( eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP );
				} else if( rand == 3 ) {
					SetState( eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP );
				}

			} else {
				SetState( eLoadingPanelManagerState.IDLE );
			}
			break;

		case eLoadingPanelManagerState.SHOW_LOADING_TIP:
			// Each tip screen stays up until the flag is cleared, regardless of the counters.
			if( !m_isTipShow ) {
				SetState( eLoadingPanelManagerState.HIDE_LOADING_TIP );
			}
			break;

		case eLoadingPanelManagerState.HIDE_LOADING_TIP:
			// Once a tip screen is hidden, pending requests are served in the order full panel,
			// then overlay, then IDLE.
			if( m_showCount > 0 ) {
				SetState( eLoadingPanelManagerState.SHOW );
			} else if( m_transShowCount > 0 ) {
				SetState( eLoadingPanelManagerState.SHOWALPHA );
			} else {
				SetState( eLoadingPanelManagerState.IDLE );
			}
			break;


		case eLoadingPanelManagerState.SHOW_LOADING_COSTUME:
			if( !m_isTipShow ) {
				SetState( eLoadingPanelManagerState.HIDE_LOADING_COSTUME );
			}
			break;

		case eLoadingPanelManagerState.HIDE_LOADING_COSTUME:
			if( m_showCount > 0 ) {
				SetState( eLoadingPanelManagerState.SHOW );
			} else if( m_transShowCount > 0 ) {
				SetState( eLoadingPanelManagerState.SHOWALPHA );
			} else {
				SetState( eLoadingPanelManagerState.IDLE );
			}
			break;


		case eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP:
			if( !m_isTipShow ) {
				SetState( eLoadingPanelManagerState.HIDE_LOADING_RESULTTIP );
			}
			break;

		case eLoadingPanelManagerState.HIDE_LOADING_RESULTTIP:
			if( m_showCount > 0 ) {
				SetState( eLoadingPanelManagerState.SHOW );
			} else if( m_transShowCount > 0 ) {
				SetState( eLoadingPanelManagerState.SHOWALPHA );
			} else {
				SetState( eLoadingPanelManagerState.IDLE );
			}
			break;


		case eLoadingPanelManagerState.SHOW_LOADING_SKILLTIP:
			if( !m_isTipShow ) {
				SetState( eLoadingPanelManagerState.HIDE_LOADING_SKILLTIP );
			}
			break;

		case eLoadingPanelManagerState.HIDE_LOADING_SKILLTIP:
			if( m_showCount > 0 ) {
				SetState( eLoadingPanelManagerState.SHOW );
			} else if( m_transShowCount > 0 ) {
				SetState( eLoadingPanelManagerState.SHOWALPHA );
			} else {
				SetState( eLoadingPanelManagerState.IDLE );
			}
			break;
		}
	}

	//상태퇴장
	protected override void	OnExit( eLoadingPanelManagerState state )
	{
	}

	//이벤트처리
	protected override void	OnMessage( eLoadingPanelManagerMessage message )
	{
	}

	public static int GetLoadingCount()
	{
		// Reports only the transparent-overlay count, not m_showCount.
		return _instance.m_transShowCount;
	}

	void ShowPanel()
	{
		// The count always rises, but a transition starts only from IDLE. In other states the
		// request is picked up when the current display ends, so during SHOWALPHA the full panel
		// waits for the overlay count to reach zero.
		this.m_showCount++;

		if( GetState() == eLoadingPanelManagerState.IDLE ) {
			SetState( eLoadingPanelManagerState.SHOW );
		}
	}

	void HidePanel()
	{
		// HIDE is entered directly only from SHOW. In other states a zero count just means no
		// pending full-panel request.
		this.m_showCount--;
		
				if( this.m_showCount == 0 && GetState() == eLoadingPanelManagerState.SHOW )
				{
						SetState( eLoadingPanelManagerState.HIDE );
				}
	}


	void ShowTransparentPanel( string funcName )
	{
		m_transShowCount++;
		
		if( GetState() == eLoadingPanelManagerState.IDLE ) {
			SetState( eLoadingPanelManagerState.SHOWALPHA );
		}
	}

	void HideTransparentPanel( string funcName )
	{
		// Clamped so extra hide calls cannot push the count below zero.
		if (m_transShowCount > 0) {
			m_transShowCount--;
		}

		if( m_transShowCount == 0 && GetState() == eLoadingPanelManagerState.SHOWALPHA ) {
			SetState( eLoadingPanelManagerState.HIDEALPHA );
		}
	}

	void HideTransparentPanelAll()
	{
		// Unlike HideTransparentPanelCheckAll, this leaves every state other than SHOWALPHA
		// untouched.
		m_transShowCount = 0;

		if( GetState() == eLoadingPanelManagerState.SHOWALPHA ) {
			SetState( eLoadingPanelManagerState.HIDEALPHA );
		}
	}

	void HideTransparentPanelCheckAll()
	{
		m_transShowCount = 0;
		
		// Forces HIDEALPHA from any state. From SHOW with requests still pending, for example,
		// HIDEALPHA deactivates the panel and re-enters SHOW, restarting the fade.
		SetState( eLoadingPanelManagerState.HIDEALPHA );
	}

	void ShowLoadingTipPanel()
	{
		// The flag is set at once. Outside IDLE, the tip is shown later by HIDE or HIDEALPHA when
		// they find the flag set.
		m_isTipShow = true;

		if( GetState() == eLoadingPanelManagerState.IDLE ) {
			int rand = 0;

			if( rand == 0 ) {
				SetState( eLoadingPanelManagerState.SHOW_LOADING_TIP );
			} else if( rand == 1 ) {
				SetState( eLoadingPanelManagerState.SHOW_LOADING_COSTUME );
			} else if( rand == 2 ) {
				SetState( eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP );
			} else if( rand == 3 ) {
				SetState( eLoadingPanelManagerState.SHOW_LOADING_SKILLTIP );
			}
		}
	}

	void HideLoadingTipPanel()
	{
		// Maps each tip show state to its hide counterpart. In any other state only the flag is
		// cleared, which stops a pending tip from appearing.
		if (m_isTipShow) {
			m_isTipShow = false;

			eLoadingPanelManagerState state = GetState();
			if( state == eLoadingPanelManagerState.SHOW_LOADING_TIP ) {
				SetState( eLoadingPanelManagerState.HIDE_LOADING_TIP );
			} else if( state == eLoadingPanelManagerState.SHOW_LOADING_COSTUME ) {
				SetState( eLoadingPanelManagerState.HIDE_LOADING_COSTUME );
			} else if( state == eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP ) {
				SetState( eLoadingPanelManagerState.HIDE_LOADING_RESULTTIP );
			} else if( state == eLoadingPanelManagerState.SHOW_LOADING_SKILLTIP ) {
				SetState( eLoadingPanelManagerState.HIDE_LOADING_SKILLTIP );
			}
		}
	}

	// loading mini
	void ShowLoadingMiniPanel()
	{
		// The mini panel lives outside the state machine and does not touch m_loadingPanel. Both
		// showing and hiding it are skipped while a tip is requested.
		if( m_isTipShow )	return;

		m_loadingMiniPanel = LoadLoadingPanel( pfLoadingMiniPanel, "LoadingMiniPanel" );
		NGUITools.SetActive( m_loadingMiniPanel.gameObject, true );
	}
	
	void HideLoadingMiniPanel()
	{
		if( m_isTipShow )	return;

		m_loadingMiniPanel = PanelManager.GetPanel( "LoadingMiniPanel" );
		if( m_loadingMiniPanel != null && m_loadingMiniPanel.gameObject.activeSelf ) {
			NGUITools.SetActive( m_loadingMiniPanel.gameObject, false );
		}
	}
	//외부에서 표시
	public static void Show()
	{
		// These static wrappers do nothing until Awake has set _instance.
		if( _instance != null ) {
			_instance.ShowPanel();
		}
	}


	//외부에서 숨김
	public static void Hide()
	{
		if( _instance != null ) {
			_instance.HidePanel();
		}
	}

	public static void ShowTransparent( string str )
	{
		if( _instance != null ) {
			_instance.ShowTransparentPanel( str );
		}
	}

	public static void HideTransparent( string str )
	{
		if( _instance != null ) {
			_instance.HideTransparentPanel( str );
		}
	}

	public static void HideTransparentAll()
	{
		if( _instance != null ) {
			_instance.HideTransparentPanelAll();
		}
	}

	public static void HideTransparentCheckAll()
	{
		if( _instance != null ) {
			_instance.HideTransparentPanelCheckAll();
		}
	}

	public static void ShowLoadingTip()
	{
		if( _instance != null ) {
			_instance.ShowLoadingTipPanel();
		}
	}

	public static void HideLoadingTip()
	{
		if( _instance != null ) {
			_instance.HideLoadingTipPanel();
		}
	}

	public static void ShowLoadingMini()
	{
		if( _instance != null ) {
			_instance.ShowLoadingMiniPanel();
		}
	}

	public static void HideLoadingMini()
	{
		if( _instance != null ) {
			_instance.HideLoadingMiniPanel();
		}
	}

	/// <summary>
	/// Clears all requests and enters IDLE. The OnEnter switch has no IDLE case, so entering it
	/// only stops the activity indicator.
	/// </summary>
	public static void Initialize()
	{
		if( _instance != null ) {
			_instance.m_showCount = 0;
			_instance.m_transShowCount = 0;
			_instance.m_isTipShow = false;
			_instance.SetState( eLoadingPanelManagerState.IDLE );
		}
	}

	/// <summary>
	/// Forwards the percentage to the UI component that matches the current tip state. In any other
	/// state the call has no effect.
	/// </summary>
	public static void SetPercent( float percentage ) {
		if( _instance != null ) {
			eLoadingPanelManagerState state = _instance.GetState();
			if( state == eLoadingPanelManagerState.SHOW_LOADING_TIP ) {
				if( _instance.m_loadingPanel != null ) {
					_instance.m_loadingPanel.GetComponent< LoadingUI >().SetPercent( percentage );
				}
			} else if( state == eLoadingPanelManagerState.SHOW_LOADING_COSTUME ) {
				if( _instance.m_loadingPanel != null ) {
					_instance.m_loadingPanel.GetComponent< LoadingUI_Costume >().SetPercent( percentage );
				}
			} else if( state == eLoadingPanelManagerState.SHOW_LOADING_RESULTTIP ) {
				if( _instance.m_loadingPanel != null ) {
					_instance.m_loadingPanel.GetComponent< LoadingUI_ResultTip >().SetPercent( percentage );
				}
			} else if( state == eLoadingPanelManagerState.SHOW_LOADING_SKILLTIP ) {
				if( _instance.m_loadingPanel != null ) {
					_instance.m_loadingPanel.GetComponent< LoadingUI_SkillTip >().SetPercent( percentage );
				}
			}
		}
	}

	public static List<string> GetPanelNameList()
	{
		// Returns the instance's own list rather than a copy, or a new empty list when there is no
		// instance.
		if (_instance == null || _instance.loaindPanelNameList == null) {
			return new List<string>();
		}

		return _instance.loaindPanelNameList;
	}
}
