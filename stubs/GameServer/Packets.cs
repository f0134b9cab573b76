// Stand-in for the game server's packet handling: reads each request with the game's own JsonMapper
// (DecodePacketJson then ToObject, as ToPacketObject does) into the request class the caller sends (files/routes.txt, else
// CS_<page>) and answers with ToPacketJson of the response class the caller reads (files/routes.txt, else SC_<page>), filled
// with empty values, the request's same-named values and no error, then with the player's (GameRoutes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;

namespace GameServerStandIn
{
	/// <summary>The one player's session: the packet key and compression the login answer gave out.</summary>
	public static class Session
	{
		public static string Asy = string.Empty;
		public static bool Compress = false;
		public static long AccessToken;
		public static long UserCode = 1;
	}

	public static class Packets
	{
		static readonly Dictionary<string, string[]> routes = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
		static readonly Assembly game = typeof(ServerInfo).Assembly;
		// Answers these callers read with plain JsonMapper.ToObject, not ToPacketObject (Login_Main).
		static readonly string[] plainJson = { "LOGIN/Authentification", "LOGIN/Login" };

		public static void LoadRoutes(string file)
		{
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length >= 2 && !line.StartsWith("#")) routes[p[0]] = p.Skip(1).Select(n => n.Trim()).ToArray();
			}
		}

		public static Type FindType(string name, params string[] namespaces)
		{
			Type t = game.GetType(name);
			if (t != null) return t;
			foreach (string ns in namespaces.Concat(new[] { "Shared", "GARVEDEX" }))
				if ((t = game.GetType(ns + "." + name)) != null) return t;
			return game.GetTypes().FirstOrDefault(x => x.Name == name && !x.IsNested);
		}

		/// <summary>Reads a packet as ToPacketObject does: with the session's key and unencrypted, the login packets unencrypted first.</summary>
		public static object Decode(Type type, string text, bool plainFirst = false)
		{
			if (type == null || string.IsNullOrEmpty(text)) return null;
			var keys = new[] { (Session.Asy, Session.Compress), (string.Empty, false) };
			if (plainFirst) Array.Reverse(keys);
			foreach (var (key, compress) in keys)
			{
				try { return JsonMapper.ToObject(JsonMapper.DecodePacketJson(text, key, compress), type); }
				catch (Exception) { }
			}
			return null;
		}

		public static string Encode(object packet, string key, bool compress)
		{
			return JsonMapper.ToPacketJson(packet, key, compress);
		}

		public static string Answer(string route, string text)
		{
			string page = route.Substring(route.IndexOf('/') + 1);
			string[] names;
			routes.TryGetValue(route, out names);
			Type resType = FindType(names != null ? names[0] : "SC_" + page);
			Type reqType = FindType(names != null && names.Length > 1 ? names[1] : "CS_" + page);
			object req = Decode(reqType, text, route.StartsWith("LOGIN/", StringComparison.OrdinalIgnoreCase));
			Program.Log(string.Format("POST {0} <- {1} {2}", route, reqType != null ? reqType.Name : "(no request class)",
				req != null ? JsonMapper.ToJson(req) : text.Length > 200 ? text.Substring(0, 200) + "..." : text));

			object res = resType != null ? Activator.CreateInstance(resType) : new GenericAnswer();
			Fill(res, req, 0);
			if (route.Equals("LOGIN/Login", StringComparison.OrdinalIgnoreCase)) Login(res);
			// Nothing is sold here: the store's start gives out a transaction number (the store stand-in then answers
			// unpaid), every other billing step answers that the purchase failed.
			if (page.Equals("BillingInitialize", StringComparison.OrdinalIgnoreCase))
			{
				Set(res, "transactionId", DateTime.Now.Ticks.ToString());
				if (req != null) Set(res, "productId", req.GetType().GetField("m_ItemId")?.GetValue(req));
			}
			else if (route.StartsWith("BILLING/", StringComparison.OrdinalIgnoreCase))
				SetErrorCode(res, "ERR_PURCHASE_FAIL");

			bool plain = plainJson.Any(r => r.Equals(route, StringComparison.OrdinalIgnoreCase));
			string answer, json;
			lock (typeof(GameRoutes))	// the one player, changed and written out one answer at a time
			{
				GameRoutes.Answer(route, req, res);
				answer = plain ? JsonMapper.ToJson(res) : Encode(res, Session.Asy, Session.Compress);
				json = JsonMapper.ToJson(res);
			}
			Program.Log(string.Format("      {0} -> {1} {2}", route, res.GetType().Name, json));
			return answer;
		}

		/// <summary>A new session: a packet key from the game's own PacketEncrypt, and the player's account as new or made.</summary>
		static void Login(object res)
		{
			Session.Asy = PacketEncrypt.GetAESKey();
			Session.Compress = true;
			Session.AccessToken = DateTime.Now.Ticks;
			Set(res, "userCode", Session.UserCode);
			Set(res, "accessToken", Session.AccessToken);
			Set(res, "asy", Session.Asy);
			Set(res, "compressCD", EnumValue("eCompressCD", "COMPRESS", 1));
			Set(res, "isGuest", true);
			Set(res, "sharedNode", 0);
			Set(res, "recommendPvpServer", string.Format("{0}:{1}", Program.Host, Program.PvpPort));
			Set(res, "recommendChatServer", string.Format("{0}:{1}", Program.Host, Program.ChatPort));
			// a player that has made its character (LOGIN/CreateNewPlayer) goes on to the lobby, a new one to character creation
			Set(res, "accountStatus", Player.Current.userInfo.gameNick.Length > 0 ? EnumValue("AccountStatCode", "USAGE", 2) : EnumValue("AccountStatCode", "ISSUED", 1));
		}

		static object EnumValue(string enumName, string member, int fallback)
		{
			Type t = FindType(enumName);
			return t != null && t.IsEnum && Enum.IsDefined(t, member) ? Enum.Parse(t, member) : (object)fallback;
		}

		public static void Set(object o, string field, object value)
		{
			FieldInfo f = o.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance);
			if (f == null) return;
			Type ft = f.FieldType;
			if (ft.IsEnum) value = Enum.ToObject(ft, Convert.ToInt64(value));
			else if (value != null && !ft.IsInstanceOfType(value)) value = Convert.ChangeType(value, ft);
			f.SetValue(o, value);
		}

		public static void SetErrorCode(object res, string code)
		{
			FieldInfo info = res.GetType().GetField("error_info");
			if (info == null || info.GetValue(res) == null) return;
			FieldInfo f = info.FieldType.GetField("error_code");
			if (f != null && f.FieldType.IsEnum && Enum.IsDefined(f.FieldType, code))
				f.SetValue(info.GetValue(res), Enum.Parse(f.FieldType, code));
		}

		/// <summary>
		/// Empty values for every unset field (so the caller reads lists and objects, not nulls), the request's
		/// same-named plain values, and every error code at 0, which is success in each of the game's code enums.
		/// </summary>
		public static void Fill(object o, object req, int depth)
		{
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.IsInitOnly || f.IsLiteral) continue;
				Type t = f.FieldType;
				if (req != null)
				{
					FieldInfo rf = req.GetType().GetField(f.Name, BindingFlags.Public | BindingFlags.Instance);
					if (rf != null && rf.FieldType == t && (t.IsPrimitive || t.IsEnum || t == typeof(string)))
						f.SetValue(o, rf.GetValue(req));
				}
				string n = f.Name.ToLowerInvariant();
				if (t.IsEnum && (n.Contains("errorcode") || n.Contains("error_code")))
					f.SetValue(o, Enum.ToObject(t, 0));
				else if (t == typeof(DateTime) && (DateTime)f.GetValue(o) == default(DateTime))
					f.SetValue(o, DateTime.UtcNow);	// the server's times are its clock's
				else if (f.GetValue(o) == null)
					f.SetValue(o, Empty(t, depth));
				else if (n == "error_msg")
					f.SetValue(o, string.Empty);
				object v = f.GetValue(o);
				if (v != null && depth < 3 && t.IsClass && t.Assembly == game && !(v is IEnumerable))
					Fill(v, null, depth + 1);
			}
		}

		static object Empty(Type t, int depth)
		{
			if (t == typeof(string)) return string.Empty;
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsAbstract || t.IsInterface || t.GetConstructor(Type.EmptyTypes) == null) return null;
			if (depth >= 3 && t.Assembly == game) return null;
			try { return Activator.CreateInstance(t); } catch (Exception) { return null; }
		}

		/// <summary>The answer for a route whose response class the game assembly lacks.</summary>
		public class GenericAnswer
		{
			public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
		}
	}
}
