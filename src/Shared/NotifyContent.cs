/*
 * Plain data holder for a notification: its type, accepting country, localization key and text.
 */
namespace Shared
{
	public class NotifyContent
	{ 
		public int notifyType;
		public string acceptCountry;
		public string localizationKey;
		public string contents;
	}
}
