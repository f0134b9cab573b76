/*
 * Applies a background through the inherited Set_Bg, passing the Inspector's type as an int along
 * with four sprite-name prefixes, size and position. It runs once in Start, and again on any frame
 * the test flag is ticked, which then clears it.
 */
using UnityEngine;

public class Panel_BasicBackground : BasicBackground
{
    public bool test;
    public BasicBackground.BG_TYPE type;

    public int pos_x;
    public int pos_y;
    public int width;
    public int height;
    readonly string[] sprite_name = { "bsp01_", "bsp01_b_", "bsp02_", "bsp02_b_" };

    void Start()
    {
        Set_BasicBg(type, width, height, pos_x, pos_y);
    }

    void Update()
    {
        if(test)
        {
            Set_BasicBg(type, width, height, pos_x, pos_y);
            test = false;
        }
    }

    public void Set_BasicBg(BasicBackground.BG_TYPE type, int w, int h = 0, int x=0, int y=0)
    {
        Set_Bg((int)type, sprite_name, w, h, x, y);
    }
}
