using UnityEngine;

public class Panel_ShopBackground : MonoBehaviour {

	public UISprite Sprite_Background;
	/// <summary>
	/// A static copy lets ChangeBackground be called without a reference. It is null until Start
	/// runs, and the last instance to start wins.
	/// </summary>
	static UISprite Static_Background;
	// Use this for initialization
	void Start () 
	{
		Static_Background = Sprite_Background;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public static void ChangeBackground(bool isShop)
	{
		if (isShop)
		{
			Static_Background.spriteName = "shop_bg";
		}
		else
		{
			Static_Background.spriteName = "locker_bg";
		}
		Static_Background.MakePixelPerfect();
	}
}
