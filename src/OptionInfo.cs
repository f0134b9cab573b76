/*
 * Sets the Unity quality level from hardware: one core gives 0, under 250 MB graphics or 1000 MB
 * system memory gives 3, else four-plus cores give 5 and two or three give 3.
 */
using UnityEngine;

public class OptionInfo {
	
	public static void LoadOption()
	{
		if(SystemInfo.processorCount == 1)
		{
			QualitySettings.SetQualityLevel(0);
			return;
		}
		else if (SystemInfo.graphicsMemorySize < (250) )
		{
			QualitySettings.SetQualityLevel(3);
		}
		else 
		{
			if(SystemInfo.systemMemorySize < 1000)
			{
				QualitySettings.SetQualityLevel(3);
			}
			else
			{
				if(SystemInfo.processorCount >= 4)
				{
					QualitySettings.SetQualityLevel(5);
				}
				else if(SystemInfo.processorCount >= 2)
				{
					QualitySettings.SetQualityLevel(3);
				}
			}
					
		}
	}
	
	
}
