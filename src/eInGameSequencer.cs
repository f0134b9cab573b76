/// <summary>
/// Scripted in-game sequences; NONE is declared last, so its value is 7, not 0.
/// </summary>
public enum eInGameSequencer
{
	
	MAIN_TUTORIAL_TEESHOT,
	
	MAIN_TUTORIAL_APPROACH,
	
	MAIN_TUTORIAL_PUTTING,
	
	STAGE01_TEESHOT,
	
	STAGE19_PUTTING_1,
	
	STAGE19_PUTTING_2,
	
	STAGE19_PUTTING_3,
	
	NONE,
}
