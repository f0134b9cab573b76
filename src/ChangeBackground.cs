/*
 * Swaps the background to the first texture in Textures whose name matches, leaving it unchanged
 * when none does.
 */
using UnityEngine;

public class ChangeBackground : MonoBehaviour
{
	public Texture[] Textures;
	public UITexture Background;
	
	public void SetBackground(string backgroundName)
	{
		foreach (var texture in Textures)
		{
			if (texture.name == backgroundName)
			{
				Background.mainTexture = texture;
				break;
			}
		}
	}
}
