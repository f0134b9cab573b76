using UnityEngine;
using Shared;

/// <summary>
/// 특정 오브젝트 지점 알림용 오브젝트 (머신 홀)
/// </summary>
public class Flying_Mark : Flying_Object 
{

	/// <summary>
	/// 초기화
	/// </summary>
	void Start () 
	{

	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () 
	{

	}
}
