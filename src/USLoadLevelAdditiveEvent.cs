using UnityEngine;

[USequencerEvent("Application/Load Level Additive")]
[USequencerFriendlyName("Load Level Additively")]
public class USLoadLevelAdditiveEvent : USEventBase 
{
	/// <summary>
	/// When set, the level also loads while not playing, for example in preview.
	/// </summary>
	public bool fireInEditor = false;
	public string levelName = string.Empty;
	/// <summary>
	/// -1 means no index. A negative index with an empty name does nothing.
	/// </summary>
	public int levelIndex = -1;
	
	public override void FireEvent()
	{
		// Make sure a level name has been provided
		if(levelName.Length == 0 && levelIndex < 0)
			return;
			
		// Make sure another level with the specified index exists
		if(levelIndex >= Application.levelCount)
			return;
			
		// Cancel if we are in the preview mode
		if(Application.isPlaying == false && fireInEditor == false)
			return;

		// Load level.
		if( levelName.Length != 0 )
		{
			Application.LoadLevelAdditive(levelName);
		}
		// Not exclusive with the name branch. With both set, both levels are loaded, name first.
		if( levelIndex != -1 )
		{
			Application.LoadLevelAdditive(levelIndex);
		}
	}
	
	public override void ProcessEvent(float deltaTime)
	{
		// This event doesn't require processing as the level will get loaded when FireEvent is called
	}
}
