/*
 * Shows one help entry by localizing the given type and description keys into its two labels.
 */
using UnityEngine;

public class UIWrapContent_RecoreHelpItem : MonoBehaviour
{
	public UILabel Text_RecordType;

	public UILabel Text_Desc;

	public void SetItem(string type, string desc)
	{
		Text_RecordType.text = Localization.Get(type);
		Text_Desc.text = Localization.Get(desc);
	}
}
