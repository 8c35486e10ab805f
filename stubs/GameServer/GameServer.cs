// Stand-in for the game's own servers (nickname registry, time, timed events, coupons, fisherman
// backup): one small HTTP server on 127.0.0.1, routing on the path of the game's URLs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

public static class GameServer
{
	const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
	static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly object gate = new object();
	static TcpListener listener;
	static string stateFile;
	static JsonObject data, state;

	static readonly string[] backupTexts = "Name Distance DistanceLevel Level_Fishery Level_Fishboat Level_SpecialFisherman Level_Fisherman Level_Fishnet Level_Bait Level_Fishbowl Level_Puzzle Gold Jewel Blackpearl Lottery ResetCount".Split(' ');
	static readonly string[] backupObjects = "Level_Pet Level_GhostShop Level_GhostShopValue Level_Quest Posion Fish Material Achievement AchievementCount Seamonster Reward_Puzzle Reward_Coupon MastersItem_Level MastersItem_Value".Split(' ');

	/// <summary>Starts the server; state is kept in stateFolder (default EngineSettings.DataFolder), events and
	/// coupons come from dataFile (default GameServer/data.json beside the program). Returns http://127.0.0.1:PORT.</summary>
	public static string Start(string stateFolder = null, string dataFile = null)
	{
		Stop();
		lock (gate)
		{
			stateFolder = stateFolder ?? UnityEngine.EngineSettings.DataFolder;
			Directory.CreateDirectory(stateFolder);
			stateFile = Path.Combine(stateFolder, "game-server.json");
			data = (JsonObject)JsonNode.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "GameServer", "data.json")));
			state = File.Exists(stateFile) ? (JsonObject)JsonNode.Parse(File.ReadAllText(stateFile)) : new JsonObject();
			listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start(listener);
			return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
		}
	}

	public static void Stop()
	{
		lock (gate) { listener?.Stop(); listener = null; }
	}

	static void Serve(object l)
	{
		while (true)
		{
			TcpClient client;
			try { client = ((TcpListener)l).AcceptTcpClient(); }
			catch (Exception) { return; }
			ThreadPool.QueueUserWorkItem(_ => Answer(client));
		}
	}

	static void Answer(TcpClient client)
	{
		using (client)
		using (NetworkStream s = client.GetStream())
		{
			try
			{
				s.ReadTimeout = 10000;
				var ms = new MemoryStream();
				byte[] b = new byte[4096];
				int headEnd = -1, length = 0;
				string head = null;
				while (headEnd < 0 || ms.Length < headEnd + length)
				{
					int n = s.Read(b, 0, b.Length);
					if (n <= 0) return;
					ms.Write(b, 0, n);
					if (headEnd >= 0) continue;
					string all = Encoding.ASCII.GetString(ms.GetBuffer(), 0, (int)ms.Length);
					int i = all.IndexOf("\r\n\r\n", StringComparison.Ordinal);
					if (i < 0) continue;
					headEnd = i + 4;
					head = all.Substring(0, i);
					Match m = Regex.Match(head, @"(?im)^content-length:\s*(\d+)");
					if (m.Success) length = int.Parse(m.Groups[1].Value);
				}
				string path = head.Split('\r')[0].Split(' ')[1].Split('?')[0];
				var form = new Dictionary<string, string>();
				foreach (string pair in Encoding.UTF8.GetString(ms.GetBuffer(), headEnd, length).Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					string[] kv = pair.Split('=', 2);
					form[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : string.Empty;
				}
				JsonObject reply;
				lock (gate) reply = Route(path, form);
				string status = reply == null ? "404 Not Found" : "200 OK";
				byte[] body = Encoding.UTF8.GetBytes(reply == null ? "Not Found" : reply.ToJsonString(json));
				byte[] top = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
				s.Write(top, 0, top.Length);
				s.Write(body, 0, body.Length);
			}
			catch (Exception ex) when (ex is IOException || ex is SocketException || ex is IndexOutOfRangeException) { }
		}
	}

	static string Decode(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

	static JsonObject Route(string path, Dictionary<string, string> f)
	{
		switch (path)
		{
			case "/becomeCoupon/init/getCurrentTime.ctv":
			case "/init/getCurrentTime.ctv": return Reply("Y", Now());
			case "/becomeCoupon/init/excuteRegUser.ctv": return RegisterName(f);
			case "/becomeEventNew/evt/excuteGetEvt.ctv": return EventList(f);
			case "/becomeEventNew/evt/excuteConfEvtOne.ctv": return EventConfirm(f);
			case "/coupon/couponUs/excuteChkCoupon.ctv": return Coupon(f, 0);
			case "/coupon/couponUs/excuteUseCoupon.ctv": return Coupon(f, 1);
			case "/coupon/couponUs/excuteUseCouponConf.ctv": return Coupon(f, 2);
			case "/becomeFisherman/user/excuteRegUser.ctv": return Account(f, "reg");
			case "/becomeFisherman/user/excuteLoginUser.ctv": return Account(f, "login");
			case "/becomeFisherman/user/excuteLogoutUser.ctv": return Account(f, "logout");
			case "/becomeFisherman/userData/excuteBackUpData.ctv": return Account(f, "backup");
			case "/becomeFisherman/userData/excuteRestoreData.ctv": return Account(f, "restore");
			default: return null;
		}
	}

	static string Now() { return DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture); }

	static JsonObject Reply(string code, string desc) { return new JsonObject { ["code"] = code, ["desc"] = desc }; }

	static bool Has(Dictionary<string, string> f, params string[] names) { return names.All(n => f.TryGetValue(n, out string v) && v.Trim().Length > 0); }

	static JsonObject Table(string name)
	{
		if (!(state[name] is JsonObject t)) state[name] = t = new JsonObject();
		return t;
	}

	static void Save()
	{
		string tmp = stateFile + ".tmp";
		File.WriteAllText(tmp, state.ToJsonString(json));
		File.Move(tmp, stateFile, true);
	}

	static JsonObject RegisterName(Dictionary<string, string> f)
	{
		if (!Has(f, "id", "packageNm")) return Reply("N", "Please enter a nickname.");
		string key = f["packageNm"] + "/" + f["id"].Trim().ToLowerInvariant();
		JsonObject names = Table("names");
		if (names.ContainsKey(key)) return Reply("N", "This nickname is already taken. Please choose another one.");
		names[key] = Now();
		Save();
		return Reply("Y", "Your nickname is registered.");
	}

	static IEnumerable<JsonObject> ActiveEvents(string appPackage)
	{
		DateTime now = DateTime.Now;
		return data["events"].AsArray().Cast<JsonObject>().Where(e => (string)e["appPackage"] == appPackage
			&& DateTime.ParseExact((string)e["start"], TimeFormat, CultureInfo.InvariantCulture) <= now
			&& now <= DateTime.ParseExact((string)e["end"], TimeFormat, CultureInfo.InvariantCulture));
	}

	static JsonObject EventList(Dictionary<string, string> f)
	{
		if (!Has(f, "userId", "appPackage")) return Reply("300002", "Invalid input.");
		JsonObject taken = Table("events");
		var list = new JsonArray();
		foreach (JsonObject e in ActiveEvents(f["appPackage"]).Where(e => !taken.ContainsKey(f["userId"] + "/" + e["evtId"])))
			list.Add(new JsonObject { ["evtId"] = (string)e["evtId"], ["appId"] = (string)e["appId"], ["compList"] = e["compList"].DeepClone() });
		return new JsonObject { ["code"] = "310000", ["desc"] = "OK", ["data"] = list };
	}

	static JsonObject EventConfirm(Dictionary<string, string> f)
	{
		if (!Has(f, "userId", "appPackage", "appId", "evtId")) return Reply("300002", "Invalid input.");
		if (!ActiveEvents(f["appPackage"]).Any(e => (string)e["evtId"] == f["evtId"] && (string)e["appId"] == f["appId"])) return Reply("300000", "No such event.");
		string key = f["userId"] + "/" + f["evtId"];
		JsonObject taken = Table("events");
		if (taken.ContainsKey(key)) return Reply("300001", "The event reward was already received.");
		taken[key] = Now();
		Save();
		return Reply("310000", "OK");
	}

	// step 0 checks (NUC: unused; CTBU: checked by this user, not yet confirmed), 1 uses (certFlag Y), 2 confirms.
	static JsonObject Coupon(Dictionary<string, string> f, int step)
	{
		if (!Has(f, "userId", "packageNm", "couponNum")) return Reply("E", "Please enter a coupon number.");
		string code = f["couponNum"].Trim().ToUpperInvariant();
		if (!data["coupons"].AsArray().Any(c => ((string)c).ToUpperInvariant() == code)) return Reply("NC", "The coupon number is not valid.");
		JsonObject coupons = Table("coupons");
		JsonObject c = coupons[code] as JsonObject;
		if (c != null && ((string)c["state"] == "used" || (string)c["user"] != f["userId"])) return Reply("UC", "This coupon has already been used.");
		if (step == 0) return Reply(c == null ? "NUC" : "CTBU", "The coupon can be used.");
		if (step == 1 && (!f.TryGetValue("certFlag", out string flag) || flag != "Y")) return Reply("E", "The coupon was not checked.");
		if (step == 2 && c == null) return Reply("E", "The coupon was not checked.");
		coupons[code] = new JsonObject { ["user"] = f["userId"], ["state"] = step == 1 ? "pending" : "used", ["time"] = Now() };
		Save();
		return Reply("Y", step == 1 ? "The coupon is accepted." : "The coupon has been used.");
	}

	static string Hash(string id, string passwd) { return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(id + "\n" + passwd))); }

	static JsonObject Account(Dictionary<string, string> f, string what)
	{
		if (!Has(f, "id") || (what == "reg" || what == "login") && !Has(f, "passwd")) return Reply("N", "입력값이 올바르지 않습니다.");
		string id = f["id"].Trim();
		JsonObject accounts = Table("accounts"), backups = Table("backups");
		JsonObject account = accounts[id] as JsonObject;
		if (what == "reg")
		{
			if (account != null) return Reply("N", "이미 사용 중인 아이디입니다.");
			accounts[id] = new JsonObject { ["passwd"] = Hash(id, f["passwd"]), ["nick"] = f.GetValueOrDefault("nick", string.Empty), ["login"] = true };
			Save();
			return Reply("Y", "등록되었습니다.");
		}
		if (what == "login")
		{
			if (account == null || (string)account["passwd"] != Hash(id, f["passwd"])) return Reply("N", "아이디 또는 패스워드가 일치하지 않습니다.");
			account["login"] = true;
			Save();
			return Reply("Y", "로그인되었습니다.");
		}
		if (account == null || !(bool)account["login"]) return Reply("N", "로그인 상태가 아닙니다.");
		if (what == "logout")
		{
			account["login"] = false;
			Save();
			return Reply("Y", "로그아웃되었습니다.");
		}
		if (what == "restore")
		{
			if (!(backups[id] is JsonObject saved)) return Reply("N", "백업된 데이터가 없습니다.");
			JsonObject restored = Reply("Y", "데이터를 복구하였습니다.");
			restored["data"] = saved.DeepClone();
			return restored;
		}
		string time = Now();
		var backup = new JsonObject { ["dataRegDt"] = time, ["userId"] = id };
		foreach (string n in backupTexts)
		{
			if (!f.TryGetValue("UserData_" + n, out string v)) return Reply("N", "백업 데이터가 올바르지 않습니다.");
			backup["userData_" + n] = v;
		}
		foreach (string n in backupObjects)
		{
			JsonNode node = null;
			try { if (f.TryGetValue("UserData_" + n, out string v)) node = JsonNode.Parse(v); }
			catch (JsonException) { }
			if (!(node is JsonObject)) return Reply("N", "백업 데이터가 올바르지 않습니다.");
			backup["userData_" + n] = node;
		}
		backup["userData_LastTimeEvent"] = string.Empty;
		backups[id] = backup;
		Save();
		JsonObject done = Reply("Y", "데이터를 백업하였습니다.");
		done["data"] = time;
		return done;
	}
}
