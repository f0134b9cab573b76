/*
 * Builds a nine-piece background from NGUI sprites held in three rows (upper, mid, lower), then
 * stretches the centre column and the middle row to fit a requested size. Set_Bg picks sprite
 * names by adding a two-digit suffix to the type's base name: with three sprites per row, rows use
 * 01–03, 04–06 and 07–09. It then stretches the pieces, chains them edge to edge and moves the
 * whole object. Set_Additional_Bg adds extra child sprites from the same atlas. Their positions
 * are offset by this object's current local position, so they depend on where Set_Bg has placed
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasicBackground2 : MonoBehaviour {
	public UISprite[] Bg_Sprite_Upper;
	public UISprite[] Bg_Sprite_Mid;
	public UISprite[] Bg_Sprite_Lower;
	public void Set_Bg(int type, string[] sprite_name, int width, int height = 0,int pos_x=0,int pos_y=0)
	{
		for(int i = 0; i < Bg_Sprite_Upper.Length; i++ ) {
			Bg_Sprite_Upper[i].spriteName = sprite_name[type]+string.Format("{0:00}",i+1);
			Bg_Sprite_Mid[i].spriteName = sprite_name[type]+string.Format("{0:00}",i+4);
			Bg_Sprite_Lower[i].spriteName = sprite_name[type]+string.Format("{0:00}",i+7);
			Bg_Sprite_Upper[i].type = UIBasicSprite.Type.Simple;
			Bg_Sprite_Mid[i].type = UIBasicSprite.Type.Simple;
			Bg_Sprite_Lower[i].type = UIBasicSprite.Type.Simple;
			Bg_Sprite_Upper[i].MakePixelPerfect();
			Bg_Sprite_Mid[i].MakePixelPerfect();
			Bg_Sprite_Lower[i].MakePixelPerfect();
		}
		// Transform scale is read as pixel size after MakePixelPerfect. For example, corner widths
		// of 20 and 20 give a base of 40.
		int _width_base = (int)(Bg_Sprite_Upper[0].transform.localScale.x+Bg_Sprite_Upper[2].transform.localScale.x);
		int _height_base = (int)(Bg_Sprite_Upper[0].transform.localScale.y+Bg_Sprite_Lower[0].transform.localScale.y);
		// With a requested width of 300 and a base of 40, the centre column gets 260. A width of
		// 40 or less keeps the centre piece's own pixel-perfect width.
		int _width = (width>_width_base)?width-_width_base:(int)Bg_Sprite_Mid[1].transform.localScale.x;
		int _height = (height>_height_base)?height-_height_base:(int)Bg_Sprite_Mid[0].transform.localScale.y;

		Bg_Sprite_Upper[1].type = UIBasicSprite.Type.Tiled;
		Bg_Sprite_Mid[1].type = UIBasicSprite.Type.Sliced;
		Bg_Sprite_Lower[1].type = UIBasicSprite.Type.Tiled;

		Vector3 _scale_upper = Bg_Sprite_Upper[1].transform.localScale;
		Vector3 _scale_mid = Bg_Sprite_Mid[1].transform.localScale;
		Vector3 _scale_lower = Bg_Sprite_Lower[1].transform.localScale;
		// Only the x component changes, so each stretched piece keeps its own height.
		_scale_upper[0] = _width;
		_scale_mid[0] = _width;
		_scale_lower[0] = _width;

		Bg_Sprite_Upper[1].transform.localScale = _scale_upper;
		Bg_Sprite_Mid[1].transform.localScale = _scale_mid;
		Bg_Sprite_Lower[1].transform.localScale = _scale_lower;


		// Every piece in the middle row gets the same height, which keeps the row level.
		for(int i = 0; i < Bg_Sprite_Mid.Length; i++) {
			_scale_mid = Bg_Sprite_Mid[i].transform.localScale;
			_scale_mid[1] = _height;
			Bg_Sprite_Mid[i].transform.localScale = _scale_mid;
		}

		// Each upper piece starts at the previous piece's x plus its width minus 1, so neighbours
		// overlap by one unit.
		for(int i = 1; i < Bg_Sprite_Upper.Length; i++) {
			Vector3 _pos = Bg_Sprite_Upper[i-1].transform.localPosition;
			int _offset_x = (int)Bg_Sprite_Upper[i-1].transform.localScale.x;
			Bg_Sprite_Upper[i].transform.localPosition = new Vector3(_pos.x + _offset_x - 1,_pos.y,_pos.z);
		}
		// Each mid piece is read through Upper[i], so Mid must not have more entries than Upper.
		for(int i = 0; i < Bg_Sprite_Mid.Length; i++) {
			Vector3 _pos = Bg_Sprite_Upper[i].transform.localPosition;
			int _offset_y = (int)Bg_Sprite_Upper[i].transform.localScale.y;
			Bg_Sprite_Mid[i].transform.localPosition = new Vector3(_pos.x,_pos.y-_offset_y + 1,_pos.z);
		}
		for(int i = 0; i < Bg_Sprite_Lower.Length; i++) {
			Vector3 _pos = Bg_Sprite_Mid[i].transform.localPosition;
			int _offset_y = (int)Bg_Sprite_Mid[i].transform.localScale.y;
			Bg_Sprite_Lower[i].transform.localPosition = new Vector3(_pos.x,_pos.y-_offset_y + 1,_pos.z);
		}

		// Moves the whole background; pos_x and pos_y default to 0.
		transform.localPosition = new Vector3(pos_x,pos_y,transform.localPosition.z);
	}
	/// <summary>
	/// Describes one extra sprite: an index into the name array, its fill type, its size and its
	/// position.
	/// </summary>
	public class Optional_BG{
		public int type;
		public UIBasicSprite.Type fill_type;
		public int pos_x;
		public int pos_y;
		public int width;
		public int height;

		public Optional_BG(int bg_type , UIBasicSprite.Type sprite_type, int w , int h, int x, int y) 
		{
			type = bg_type;
			fill_type = sprite_type;
			width = w;
			height = h;
			pos_x = x;
			pos_y = y;
		}
		/// <summary>
		/// Uses a Simple fill and a height of 0.
		/// </summary>
		public Optional_BG(int bg_type , int w , int x, int y) 
		{
			type = bg_type;
			fill_type = UIBasicSprite.Type.Simple;
			width = w;
			height = 0;
			pos_x = x;
			pos_y = y;
		}
	}
	public void Set_Additional_Bg(List<Optional_BG> add_list,string[] add_sprite_name)
	{
		for(int i = 0; i <add_list.Count; i++) {
			Optional_BG _add = add_list[i];
			GameObject _ob = new GameObject();
			_ob.transform.parent = gameObject.transform;
			_ob.name = add_sprite_name[_add.type];
			_ob.AddComponent<UISprite>();
			_ob.GetComponent<UISprite>().atlas = Bg_Sprite_Upper[0].atlas;
			_ob.GetComponent<UISprite>().spriteName = add_sprite_name[_add.type];
			_ob.GetComponent<UISprite>().pivot = UIWidget.Pivot.TopLeft;
			_ob.GetComponent<UISprite>().type = _add.fill_type;
			// Subtracting the parent's position makes pos_x and pos_y act as coordinates in the
			// parent's own space, with scale ignored.
			_ob.transform.localPosition = new Vector3(_add.pos_x,_add.pos_y,0) - transform.localPosition;
			if ((int)_add.fill_type == (int)UIWidget.Pivot.TopLeft || (int)_add.fill_type == (int)UIBasicSprite.Type.Filled)
				_ob.GetComponent<UISprite>().MakePixelPerfect();
			else
			{
				// An entry built with the four-argument constructor reaches this branch with a
				// height of 0.
				_ob.GetComponent<UISprite>().width = _add.width;
				_ob.GetComponent<UISprite>().height = _add.height;
			}
		}
	}
	public enum BG_TYPE
	{
		BASIC_01_BLUE,	
		BASIC_01_BROWN,	
		BASIC_02_BLUE,	
		BASIC_02_BROWN,	
	}
}
