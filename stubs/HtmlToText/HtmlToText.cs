// Stand-in for the HtmlToText helper (turns an HTML page into plain text for a label): scripts, styles and
// tags go, line and paragraph breaks become new lines, entities are decoded and runs of spaces collapse.
using System.Net;
using System.Text.RegularExpressions;

public class HtmlToText
{
	public string Convert(string html)
	{
		if (string.IsNullOrEmpty(html)) return string.Empty;
		string text = Regex.Replace(html, @"<(script|style|head)[^>]*>.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		text = Regex.Replace(text, @"<!--.*?-->", "", RegexOptions.Singleline);
		text = Regex.Replace(text, @"\s+", " ");
		text = Regex.Replace(text, @"<\s*(br|/p|/div|/ul|/ol|/tr|/h[1-6])\s*/?>", "\n", RegexOptions.IgnoreCase);
		text = Regex.Replace(text, @"<\s*li[^>]*>", "\n- ", RegexOptions.IgnoreCase);
		text = Regex.Replace(text, @"<[^>]*>", "");
		text = WebUtility.HtmlDecode(text);
		text = Regex.Replace(text, @"[ \t]*\n[ \t]*", "\n");
		text = Regex.Replace(text, @"\n{3,}", "\n\n");
		return text.Trim();
	}
}
