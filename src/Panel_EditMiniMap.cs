/*
 * Editor panel for placing tee and hole-cup markers on a minimap image and a green-map image, and
 * for drawing the ball on whichever image is visible. InitMain, which runs only once, reads pixel
 * coordinates from the current map info, creates both images, builds world-to-minimap transforms,
 * and fills the input fields and markers. Update then maps the ball position every frame. Pixel
 * values can be changed by dragging markers (OnBtn_Flag reads them back) or by typing them in
 * (OnBtn_Input parses them), and either path rebuilds the transforms. Y pixel values are kept
 * positive downward and negated when used as local positions.
 */
using UnityEngine;
using System;

public class Panel_EditMiniMap : MonoBehaviour
{

	
	public UIInput Input_TeeShotX;
	public UIInput Input_TeeShotY;
	public UIInput Input_HoleCupX;
	public UIInput Input_HoleCupY;
	public UIInput Input_HoleCup_GreenX;
	public UIInput Input_HoleCup_GreenY;
	
	public GameObject Point_TeeShot;
	public GameObject Point_HoleCup;
	public GameObject Point_HoleCup_Green;
	public UISprite BallPosition;
	
	public GameObject MinimapImgHolder;
	protected GameObject MinimapImgObj;
	protected GameObject GreenMinimapImgObj;
	
	/// <summary>
	/// A is the tee-to-cup vector in world XZ, and B is the same vector in minimap pixels. The
	/// scale and rotation of the transforms are derived from the two.
	/// </summary>
	private Vector3 base_vector;
	private Vector3 A;
	private Vector3 B_base;
    private Vector3 B_dest;
    private Vector3 B;
    private Vector3 H_base;
	
	private float scale_ratio;
	private float a_angle;
	private float b_angle;
	protected Matrix4x4 transformMatrix;	
	protected Matrix4x4 transformMatrix_green;
		
	/// <summary>
	/// These defaults are overwritten from the map info in InitMain.
	/// </summary>
	protected int pixel_base_x = 70;
	protected int pixel_base_y = 189;
    protected int pixel_dest_x = 54;
    protected int pixel_dest_y = 51;
    protected int pixel_dest_green_x = 54;
    protected int pixel_dest_green_y = 51;
	
	
	private bool isInit = false;
	
	
	// Update is called once per frame
	void Update ()
	{		
        // Needs InitMain to have run first, because isGreenMap reads GreenMinimapImgObj, which is
        // only assigned in LoadCDNImage.
        SetBallPosition();
	}
	
    private void SetBallPosition()
	{
		if(!isCordinated())
		return;
		
		if(!isGreenMap())
       	{
			// The ball's offset from the tee is flattened from world XZ into 2D x,y, then placed
			// on the minimap by rotating, scaling and translating it to the tee pixel.
			Vector3 ball_position = Ball.GetBallPos()-Ground.TEE_POSITION;
			Vector3 ball_position_2d = new Vector3(ball_position.x, ball_position.z, 0.0f);
			Vector3 ball_new_position = transformMatrix.MultiplyPoint(ball_position_2d);
			BallPosition.gameObject.SetActive(true);
			BallPosition.transform.localPosition = new Vector3(ball_new_position.x, ball_new_position.y, 0.0f);
		}
		else
		{
			// On the green map the offset is measured from the hole cup, and the green transform
			// centers it on the green-map cup pixel.
			Vector3 ball_position = Ball.GetBallPos()-Ground.HOLECUP_POSITION;
			Vector3 ball_position_2d = new Vector3(ball_position.x, ball_position.z, 0.0f);
			Vector3 ball_new_position = transformMatrix_green.MultiplyPoint(ball_position_2d);
			BallPosition.gameObject.SetActive(true);
			BallPosition.transform.localPosition = new Vector3(ball_new_position.x, ball_new_position.y, 0.0f);
		}
			
    }
	
	private bool isCordinated()
	{
		// Always true, so the ball marker is repositioned on every frame.
		return true;
	}
	
