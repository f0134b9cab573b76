/*
 * Internal platform hooks: IClientImpl creates the platform configuration and a TokenClient, which
 * returns email and token strings, where the authorization code and ID token both take a server
 * client ID.
 */
using System;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
		
		TokenClient CreateTokenClient();
	}
	
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
	
	internal interface TokenClient
	{
		string GetEmail();
		
		string GetAccessToken();
		
		string GetAuthorizationCode(string serverClientId);
		
		string GetIdToken(string serverClientId);
	}
}
