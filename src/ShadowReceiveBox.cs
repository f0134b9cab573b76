using UnityEngine;

/// <summary>
/// 바닥에 그림자 그리게 하기 위해 필요
/// 받는 바닥에 꼭 붙여야 됨
/// </summary>
public class ShadowReceiveBox : MonoBehaviour {
	/// <summary>
	/// Only one box lives across scenes; a newer instance destroys the older one's object and takes
	/// its place.
	/// </summary>
	private static ShadowReceiveBox m_instance = null;
	// Use this for initialization
	void Awake () {
		if(m_instance != null && m_instance.gameObject != null)
		{
			GameObject.Destroy(m_instance.gameObject);
			m_instance = null;
		}
		// Passing the component keeps its whole GameObject alive across scene loads.
		DontDestroyOnLoad(this);
		m_instance = this;
	}
	
	/// <summary>
	/// World 좌표계가 아닌, 부모의 좌표계를 기준으로 설정한다.
	/// </summary>
	/// <param name="pos">Position.</param>
	public static void SetPosition(Vector3 pos)
	{
		if(m_instance != null)
		{
			m_instance.transform.localPosition = pos;
		}
	}
	
	public static void SetActive(bool isActive)
	{
		if(m_instance == null)
		{
			return;
		}
		
		if(m_instance.gameObject != null)
		{
			m_instance.gameObject.SetActive(isActive);
		}
	}
}
