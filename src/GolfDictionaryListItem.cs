/*
 * Shows one glossary row by writing a term and its definition into two labels.
 */
using UnityEngine;

public class GolfDictionaryListItem : MonoBehaviour
{
	public UILabel Label_Name;

	public UILabel Label_Text;

	public void Set(string name, string text)
	{
		this.Label_Name.text = name;
		this.Label_Text.text = text;
	}
}
