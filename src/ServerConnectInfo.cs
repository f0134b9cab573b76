/*
 * Holds one host and port, either parsed from host:port text or given directly. IsValid needs a
 * non-empty host and a positive port, so nullObject with -1 fails it.
 */
using System;

public struct ServerConnectInfo
{
	public string IP;

	public int PORT;

	public static ServerConnectInfo nullObject = new ServerConnectInfo(string.Empty, -1);

	public ServerConnectInfo(string endpoint)
	{
		if (!string.IsNullOrEmpty(endpoint))
		{
			// An IPv6 address or :8080 yields other than two parts and falls through to an empty
			// host and port 0.
			string[] parts = endpoint.Split(new string[1] { ":" }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 2)
			{
				try
				{
					IP = parts[0];
					PORT = int.Parse(parts[1]);
					return;
				}
				catch (Exception)
				{
				}
			}
		}
		IP = string.Empty;
		PORT = 0;
	}

	public ServerConnectInfo(string ip, int port)
	{
		IP = ip;
		PORT = port;
	}

	public bool IsValid
	{
		get
		{
			return !string.IsNullOrEmpty(IP) && PORT > 0;
		}
	}

	public void Reset()
	{
		IP = string.Empty;
		PORT = 0;
	}

	public string ToIEPString()
	{
		return string.Format("{0}:{1}", IP, PORT);
	}
}
