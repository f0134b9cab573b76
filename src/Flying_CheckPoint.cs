using UnityEngine;

/// <summary>
/// 체크 포인트(?) 오브젝트
/// - 도넛 오브젝트 가운데 구멍 통과시 체크 포인트로 잡힘.
///   Flying_ItemManager 의 CheckTargetPoint_All() 함수 호출시 이 오브젝트 포함하고 있는 Target_Object 객체가 체크포인트 지점으로 있는지 체크 등록됨
/// </summary>
public class Flying_CheckPoint : Flying_Object 
{
	void Start () 
	{

	}
	

	void Update () 
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
	}
	/// <summary>
	/// The checkpoint counts when the ball leaves the trigger, that is, after it has passed
	/// through, and never for a Fake_Fly ball.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.GetComponent("Ball") != null)
		{
			Ball eball = other.gameObject.GetComponent<Ball>();

			if (eball.GetState() != eBallState.Fake_Fly)
			{
				Flying_ItemManager.Eat(idx, 0.0f);
				GameManager.instance.InGameUI.OnMsg_CheckPoint();
			}
		}
	}
}
