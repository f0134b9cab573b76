using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Shared;

/// <summary>
/// 랜덤 생성되는 공중 오브젝트 상속 부모 클래스  
/// - 코스 내 오브젝트 컨트롤 스크립트 
/// </summary>
public class Flying_Object : MonoBehaviour 
{
	/// <summary>
	/// 오브젝트 info
	/// </summary>
    public byte idx;
	public eFlying_ObjectType object_type;
	public byte sub_type;
    public int value;

	/// <summary>
	/// 초회전 스피드
	/// </summary>
	public float speed = 100.0f;

	/// <summary>
	/// 초기화
	/// </summary>
	void Start () 
	{
	}

	/// <summary>
	/// 사인에 따른 스피드 조정을 통한 리지드바디 오브젝트 회전
	/// </summary>
	void Update () 
	{
		// Spin speed swings between 0 and 7 times speed per second as |sin(time)| varies; a speed
		// of 0 turns the spin off.
		if (speed != 0.0f)
			transform.Rotate (0.0f, speed * (float)Math.Abs(Math.Sin(Time.time)) * Time.deltaTime * 7.0f, 0.0f);
	}
	
	/// <summary>
	/// 오브젝트가 화면에 보이는 시점부터 업데이트 하도록 설정 (on/off)
	/// </summary>
	void OnBecameVisible() 
	{
		// Update runs only while a camera sees the renderer, so spinning stops off screen.
		enabled = true;
	}

	/// <summary>
	/// 오브젝트가 화면에 사라진 시점부터 업데이트 하지 않도록 설정 (on/off)
	/// </summary>
	void OnBecameInvisible() 
	{
		enabled = false;
	}

	/// <summary>
	/// 오브젝트 정보 등록
	/// </summary>
	/// <param name="temp">Temp.</param>
	public void set_info(Shared.FlyingObj temp)
	{
        idx = temp.index;

		object_type = temp.object_type;
		sub_type = temp.sub_type;

        if (object_type == eFlying_ObjectType.COIN_OBJECT)
        {
            value = FlyingObjTable.GetObjectValue((eFlyingObject_CoinType)temp.sub_type);
        }
        else if (object_type == eFlying_ObjectType.PUDDING)
        {
            // For pudding, value takes the raw sub type.
            value = temp.sub_type;
        }
        
		transform.localPosition = new Vector3(temp.x, temp.y, temp.z);

		// WarpIn 은 내부에서 scale 값 조정
		if ( temp.object_type != Shared.eFlying_ObjectType.WARP_IN
			&& temp.object_type != Shared.eFlying_ObjectType.WARP_IN_STOP
			&& temp.object_type != Shared.eFlying_ObjectType.WARP_OUT
			&& temp.object_type != Shared.eFlying_ObjectType.WARP_OUT_HALF)
		{		
			// 1,1,1 입력시에는 가지말고, 프리팹 사이즈 기본으로 한다.
			if (temp.Sx != 1.0f || temp.Sy != 1.0f ||  temp.Sz != 1.0f)
				transform.localScale = new Vector3(temp.Sx, temp.Sy, temp.Sz);

			transform.localRotation = Quaternion.Euler(temp.Rx, temp.Ry, temp.Rz);
		}

	}
	
	public void Change_Coin()
	{
		if (object_type == eFlying_ObjectType.COIN_OBJECT)
		{
			// Cycles coin sub types 1, 2, 3, 1; for example sub type 3 gives (3 % 3) + 1 = 1.
			sub_type = (byte)((sub_type % 3) + 1); 
			value = FlyingObjTable.GetObjectValue((eFlyingObject_CoinType)sub_type);
		}
	}

	/// <summary>
	/// 콜라이더 충돌
	/// </summary>
	/// <param name="other">Other.</param>
	public void OnTriggerEnter(Collider other)
	{
		if (object_type == eFlying_ObjectType.PIPE_IN)
		{
			StartCoroutine(PipeIn_Internal(other));
		}
		else if (other.gameObject.GetComponent("Ball") != null && (int)object_type < (int)eFlying_ObjectType.OBSTRUCTION_BALLON)
		{
			Ball eball = other.gameObject.GetComponent<Ball>();

			if (eball.GetState() != eBallState.Fake_Fly)
			{
				Flying_ItemManager.Eat(idx, 0.0f);
			}
        }
    }

	/// <summary>
	/// 워프 파이프인 코루틴
	/// </summary>
	/// <returns>The in_ internal.</returns>
	/// <param name="other">Other.</param>
	private IEnumerator PipeIn_Internal(Collider other)
	{
		if (other.gameObject.GetComponent("Ball") != null)
		{
			List<GameObject> PipeOutPoints = new List<GameObject>();

			for (int i = 0; i < Flying_ItemManager.GetObjectList().Count; ++i)
			{
				GameObject temp = Flying_ItemManager.GetObjectList()[i];
				// A pipe-in's sub_type names the idx of its exit; when several objects share that
				// idx, one is chosen at random.
				if (temp.GetComponent<Flying_Object>().idx == sub_type)
				{
					PipeOutPoints.Add(temp);
				}
			}

			if (PipeOutPoints.Count == 0)
			{
				yield break;
			}

			SoundManager.PlayEffectSound(eEffectSound.STAGE_PIPEIN);

			if (GameManager.GetInGameUI() != null)
				GameManager.GetInGameUI().OnMsg_ActivatePipeEF();

			// 이펙트 텀 후 파이프 출구 위치로 이동
			yield return new WaitForSeconds(0.16f);

			int idx = UnityEngine.Random.Range(0, PipeOutPoints.Count);
			
			GameObject PipeOut = PipeOutPoints[idx];

			PipeOut warpOut = PipeOut.GetComponent<PipeOut>();
			
			if(warpOut != null)
			{
				other.transform.position = warpOut.transform.position;
				// Continuous detection keeps the fast-moving ball from passing through colliders
				// after the teleport.
				other.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
				
				// A positive sub_type on the exit is the launch speed along its forward axis; zero
				// keeps the ball's current velocity.
				if ( warpOut.sub_type > 0 )
					other.rigidbody.velocity = warpOut.sub_type * warpOut.transform.forward;
			}
		}
	}
}
