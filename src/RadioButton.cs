/*
 * Keeps a group of NGUI buttons in which at most one shows the active sprite. Each click goes
 * through an EventDelegate to SelectButton, which resets every button to the inactive sprite and
 * then marks the clicked one. Awake resets the sprites and wires the handlers, and Start marks the
 * first button when startingState is set. AddButton and ResetButtonGroup grow or empty the group
 * at runtime and keep the click wiring in step.
 */
using UnityEngine;

public class RadioButton : MonoBehaviour 
{
	public		UIButton[]		buttons;
	public		string			SpriteName_Active	= "bt_01";
	public		string			SpriteName_Deactive	= "bt_02";
	public		bool			startingState		= true;
	
	void Awake()
	{
		DeactiveAllButton ();
		InitButtons();
	}

	// Use this for initialization
	void Start () 
	{
		if(startingState == true)
		{
			if(buttons[0] != null)
			{
				buttons[0].normalSprite = SpriteName_Active;
			}
		}
	}
	
	protected void InitButtons()
	{
		for(int i = 0; i < buttons.Length; ++i)
		{			
			// The delegate names SelectButton by string, so renaming that method silently breaks
			// every click; parameter 0 is bound to the button itself so the handler receives the
			// pressed one.
			EventDelegate ed = new EventDelegate(this.gameObject.GetComponent<RadioButton> (), "SelectButton");
			ed.parameters[0] = MakeParameter (buttons[i], typeof(UIButton));
			EventDelegate.Add(buttons[i].onClick, ed);
		}
	}
	
	protected EventDelegate.Parameter MakeParameter(Object _value, System.Type _type)
	{
		return new EventDelegate.Parameter() {obj = _value, expectedType = _type};
	}
	
	public virtual void SelectButton(UIButton select_button)
	{
		DeactiveAllButton();
		select_button.normalSprite	= SpriteName_Active;
	}
	
	
	public virtual void DeactiveAllButton()
	{
		for(int i = 0; i < buttons.Length; ++i)
		{
			buttons[i].normalSprite	= SpriteName_Deactive;
		}
	}

	public virtual void SetButton(int index)
	{
		// An out-of-range index returns early and leaves every sprite as it was.
		if (index < 0 || buttons.Length <= index) 
			return;

		DeactiveAllButton ();
		buttons[index].normalSprite = SpriteName_Active;
	}
	
	/// <summary>
	/// Shows the parents of the first num buttons and hides the rest, e.g. num 2 with four buttons
	/// shows indices 0 and 1; num 0 or less hides all.
	/// </summary>
	public void ActiveButton(int num)
	{
		for(int i = 0; i < buttons.Length; i++)
		{
			if(i < num)
			{
				buttons[i].transform.parent.gameObject.SetActive(true);
			}
			else
			{
				buttons[i].transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	public void ResetButtonGroup()
	{
		for(int i = 0; i < buttons.Length; ++i){
			// Each delegate is built the same way as in InitButtons and AddButton, so Remove is
			// given one that matches the delegate that was added.
			EventDelegate ed = new EventDelegate(this.gameObject.GetComponent<RadioButton> (), "SelectButton");
			ed.parameters[0] = MakeParameter (buttons[i], typeof(UIButton));
			EventDelegate.Remove(buttons[i].onClick, ed);
		}
		// After this the array is empty, so DeactiveAllButton and SetButton do nothing until
		// AddButton refills it.
		System.Array.Resize<UIButton> (ref buttons, 0);
	}
	
	public void AddButton(UIButton button)
	{
		System.Array.Resize<UIButton> (ref buttons, buttons.Length + 1);
		buttons[buttons.Length -1]	= button;
		EventDelegate ed = new EventDelegate(this.gameObject.GetComponent<RadioButton> (), "SelectButton");
		ed.parameters [0] = MakeParameter (buttons[buttons.Length -1], typeof(UIButton));
		EventDelegate.Add (buttons [buttons.Length - 1].onClick, ed);
	}
}
