/*
 * Shows one skill in the in-game skill list. setData loads its icon and owned count, setCount
 * draws that count as one or two digit sprites, and a click hands the product to a callback object
 * by message. setCheck toggles the check mark and refreshes the count, so setData must run first
 * to set data.
 */
using UnityEngine;

public class UseInGameSkillButton : MonoBehaviour
{
	public UISprite	SkillIcon;
    public GameObject Checked;
	public UISprite Count1;
	public UISprite Count10;
	public GameObject Obj_SkillCount;
	public UILabel Text_SkillCount;
	/// <summary>
	/// Digit positions: with two digits, the ones digit sits right and the tens digit left; a
	/// single digit is centred.
	/// </summary>
	private Vector3 posNum1 = new Vector3(71f,-3f,0);
	private Vector3 posNum10 = new Vector3(63f,-3f,0);
	private Vector3 posCenter = new Vector3(66f,-3f,0);

	private Shared.BaseSkillInfo data;
	private Shared.BaseShopProduct product_info;
	private int remain_count;
	/// <summary>
	/// Receiver and method for click messages; nothing is sent while no receiver is set.
	/// </summary>
	private GameObject callBackObject = null;
	private string callBackFunName = "OnClickGameSkill";

	public GameObject Story_Effect;

	public void	setCallBack(GameObject obj,string funName)
    {
		callBackObject = obj;
		callBackFunName = funName;
	}
	
	public void setData(Shared.BaseShopProduct product)
	{	
		remain_count = 0;
		Shared.ItemInstance ItemElement = null;
		if(CommonDataCenter.m_keepingSkillsDic.TryGetValue(product.product_item_index, out ItemElement))
		{
			remain_count = ItemElement.remain_count;
		}
		
		product_info = product;
		data = Shared.SkillTable.GetInfo(product_info.product_item_index);
		
		SkillIcon.spriteName = data.img;
		SkillIcon.MakePixelPerfect();
		
		setCount(remain_count);
	}

	/// <summary>
	/// Switches the counter to an SP label showing the given value.
	/// </summary>
	public void SetCountSP(int sp)
    {
		if(Text_SkillCount != null)
		{
			Text_SkillCount.gameObject.SetActive(true);
		}

        if (Obj_SkillCount != null)
        {
        	Obj_SkillCount.SetActive(false);
        }
        
        Text_SkillCount.text = sp.ToString() + "SP";
    }

    /// <summary>
    /// Counts of 0 or less show a single 0, and at most two digits are shown. For example, 7 shows
    /// 7 centred, 23 shows 2 and 3, and 123 also shows 2 and 3, since the tens digit is (123 / 10)
    /// % 10.
    /// </summary>
    public void setCount(int remain_count)
	{
		if(Text_SkillCount != null)
		{
			Text_SkillCount.gameObject.SetActive(false);
		}
        if (Obj_SkillCount != null)
        {
        	Obj_SkillCount.SetActive(true);
        }
		if(remain_count >= 10)
		{
			Count1.gameObject.transform.localPosition= posNum1;
			Count10.gameObject.transform.localPosition= posNum10;
		}
		else
		{
			Count1.gameObject.transform.localPosition= posCenter;
		}
		if(remain_count <= 0)
		{
			Count1.spriteName = "item_number_0";
			Count1.MakePixelPerfect();
		}
		else
		{
			Count1.spriteName = "item_number_" + remain_count%10;
			Count1.MakePixelPerfect();
		}

		if(remain_count >= 10)
		{
			Count10.gameObject.SetActive(true);
			Count10.spriteName = "item_number_" + (remain_count/10)%10;
			Count10.MakePixelPerfect();
		}
		else
		{
			Count10.gameObject.SetActive(false);
		}
	}

	public int getCount()
	{
		return remain_count;
	}

	public Shared.BaseShopProduct getProduct()
	{
		return product_info;
	}
	
	public Shared.BaseSkillInfo getData()
	{
		return data;
	}
	public bool IsCheck()
  	{
        return Checked.activeSelf;
    }		
	
	public void setCheck(bool b)
	{
        NGUITools.SetActive(Checked,b);
        
        remain_count = 0;
        Shared.ItemInstance ItemElement = null;

		if (CommonDataCenter.m_keepingSkillsDic.TryGetValue(data.index, out ItemElement))
		{
			remain_count = ItemElement.remain_count;
		}	
		
		setCount(remain_count);
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Sends the product info to callBackFunName on the callback object; a receiver without that
	/// method is ignored.
	/// </summary>
	public void OnClick()
	{
		if(callBackObject)
		{
			callBackObject.SendMessage(callBackFunName,product_info,SendMessageOptions.DontRequireReceiver);
		}
	}
	public void Show_Effect()
	{
		Story_Effect.SetActive(true);
	}
	
}