	private bool isGreenMap()
	{
		return GreenMinimapImgObj.gameObject.activeSelf;
	}
	
	public void InitMain()
	{
		if(isInit)
			return;
		else
			isInit = true;
		
        Shared.GlobalMapInfo map_info = CommonDataCenter.Provider.CurrentMapInfo();;
		SetPixelBaseXY(map_info);
		
		LoadCDNImage(map_info);

		// Order matters: SetCordinate needs the pixel values from SetPixelBaseXY, and SetFlag
		// needs GreenMinimapImgObj from LoadCDNImage.
		SetCordinate();
			
		LoadXY();
		SetFlag();
	}
	
	protected virtual void SetPixelBaseXY(Shared.GlobalMapInfo map_info)
	{
		pixel_base_x = map_info.teeshotX;
		pixel_base_y = map_info.teeshotY;
		pixel_dest_x = map_info.holeX;
		pixel_dest_y = map_info.holeY;
		pixel_dest_green_x = map_info.greenMapHoleX;
		pixel_dest_green_y = map_info.greenMapHoleY;
	}
	
	protected virtual void LoadCDNImage(Shared.GlobalMapInfo map_info)
	{
		MinimapImgObj = CDNImageDrawer.instance.MakeMinimapObject(map_info.minimapImg, 
	                                                               CDNImageDrawer.eMinimapImangeDrawerType.SMALL, MinimapImgHolder, 2);
		
		GreenMinimapImgObj = CDNImageDrawer.instance.MakeMinimapObject(map_info.greenMapImg, 
		                                                               CDNImageDrawer.eMinimapImangeDrawerType.SMALL, MinimapImgHolder, 2);
	}
	
	/// <summary>
	/// Worked example: tee pixel (70,189) gives B_base (70,-189), and cup pixel (70,89) gives
	/// B_dest (70,-89), so B is (0,100). With a world A of (0,200), scale_ratio is 0.5 and both
	/// angles are 90 degrees, so there is no rotation. A ball 100 units past the tee maps to
	/// (70,-139), halfway to the cup marker. Because the ratio divides by A's length, a tee and cup
	/// at the same XZ point give a non-finite ratio.
	/// </summary>
	private void SetCordinate()
	{		
		base_vector = Ground.HOLECUP_POSITION-Ground.TEE_POSITION;
		A = new Vector3(base_vector.x, base_vector.z, 0.0f);
		B_base = new Vector3(pixel_base_x, -(pixel_base_y), 0.0f);
		B_dest = new Vector3(pixel_dest_x, -(pixel_dest_y), 0.0f);
		B = B_dest-B_base;
		scale_ratio = B.magnitude/A.magnitude;
		a_angle = Mathf.Atan2(A.y,A.x);
		b_angle = Mathf.Atan2(B.y,B.x);
		
		// Green Map
		H_base = new Vector3(pixel_dest_green_x, -(pixel_dest_green_y), 0.0f);
		
		transformMatrix = Matrix4x4.TRS(B_base, Quaternion.AngleAxis((b_angle-a_angle)*Mathf.Rad2Deg, new Vector3(0.0f,0.0f,1.0f)), new Vector3(scale_ratio, scale_ratio, 1.0f));
		// The green map uses the same rotation at six times the scale, centered on the green-map
		// cup pixel.
		transformMatrix_green = Matrix4x4.TRS(H_base, Quaternion.AngleAxis((b_angle-a_angle)*Mathf.Rad2Deg, new Vector3(0.0f,0.0f,1.0f)), new Vector3(scale_ratio*6.0f, scale_ratio*6.0f, 1.0f));
	}




