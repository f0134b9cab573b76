/*
 * Builds a language list from Localization's known languages, sorts it by each language's own
 * LANGUAGE_ORDER entry, and maps it by index onto the fixed button array. Start builds the list
 * before the buttons are painted. ButtonSelect changes the language through CommonDataCenter and
 * repaints, so the button matching Localization.language shows as selected. Buttons past the end
 * of the list are set to NONE.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainSetting_Language : MonoBehaviour
{
	public class LanguagePair
	{
		public	int		order;
		public	string	language;

		public LanguagePair(int order, string language)
		{
			this.order = order;
			this.language = language;
		}
	}

	public Button_LanguageSelect[]	LanguageButtons;

	private List<LanguagePair>		list_language = new List<LanguagePair>();

	void Start()
	{
		InitLanguageList();
		SetButtons();
	}

	void InitLanguageList()
	{
		list_language.Clear();

		for (int i = 0; i < Localization.knownLanguages.Length; ++i)
		{
			// TryParse overwrites order with 0 whenever the entry fails to parse, so the 99
			// starting value never survives. For example, "3" gives 3, while "abc" gives 0 and
			// sorts first.
			int order = 99;
			string sOrder = Localization.Get("LANGUAGE_ORDER", Localization.knownLanguages[i]);
			int.TryParse(sOrder, out order);

			list_language.Add(new LanguagePair(order, Localization.knownLanguages[i]));
		}

		// List.Sort is not stable, so languages with equal order values can come out in any
		// relative order.
		list_language.Sort((pair1, pair2) => { return pair1.order.CompareTo(pair2.order); });
	}

	public void ButtonSelect(string language)
	{
		// A null or empty string leaves both the language and the buttons unchanged.
		if (string.IsNullOrEmpty(language))
			return;

		CommonDataCenter.SetLanguage(language);

		SetButtons();
	}

	void SetButtons()
	{
		for (int i = 0; i < LanguageButtons.Length; i++)
		{
			if (i < list_language.Count)
			{
				if (Localization.language == list_language[i].language)
				{
					LanguageButtons[i].SetButton(eStateButtonLanguage.SELECT);
				}
				else
				{
					LanguageButtons[i].SetButton(eStateButtonLanguage.DESELECT);
				}

				LanguageButtons[i].SetLanguage(list_language[i].language);
			}
			else
			{
				LanguageButtons[i].SetButton(eStateButtonLanguage.NONE);
			}
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
