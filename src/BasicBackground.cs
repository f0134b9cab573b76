/*
 * Builds a resizable nine-piece background from a 3×3 grid of sprites. Each piece is named from a
 * prefix plus two digits 01–09, the middle row and column are resized to reach a requested size,
 * and the pieces are laid out edge to edge. Set_Bg must run before Set_Additional_Bg, which
 * borrows the atlas of the top-left piece and offsets extra sprites by the position Set_Bg gave
 * this object. Each row array needs at least three entries, because indexes 0, 1 and 2 are read
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasicBackground : MonoBehaviour 
{
    public enum BG_TYPE
    {
        BASIC_01_BLUE,
        BASIC_01_BROWN,
        BASIC_02_BLUE,
        BASIC_02_BROWN
    }

    readonly int OFFSET_WIDTH  = 3;
    readonly int OFFSET_HEIGHT = 3;
    public UISprite[] Bg_Sprite_Upper;
    public UISprite[] Bg_Sprite_Mid;
    public UISprite[] Bg_Sprite_Lower;

    public void Set_Bg(int type, string[] sprite_name, int width, int height = 0, int pos_x = 0 , int pos_y = 0 )
    {
        for(int i = 0; i < Bg_Sprite_Upper.Length; i++)
        {

            Bg_Sprite_Upper[i].spriteName = sprite_name[type] + string.Format("{0:00}", i+1);      // 1,2,3		    01, 02, 03
            Bg_Sprite_Mid[i].spriteName   = sprite_name[type] + string.Format("{0:00}", i+4);      // 4,5,6    ==> 04, 05, 06
            Bg_Sprite_Lower[i].spriteName = sprite_name[type] + string.Format("{0:00}", i+7);      // 7,8,9		    07, 08, 09

            Bg_Sprite_Upper[i].type = UIBasicSprite.Type.Simple;
            Bg_Sprite_Mid[i].type = UIBasicSprite.Type.Simple;
            Bg_Sprite_Lower[i].type = UIBasicSprite.Type.Simple;

            // Every piece is made Simple and pixel-perfect first, so the widths and heights read
            // below are native sprite sizes.
            Bg_Sprite_Upper[i].MakePixelPerfect();
            Bg_Sprite_Mid[i].MakePixelPerfect();
            Bg_Sprite_Lower[i].MakePixelPerfect();
        }

        // The fixed border is the two upper corners' widths plus the top and bottom rows' heights.
        int base_width = Bg_Sprite_Upper[0].width + Bg_Sprite_Upper[2].width;
        int base_height = Bg_Sprite_Upper[0].height + Bg_Sprite_Lower[0].height;

        // Resize - Width
        int new_width  = width  > base_width  ? width - base_width : Bg_Sprite_Mid[1].width;
        // Only the excess over the border goes to the stretchable centre: with 40-pixel corners
        // and a width of 300, the centre becomes 300 − 80 = 220. A target at or under the border,
        // including the default height of 0, keeps the centre's native size.
        int new_height = height > base_height ? height - base_height : Bg_Sprite_Mid[0].height;

        // Only the middle column of the top and bottom rows is tiled, while the whole middle row
        // is sliced so it can stretch to the new height.
        Bg_Sprite_Upper[1].type = UIBasicSprite.Type.Tiled;
        for(int i = 0; i < Bg_Sprite_Mid.Length; i++)
        {
            Bg_Sprite_Mid[i].type = UIBasicSprite.Type.Sliced;
        }
        Bg_Sprite_Lower[1].type = UIBasicSprite.Type.Tiled;

        Bg_Sprite_Upper[1].width = new_width;
        Bg_Sprite_Mid[1].width = new_width;
        Bg_Sprite_Lower[1].width = new_width;

        // Resize - Height
        for(int i = 0; i < Bg_Sprite_Mid.Length; i++)
        {
            Bg_Sprite_Mid[i].height = new_height;
        }

        // Adjust - Position
        // 1. Upper
        for(int i = 1; i < Bg_Sprite_Upper.Length; i++)
        {
            // Each upper piece starts where the previous one ends, so positions chain from piece
            // 0, which stays where it is.
            Vector3 before_pos  = Bg_Sprite_Upper[i-1].transform.localPosition;
            int offset          = Bg_Sprite_Upper[i-1].width;
            Bg_Sprite_Upper[i].transform.localPosition = new Vector3(before_pos.x + offset, before_pos.y, before_pos.z);
        }
        // 2. Mid
        for(int i = 0; i < Bg_Sprite_Mid.Length; i++)
        {
            // Each middle and lower piece sits directly below the piece above it, offset by that
            // piece's height.
            Vector3 before_pos  = Bg_Sprite_Upper[i].transform.localPosition;
            int offset          = Bg_Sprite_Upper[i].height;
            Bg_Sprite_Mid[i].transform.localPosition = new Vector3(before_pos.x, before_pos.y - offset, before_pos.z);
        }
        // 3. Lower
        for(int i = 0; i < Bg_Sprite_Lower.Length; i++)
        {
            Vector3 before_pos  = Bg_Sprite_Mid[i].transform.localPosition;
            int offset          = Bg_Sprite_Mid[i].height;
            Bg_Sprite_Lower[i].transform.localPosition = new Vector3(before_pos.x, before_pos.y - offset, before_pos.z);
        }

        // The whole background moves to (pos_x, pos_y) last; the children's layout above is
        // relative to it and does not change.
        this.transform.localPosition = new Vector3(pos_x, pos_y, this.transform.localPosition.z);
    }

    public class Optional_BG
    {
        public int type;
        public UIBasicSprite.Type fill_type;
        public int pos_x;
        public int pos_y;
        public int width;
        public int height;

        public Optional_BG(int bg_type, UIBasicSprite.Type sprite_type, int w, int h, int x, int y)
        {
            type = bg_type;
            fill_type = sprite_type;
            width = w;
            height = h;
            pos_x = x;
            pos_y = y;
        }

        /// <summary>
        /// The short form defaults to Simple fill, which Set_Additional_Bg sizes with
        /// MakePixelPerfect, so the given width and the zero height are not applied.
        /// </summary>
        public Optional_BG(int bg_type, int w, int x, int y)
        {
            type = bg_type;
            fill_type = UIBasicSprite.Type.Simple;
            width = w;
            height = 0;
            pos_x = x;
            pos_y = y;
        }
    }

    public void Set_Additional_Bg(List<Optional_BG> add_list, string[] add_sprite_name)
    {
        for(int i = 0; i < add_list.Count; i++)
        {
            Optional_BG optional_info = add_list[i];

            GameObject new_child = new GameObject();
            new_child.transform.parent = this.gameObject.transform;
            // The object name and the sprite name both come from add_sprite_name, indexed by the
            // entry's type.
            new_child.name = add_sprite_name[optional_info.type];

            new_child.AddComponent<UISprite>();
            new_child.GetComponent<UISprite>().atlas     = Bg_Sprite_Upper[0].atlas;
            new_child.GetComponent<UISprite>().spriteName = add_sprite_name[optional_info.type];
            new_child.GetComponent<UISprite>().pivot = UIWidget.Pivot.TopLeft;
            new_child.GetComponent<UISprite>().type  = optional_info.fill_type;
            // Depth follows list order, so later entries draw over earlier ones.
            new_child.GetComponent<UISprite>().depth = i+1;
            // Subtracting this object's local position puts pos_x and pos_y in the same space as
            // Set_Bg's pos_x and pos_y. At unit scale, a background at (100, 50) and an entry at
            // (120, 40) give a child at (20, −10).
            new_child.transform.localPosition = new Vector3(optional_info.pos_x, optional_info.pos_y, 0) - this.transform.localPosition;

            // Simple and Filled sprites keep their native size. Other fill types are sized by
            // setting the widget's width and height.
            if(optional_info.fill_type == UIBasicSprite.Type.Simple || optional_info.fill_type == UIBasicSprite.Type.Filled)
            {
                new_child.GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                new_child.GetComponent<UISprite>().width  = optional_info.width;
                new_child.GetComponent<UISprite>().height = optional_info.height;
            }
        }
    }

}
