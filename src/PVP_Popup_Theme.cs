/*
 * Friendly-room course picker: a row of theme sprites with the selection in slot 2, and arrows
 * that cycle six themes and four hole counts with wrap-around. OK turns the selection into a room
 * theme index and sends it with the hole count through PVPConnector when
 * PVP_Friendly.instance.ThemeChangeCheck allows, then closes.
 */
using UnityEngine;

public class PVP_Popup_Theme : PopupAnimation {

	[SerializeField] public UISprite[] sprite_Themes;
	[SerializeField] public UILabel label_ThemeName;
	[SerializeField] public UILabel label_HoleCount;
	private int currentHoleIndex = 0;

	/// <summary>
	/// Index used for both themeNames and, through ThemeSetting, themeStrings; starts at 2.
	/// </summary>
	private int selecteThemeIndex = 2;
	private int minIndex = -2;
	private int maxIndex = 4;					// MAX 4
	
	private string[] themeNames = new string[6];

	private readonly int MAX_THEME_INDEX = 6;
	private readonly int MAX_HOLE_COUNT = 4;

	private readonly string[] themeStrings = new string[]
	{
		"map_m04",
		"map_m06",
		"map_m01",
		"map_m03",
		"map_m05",
		"map_random",
	};

	/// <summary>
	/// Hole counts offered by the hole arrows; currentHoleIndex 0 starts at 1 hole.
	/// </summary>
	private readonly int[] holeNumbers = new int[]
	{
		1,
		3,
		6,
		9
	};

	private string currentLanguage = string.Empty;

	// Use this for initialization
	void Start () 
	{
		ThemeSetting();
	}

	/// <summary>
	/// Names are reloaded only on a language change, but the hole label is refreshed on every
	/// enable.
	/// </summary>
	private void OnEnable()
	{
		if(Localization.language.CompareTo(currentLanguage) != 0)
		{
			currentLanguage = Localization.language;

			themeNames[0] = Localization.Get("ALL_NAME_STAGE_THEME_SWEET");
			themeNames[1] = Localization.Get("ALL_NAME_STAGE_THEME_CHILLY");
			themeNames[2] = Localization.Get("ALL_NAME_STAGE_THEME_ROMANTIC");
			themeNames[3] = Localization.Get("ALL_NAME_STAGE_THEME_BURNING");
			themeNames[4] = Localization.Get("ALL_NAME_STAGE_THEME_SNOW");
			themeNames[5] = Localization.Get("INGAME_LOADING_POPUP_RANDOM");

			label_ThemeName.text = themeNames[selecteThemeIndex];
		}

		label_HoleCount.text = holeNumbers[currentHoleIndex].ToString();
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Fills the sprites with consecutive themes starting two before the selection, wrapping past 5
	/// to 0, so slot 2 shows the selected theme: selection 0 starts at 4 and gives 4, 5, 0, 1, 2.
	/// Slots 0 and 4 are scaled to 0.8 and slots 1 and 3 to 0.9.
	/// </summary>
	public void ThemeSetting()
	{
		int tempIndex = selecteThemeIndex - 2;

		if (tempIndex < 0)
		{
			tempIndex = MAX_THEME_INDEX + tempIndex;
		}
		else if (tempIndex > maxIndex)
		{
			tempIndex = 0;
		}

		float scale = 1.0f;

		for (int i = 0; i < sprite_Themes.Length; i++)
		{

			sprite_Themes[i].spriteName = themeStrings[tempIndex];
			// MakePixelPerfect resets the native size first, so repeated calls do not keep
			// shrinking the sprite.
			sprite_Themes[i].MakePixelPerfect();

			switch (i)
			{
				case 1:
				case 3:
					scale = 0.9f;
					break;
				case 0:
				case 4:
					scale = 0.8f;
					break;
				default:
					scale = 1.0f;
					break;
			}

			sprite_Themes[i].width = (int)(sprite_Themes[i].width * scale);
			sprite_Themes[i].height = (int)(sprite_Themes[i].height * scale);

			tempIndex++;

			if (tempIndex >= MAX_THEME_INDEX)
			{
				tempIndex = 0;
			}
		}
	}

	public void OnClick_Left()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		selecteThemeIndex--;

		if (selecteThemeIndex < 0)
		{
			selecteThemeIndex = MAX_THEME_INDEX - 1;
		}

		label_ThemeName.text = themeNames[selecteThemeIndex];
		ThemeSetting();
	}

	public void OnClick_Right()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		selecteThemeIndex++;

		if (selecteThemeIndex >= MAX_THEME_INDEX)
		{
			selecteThemeIndex = 0;
		}

		label_ThemeName.text = themeNames[selecteThemeIndex];
		ThemeSetting();
	}

	public void OnClick_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Maps the picker index to the room theme index: 2, 3, 4 become 0, 1, 2; 0 and 1 become 3
		// and 4; 5, the entry named by the random key, becomes -1.
		int tempIndex = selecteThemeIndex - 2;

		if (tempIndex >= maxIndex - 1)
		{
			tempIndex = -1;
		}
		else if (tempIndex < 0)
		{
			tempIndex = MAX_THEME_INDEX - 1 + tempIndex;
		}

		if (PVP_Friendly.instance.ThemeChangeCheck(tempIndex, holeNumbers[currentHoleIndex]))
		{
			//Send changeroom info
			PVPConnector.Instance.SendChangeRoomInfo(tempIndex, holeNumbers[currentHoleIndex]);	
		}

		// The popup closes whether or not the change was sent.
		gameObject.SetActive(false);
	}

	public void OnClick_HoleLeft()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Wraps from the first entry to the last, so left from 1 hole goes to 9.
		currentHoleIndex--;

		if (currentHoleIndex < 0)
		{
			currentHoleIndex = MAX_HOLE_COUNT - 1;
		}

		label_HoleCount.text = holeNumbers[currentHoleIndex].ToString();
	}

	public void OnClick_HoleRight()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Wraps from 9 holes back to 1.
		currentHoleIndex++;

		if (currentHoleIndex == MAX_HOLE_COUNT)
		{
			currentHoleIndex = 0;
		}

		label_HoleCount.text = holeNumbers[currentHoleIndex].ToString();
	}
}
