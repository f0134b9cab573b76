using UnityEngine;

/// <summary>
/// 상태 머신 베이스. GameManager, Ball, CameraManager, Caddie 등이 상속한다.
/// SetState 로 상태가 바뀌면 OnExit(이전) -> OnEnter(새 상태) 순서로 불리고, 매 프레임 OnUpdate 가 불린다.
/// OnExit 안에서 부른 SetState 는 무시된다 (나가는 중인 상태 변경이 끝까지 간다).
/// SendMessage(message) 는 즉시 OnMessage 로 전달된다.
/// </summary>
public class StateMachine<TState, TMessage> : MonoBehaviour
{
	private TState	m_State;
	private float	m_StateEnterTime;
	private bool	m_Started;
	private bool	m_Exiting;

	private bool	m_LogStates;

	/// <summary>
	/// 시작 상태로 들어간다 (OnEnter 도 불린다). logStates 가 true 이면 상태 변경을 로그로 남긴다.
	/// </summary>
	public void Initialize(TState initialState, bool logStates = false)
	{
		m_LogStates = logStates;
		m_State = initialState;
		m_StateEnterTime = Time.time;
		m_Started = true;
		OnEnter(initialState);
	}

	public void SetState(TState state)
	{
		if (m_Exiting)
			return;
		if (m_Started)
		{
			m_Exiting = true;
			OnExit(m_State);
			m_Exiting = false;
		}

		if (m_LogStates)
			Debug.Log(string.Format("{0}: {1} -> {2}", name, m_State, state));
		m_Started = true;
		m_State = state;
		m_StateEnterTime = Time.time;
		OnEnter(state);
	}

	public TState GetState()
	{
		return m_State;
	}

	/// <summary>
	/// 현재 상태에 들어온 뒤 지난 시간(초)
	/// </summary>
	public float GetElapsedTimeInState()
	{
		return Time.time - m_StateEnterTime;
	}

	public void SendMessage(TMessage message)
	{
		OnMessage(message);
	}

	protected virtual void Update()
	{
		OnUpdate();
	}

	protected virtual void OnEnter(TState state) { }
	protected virtual void OnUpdate() { }
	protected virtual void OnExit(TState state) { }
	protected virtual void OnMessage(TMessage message) { }
}