	/// <summary>
	/// Copies the current pixel values into the input fields. Any exception is swallowed.
	/// </summary>
	private void LoadXY()
	{
		try
		{
			Input_TeeShotX.value = pixel_base_x.ToString();
			Input_TeeShotY.value = pixel_base_y.ToString();
			Input_HoleCupX.value = pixel_dest_x.ToString();
			Input_HoleCupY.value = pixel_dest_y.ToString();
			Input_HoleCup_GreenX.value = pixel_dest_green_x.ToString();
			Input_HoleCup_GreenY.value = pixel_dest_green_y.ToString();
		} catch(Exception) {
		}	
	}


	/// <summary>
	/// Order: SaveFlag reads the dragged markers, LoadXY shows the values, SetFlag snaps the
	/// markers to the integer values, and SetCordinate rebuilds both transforms.
	/// </summary>
	public void OnBtn_Flag()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
			
		SaveFlag();
		LoadXY();
		SetFlag();
		SetCordinate();
	}

	private void SaveFlag()
	{
		// The int cast truncates toward zero, and Y is negated back to a positive pixel value: a
		// local y of -189.7 becomes 189.
		pixel_base_x = (int)Point_TeeShot.transform.localPosition.x;
		pixel_base_y = (int)(-Point_TeeShot.transform.localPosition.y);
		pixel_dest_x = (int)Point_HoleCup.transform.localPosition.x;
		pixel_dest_y = (int)(-Point_HoleCup.transform.localPosition.y);
		pixel_dest_green_x = (int)Point_HoleCup_Green.transform.localPosition.x;
		pixel_dest_green_y = (int)(-Point_HoleCup_Green.transform.localPosition.y);
	}
	
	public void OnBtn_Input()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		SetInput();
	}

	private void SetInput()
	{
		try
		{
			// int.Parse throws on non-numeric text. Fields parsed before the bad one keep their
			// new values, while SetFlag and SetCordinate are skipped.
			pixel_base_x = int.Parse(Input_TeeShotX.value);
			pixel_base_y = int.Parse(Input_TeeShotY.value);
			pixel_dest_x = int.Parse(Input_HoleCupX.value);
			pixel_dest_y = int.Parse(Input_HoleCupY.value);
			pixel_dest_green_x = int.Parse(Input_HoleCup_GreenX.value);
			pixel_dest_green_y = int.Parse(Input_HoleCup_GreenY.value);
			
			SetFlag();
			SetCordinate();
		} catch(Exception) {
		}	
	}

	public void OnBtn_Print()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
			
		Shared.GlobalMapInfo map_info = CommonDataCenter.Provider.CurrentMapInfo();;
	}
	

	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		this.gameObject.SetActive(false);
	}

    public void OnBtn_SwitchMap()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        SwitchMiniMap();
    }

    private void SwitchMiniMap()
    {
        // Does nothing until both images have been created by InitMain.
        if (MinimapImgObj == null || GreenMinimapImgObj == null)
            return;

        if (GreenMinimapImgObj.activeSelf)
        {
            MinimapImgObj.SetActive(true);
            GreenMinimapImgObj.SetActive(false);
        }
        else
        {
            MinimapImgObj.SetActive(false);
            GreenMinimapImgObj.SetActive(true);
        }

        SetFlag();
    }

	private void SetFlag()
	{
		Point_TeeShot.transform.localPosition = new Vector3(pixel_base_x, -(pixel_base_y), 0.0f);
		Point_HoleCup.transform.localPosition = new Vector3(pixel_dest_x, -(pixel_dest_y), 0.0f);
		Point_HoleCup_Green.transform.localPosition = new Vector3(pixel_dest_green_x, -(pixel_dest_green_y), 0.0f);
		
		// While the green map is visible, only the green cup marker is shown; otherwise only the
		// tee and cup markers are shown.
		if (GreenMinimapImgObj.activeSelf)
        {
			Point_TeeShot.SetActive(false);
			Point_HoleCup.SetActive(false);
			Point_HoleCup_Green.SetActive(true);
		}
		else
		{
			Point_TeeShot.SetActive(true);
			Point_HoleCup.SetActive(true);
			Point_HoleCup_Green.SetActive(false);
		}
	}
	
}
