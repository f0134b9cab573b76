using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// A tutorial hotspot with a hand sprite. It works either as a tap, or as a press-and-release when
/// press is true.
/// </summary>
public class Tutorial_BtnAction : MonoBehaviour
{
	public BoxCollider collider;
	public GameObject sprite_hand;
	public UIAnchor Anchor;

	bool is_press = false;
	System.Action btn_action;
	System.Action btn_release;


	/// <summary>
	/// press picks which handler responds. Taps are ignored in press mode, and press or release is
	/// ignored otherwise.
	/// </summary>
	public void Set_BtnAction(UIAnchor.Side anchor, Vector3 pos, System.Action action, bool press = false, System.Action release = null)
	{
		gameObject.SetActive (true);
		
		Anchor.side = anchor;
		Anchor.enabled = true;

		gameObject.transform.localPosition = pos;
		btn_action = action;

		is_press = press;
		btn_release = release;
	}

	Vector3 adjust_pos( Vector3 pos )
	{
		Vector3 retPos = pos;

		Camera uicam = NGUITools.FindCameraForLayer (gameObject.layer); 
		if( uicam != null)
		{
			Vector3 wantXY = new Vector3(1136, 640, 1);
			Rect pixelR = uicam.pixelRect; 
			// The screen point is shifted by half the difference between 1136x640 and the camera's
			// pixel size before conversion to world space.
			retPos += ((wantXY - new Vector3(pixelR.width, pixelR.height, 0))/2);

			retPos = uicam.ScreenToWorldPoint(retPos);
		}

		return retPos;
	}


/// <summary>
/// Raises the button click event.
/// </summary>
	public void OnBtn_Click()
	{
		if ( is_press )
			return;

		if(btn_action != null)
		{
			btn_action();
		}
		
		// After use the anchor is turned off, so the hotspot stays where it is instead of being
		// re-anchored each frame.
		Anchor.enabled = false;

		// 콜백 처리.
		List<System.Action> listaction = Get_Callbacks();

		Tutorial_Processor.OnBtn_BtnAction(listaction);	// 콜백으로 넘김
	}

	/// <summary>
	/// 버튼 눌림을 지원한다.
	/// </summary>
	public void OnBtn_Press()
	{
		if ( is_press == false )
			return;

		if(btn_action != null)
		{
			btn_action();
		}
		
		Anchor.enabled = false;

		// 버튼 눌림을 지원할 경우는 따로 callback을 처리하지 않는다.
	}


	/// <summary>
	/// 버튼 눌림을 지원한다.
	/// 버튼을 손에서 뗄때 event를 처리한다.
	/// </summary>
	public void OnBtn_Release()
	{
		if ( is_press == false )
			return;

		if(btn_release != null)
		{
			btn_release();
		}
		
		Anchor.enabled = false;
		// 종료 처리.
	}



	/// <summary>
	/// No state adds callbacks yet, so the list passed to Tutorial_Processor is always empty.
	/// </summary>
	List<System.Action> Get_Callbacks()
	{
		List<System.Action> listaction = new List<System.Action>();
		

		eTutorialState_Global state = Tutorial_Processor.instance.GetState();

		switch(state)
		{
			// 인트로 타이틀 -> 인트로 메인
			case eTutorialState_Global.INTRO_MAIN_STARTBTNCLICK:
				break;
		}

		return listaction;
	}
}
