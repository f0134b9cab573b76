/*
 * Sets up a BasicBackground2 background by handing Set_Bg the type as an int, four sprite-name
 * prefixes, size and position. This happens in Start and again whenever the Inspector's test flag
 * is set, after which Update clears the flag.
 */
using UnityEngine;

public class Panel_BasicBackground2 : BasicBackground2
{
    public bool test;
    public BasicBackground2.BG_TYPE type;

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

	public void Set_BasicBg(BasicBackground2.BG_TYPE type, int w, int h = 0, int x=0, int y=0)
    {
        Set_Bg((int)type, sprite_name, w, h, x, y);
    }
}
