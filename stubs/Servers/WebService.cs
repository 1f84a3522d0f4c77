// Stand-in server: the web service that the game's login path calls over HTTP (minimal HTTP/1.1 on a TcpListener, loopback only).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

public class WebService
{
	readonly TcpListener listener;

	public int Port { get; private set; }

	public WebService(IPAddress address, int port)
	{
		listener = new TcpListener(address, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Task.Run(AcceptLoop);
	}

	public void Stop()
	{
		listener.Stop();
	}

	async Task AcceptLoop()
	{
		while (true)
		{
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Serve(client));
		}
	}

	void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string requestLine = reader.ReadLine();
				if (requestLine == null) return;
				int length = 0;
				for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine())
					if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) int.TryParse(header.Substring(15).Trim(), out length);
				char[] posted = new char[length];
				for (int n = 0; n < length; ) { int k = reader.Read(posted, n, length - n); if (k <= 0) break; n += k; }
				string[] parts = requestLine.Split(' ');
				int status;
				string body = parts.Length >= 2 ? Answer(parts[0], parts[1], new string(posted), out status) : Error(400, out status);
				Console.WriteLine("[web] " + requestLine + " -> " + status);
				byte[] content = Encoding.UTF8.GetBytes(body);
				string head = "HTTP/1.1 " + status + " " + Reason(status) + "\r\nContent-Type: " + (body.StartsWith("{") ? "application/json" : "text/plain")
					+ "; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
				byte[] headBytes = Encoding.ASCII.GetBytes(head);
				stream.Write(headBytes, 0, headBytes.Length);
				stream.Write(content, 0, content.Length);
				stream.Flush();
			}
			catch (IOException) { }
		}
	}

	// The paths the game builds: <initial>abc, <main>version/, <main>servers, <main>auth/st/<ticket hex>,
	// <main>system/<token>[?region=<n>]&v=2 (the game appends "&v=2" even when it added no "?"), the login screen's
	// POST <main>Account.svc/login/valvafen ({ Email, Password }: the password's hash) and <main>Account.svc/<token>; and
	// the client's error reports, POST <main>SystemLog.svc/reportclientlog (ClientLog JSON), which are printed.
	static string Answer(string method, string target, string posted, out int status)
	{
		string path = Uri.UnescapeDataString(target.TrimStart('/'));
		ServerSettings s = StandInServers.Settings;
		status = 200;
		if (method == "POST" && path == "SystemLog.svc/reportclientlog")
		{
			Console.WriteLine("[web] client log: " + posted);
			return "";
		}
		string token = null;
		if (method == "POST" && path == "Account.svc/login/valvafen")
		{
			var credentials = JsonConvert.DeserializeAnonymousType(posted, new { Email = "", Password = "" });
			Account account = credentials == null ? null : StandInServers.SignIn(credentials.Email, credentials.Password, out token);
			return account == null ? Error(403, out status) : SignedIn(account, token, 0);
		}
		if (method != "GET") return Error(405, out status);
		if (path == "abc") return StandInServers.WebUrl;
		if (path == "version" || path == "version/") return s.version;
		if (path == "servers") return JsonConvert.SerializeObject(new { servers = s.regions.Select(r => Region(r)).ToList() });
		if (path.StartsWith("auth/st/"))
		{
			Account account = StandInServers.SignIn(path.Substring("auth/st/".Length), out token);
			if (account == null) return Error(403, out status);
			return SignedIn(account, token, 1);
		}
		if (path.StartsWith("Account.svc/"))
		{
			token = path.Substring("Account.svc/".Length);
			Account account = StandInServers.FindByToken(token);
			return account == null ? Error(403, out status) : SignedIn(account, token, 0);
		}
		if (path.StartsWith("system/"))
		{
			string rest = path.Substring("system/".Length);
			int cut = rest.IndexOfAny(new[] { '?', '&' });
			token = cut < 0 ? rest : rest.Substring(0, cut);
			if (StandInServers.FindByToken(token) == null) return Error(403, out status);
			int region = 0;
			foreach (string pair in (cut < 0 ? "" : rest.Substring(cut + 1)).Split('&', '?'))
				if (pair.StartsWith("region=")) int.TryParse(pair.Substring(7), out region);
			if (s.regions.Count == 0) return Error(503, out status);
			ServerSettings.RegionEntry chosen = s.regions.FirstOrDefault(r => r.ServerRegion == region) ?? s.regions[0];
			return JsonConvert.SerializeObject(Region(chosen));
		}
		return Error(404, out status);
	}

	// The signed-in account (TwitchAccount) with its session token; LoginMethod 0 = Twitch, 1 = Steam.
	static string SignedIn(Account account, string token, int loginMethod)
	{
		return JsonConvert.SerializeObject(new { Id = account.Profile.AccountId, AccountName = account.Profile.AccountName, Token = token, IsAdmin = account.IsAdmin, LoginMethod = loginMethod });
	}

	static object Region(ServerSettings.RegionEntry r)
	{
		return new { HostName = r.HostName, PublicIP = StandInServers.Settings.publicAddress, ServerRegion = r.ServerRegion };
	}

	static string Error(int code, out int status)
	{
		status = code;
		return Reason(code);
	}

	static string Reason(int code)
	{
		switch (code)
		{
			case 200: return "OK";
			case 400: return "Bad Request";
			case 403: return "Forbidden";
			case 404: return "Not Found";
			case 405: return "Method Not Allowed";
			default: return "Service Unavailable";
		}
	}
}
