using UnityEngine;

/// <summary>
/// 상태 머신 베이스. GameManager, Ball, CameraManager, Caddie 등이 상속한다.
/// SetState 는 다음 상태를 정해 두고, 다음 Update 에서 OnExit(이전) -> OnEnter(새 상태) 순서로 불린 뒤 매 프레임 OnUpdate 가 불린다.
/// 그래서 OnEnter 안에서 다른 머신에 메시지를 보내도 그 머신의 OnEnter 는 이 OnEnter 가 끝난 뒤에 돈다.
/// SendMessage(message) 는 즉시 OnMessage 로 전달된다.
/// </summary>
public class StateMachine<TState, TMessage> : MonoBehaviour
{
	private TState	m_State;
	private TState	m_NextState;
	private bool	m_Changing;
	private float	m_StateEnterTime;
	private bool	m_Started;

	private bool	m_LogStates;

	/// <summary>
	/// 시작 상태를 정한다 (OnEnter 는 다음 Update 에서 불린다). logStates 가 true 이면 상태 변경을 로그로 남긴다.
	/// </summary>
	public void Initialize(TState initialState, bool logStates = false)
	{
		m_LogStates = logStates;
		m_State = initialState;
		m_Started = false;
		SetState(initialState);
	}

	public void SetState(TState state)
	{
		m_NextState = state;
		m_Changing = true;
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
		if (m_Changing)
		{
			m_Changing = false;
			if (m_Started)
				OnExit(m_State);

			if (m_LogStates)
				Debug.Log(string.Format("{0}: {1} -> {2}", name, m_State, m_NextState));
			m_Started = true;
			m_State = m_NextState;
			m_StateEnterTime = Time.time;
			OnEnter(m_State);
		}
		OnUpdate();
	}

	protected virtual void OnEnter(TState state) { }
	protected virtual void OnUpdate() { }
	protected virtual void OnExit(TState state) { }
	protected virtual void OnMessage(TMessage message) { }
}
