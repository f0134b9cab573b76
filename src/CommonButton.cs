/*
 * Turns a button click into a SendMessage call on a target object, naming a stored method and
 * passing the button's index. Initialize sets the index and target, and SetSelected disables the
 * button until SetUnSelected enables it again.
 */
using UnityEngine;

public class CommonButton : MonoBehaviour {

	public UIButton 	btn;
	public UISprite 	sprite_Btn;

	int					btnIdx;

	GameObject 			target;
	string 				callbackFunc;
	
	// Use this for initialization
	void Start () 
	{
		EventDelegate ev = new EventDelegate(this, "OnBtn_This");
		btn.onClick.Add(ev);
	}

	// 초기화
	public void Initialize(int btn_idx, GameObject parent, string callback_func)
	{
		btnIdx = btn_idx;

		SetCallback(parent, callback_func);
	}

	public void SetCallback(GameObject parent, string callback_func)
	{
		target = parent;
		callbackFunc = callback_func;
	}

	public void OnBtn_This()
	{
		if(target != null)
		{
			target.SendMessage(callbackFunc, btnIdx);
		}
	}

	public void SetSelected()
	{
		btn.isEnabled = false;
	}

	public void SetUnSelected()
	{
		btn.isEnabled = true;
	}
}
