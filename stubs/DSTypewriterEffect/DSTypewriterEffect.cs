// Stand-in for the DSTypewriterEffect add-on: shows a label's text a few characters at a time as frames
// pass. SetFullText gives the text, ResetToBeginning starts over, Finish shows it all; isActive is true while typing.
using UnityEngine;

public class DSTypewriterEffect : MonoBehaviour
{
	public float charsPerSecond = 30f;
	public bool isActive;

	string fullText = string.Empty;
	float shown;

	public void SetFullText(string text)
	{
		fullText = text ?? string.Empty;
	}

	public void ResetToBeginning()
	{
		shown = 0f;
		isActive = fullText.Length > 0;
		Show(0);
	}

	public void Finish()
	{
		isActive = false;
		Show(fullText.Length);
	}

	void Update()
	{
		if (!isActive) return;
		shown += charsPerSecond * Time.deltaTime;
		if ((int)shown >= fullText.Length) Finish();
		else Show((int)shown);
	}

	void Show(int count)
	{
		// NGUI colour codes such as [ff0000] are shown whole, never cut in the middle.
		int end = 0;
		for (int n = 0; end < fullText.Length && n < count; n++)
		{
			if (fullText[end] == '[')
			{
				int close = fullText.IndexOf(']', end);
				if (close > 0) end = close;
			}
			end++;
		}
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = fullText.Substring(0, end);
	}
}
