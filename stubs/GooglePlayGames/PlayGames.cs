// Stand-in for the Google Play Games plug-in's missing parts (the rest is the game's copy in src/GooglePlayGames):
// the platform is configured and activated but no Play Games service is reached, so the player stays signed out.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }
		public BasicApi.PlayGamesClientConfiguration Configuration { get; private set; }
		public bool Activated { get; private set; }

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
		{
			Instance = new PlayGamesPlatform { Configuration = configuration };
		}

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null) InitializeInstance(new BasicApi.PlayGamesClientConfiguration.Builder().Build());
			Instance.Activated = true;
			return Instance;
		}

		public bool IsAuthenticated()
		{
			return false;
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}

	public enum ResponseStatus
	{
		Success = 1,
		SuccessWithStale = 2,
		NotAuthorized = -3,
		InternalError = -2,
		Timeout = -5,
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
		string Id { get; }
		ulong CurrentCount { get; }
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
		public string InvitationId;
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>The Play services binding's status of a result (the game holds Result and ResultCallback).</summary>
	public class Status
	{
		public int statusCode;

		public int getStatusCode() { return statusCode; }
		public bool isSuccess() { return statusCode <= 0; }
	}
}
