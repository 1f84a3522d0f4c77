// Stand-in servers: settings, the accounts and their session tokens, and the start and stop of the web service and the home server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ServerSettings
{
	public string listenAddress;   // where the servers listen: a loopback address only
	public string publicAddress;   // the address handed out to the game (main REST URI, region and home server addresses)
	public int webPort;            // 0 = a free port
	public int homePort;           // the game's HomeServerClient connects to <PublicIP>:5056
	public int lobbyPort;          // the game's LobbyClient connects to <lobby address>:5054
	public int gamePort;           // and its game client to <game address>:5055
	public int lobbyFillers;       // stand-in filler players in each new lobby
	public float lobbyCountdown;   // seconds from the lobby's start to the hand-over to the game server
	public float mapVoteSeconds;   // seconds the lobby's map vote stays open before the countdown; 0 = no vote
	public float roundSeconds;     // length of a round on the game server
	public float killSeconds;      // seconds from a player's creation on the game server to a filler's kill of it; 0 = none
	public bool dailyReward;       // the home server grants the game data's daily reward (once an account a day)
	public int spectators;         // spectator seats in each game session
	public string version;         // answer of version/, compared by the game with Resources/ChangesetVersion
	public string profiles;        // the seed profiles file (relative to the settings file)
	public string gameData;        // the game's data file (prices, items), relative to the settings file
	public List<RegionEntry> regions = new List<RegionEntry>();

	public class RegionEntry
	{
		public string HostName;
		public int ServerRegion;
	}
}

public class Account
{
	public bool IsAdmin;
	public string Email;          // the e-mail login's address, and the hash the game sends for its password
	public string PasswordHash;
	public ProfileData Profile;
	public List<Guid> Friends = new List<Guid>();   // the home server's friends list: the friends' AccountIds
	public List<string> RedeemedCodes = new List<string>();
	public DateTime LastDailyReward;  // the day (UTC) of the account's last daily reward
}

public static class StandInServers
{
	static readonly object sync = new object();
	static readonly Dictionary<ulong, Account> accountsBySteamId = new Dictionary<ulong, Account>();
	static readonly Dictionary<string, Account> accountsByToken = new Dictionary<string, Account>();
	static ProfileData starting;
	static Dictionary<string, ProfileData.CurrencyData> redeemCodes;
	static WebService web;
	static HomeServer home;
	static LobbyServer lobby;
	static GameServer game;

	public static ServerSettings Settings { get; private set; }
	public static string WebUrl { get; private set; }
	public static string HomeEndPoint { get; private set; }
	public static int WebPort { get; private set; }
	public static int HomePort { get; private set; }
	// The game's data (src/Resources/ManifestFiles/gameData.json): what the answers take prices and items from.
	public static JObject GameData { get; private set; }

	// Arguments: --settings <file>, then --<setting name> <value> for any setting of settings.json (regions as JSON).
	public static void Start(string[] args)
	{
		Stop();
		if (args.Length % 2 != 0) throw new ArgumentException("expected --<name> <value> pairs");
		string settingsPath = Path.Combine(AppContext.BaseDirectory, "settings.json");
		for (int i = 0; i + 1 < args.Length; i += 2)
			if (args[i] == "--settings") settingsPath = args[i + 1];
		JObject json = JObject.Parse(File.ReadAllText(settingsPath));
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (!args[i].StartsWith("--")) throw new ArgumentException("expected --<name> <value>, got '" + args[i] + "'");
			string name = args[i].Substring(2);
			if (name == "settings") continue;
			JToken old = json[name];
			if (old == null) throw new ArgumentException("unknown setting '" + name + "'");
			json[name] = old.Type == JTokenType.Integer ? new JValue(int.Parse(args[i + 1])) : old.Type == JTokenType.Array ? JToken.Parse(args[i + 1]) : new JValue(args[i + 1]);
		}
		ServerSettings s = json.ToObject<ServerSettings>();
		IPAddress listen = IPAddress.Parse(s.listenAddress);
		if (!IPAddress.IsLoopback(listen)) throw new ArgumentException("listenAddress must be a loopback address");
		string folder = Path.GetDirectoryName(Path.GetFullPath(settingsPath));
		LoadProfiles(Path.Combine(folder, s.profiles));
		GameData = JObject.Parse(File.ReadAllText(Path.Combine(folder, s.gameData)));
		Settings = s;
		home = new HomeServer(listen, s.homePort);
		Sessions.Clear();
		lobby = new LobbyServer(listen, s.lobbyPort);
		game = new GameServer(listen, s.gamePort);
		web = new WebService(listen, s.webPort);
		HomePort = home.Port;
		WebPort = web.Port;
		WebUrl = "http://" + s.publicAddress + ":" + WebPort + "/";
		HomeEndPoint = s.publicAddress + ":" + HomePort;
	}

	public static void Stop()
	{
		if (web != null) web.Stop();
		if (home != null) home.Stop();
		if (lobby != null) lobby.Stop();
		if (game != null) game.Stop();
		web = null;
		home = null;
		lobby = null;
		game = null;
	}

	static void LoadProfiles(string path)
	{
		JObject data = JObject.Parse(File.ReadAllText(path));
		lock (sync)
		{
			accountsBySteamId.Clear();
			accountsByToken.Clear();
			starting = data["starting"].ToObject<ProfileData>();
			redeemCodes = new Dictionary<string, ProfileData.CurrencyData>(data["redeemCodes"].ToObject<Dictionary<string, ProfileData.CurrencyData>>(), StringComparer.OrdinalIgnoreCase);
			foreach (Account a in data["accounts"].ToObject<List<Account>>())
			{
				if (a.Profile.AccountId == Guid.Empty) a.Profile.AccountId = Guid.NewGuid();
				accountsBySteamId[a.Profile.SteamId] = a;
			}
		}
	}

	// The Steam ticket (hex of the UTF-8 of "<steamid>:<user name>:<16 hex nonce>") signs in its Steam user; a new
	// user gets an account with the starting profile. Returns null for a ticket that is not one.
	public static Account SignIn(string ticketHex, out string token)
	{
		token = null;
		string ticket;
		try { ticket = System.Text.Encoding.UTF8.GetString(Convert.FromHexString(ticketHex)); }
		catch (FormatException) { return null; }
		int first = ticket.IndexOf(':'), last = ticket.LastIndexOf(':');
		ulong steamId;
		if (first <= 0 || last <= first + 1 || !ulong.TryParse(ticket.Substring(0, first), out steamId) || steamId == 0) return null;
		string nonce = ticket.Substring(last + 1);
		if (nonce.Length != 16 || !IsHex(nonce)) return null;
		string name = ticket.Substring(first + 1, last - first - 1);
		lock (sync)
		{
			Account account;
			if (!accountsBySteamId.TryGetValue(steamId, out account))
			{
				ProfileData p = JToken.FromObject(starting).ToObject<ProfileData>();
				p.AccountId = Guid.NewGuid();
				p.AccountName = name;
				p.SteamId = steamId;
				account = new Account { Profile = p };
				accountsBySteamId[steamId] = account;
			}
			token = NewToken(account);
			return account;
		}
	}

	// The e-mail login: the account with that address and password hash, with a new session token (null when none).
	public static Account SignIn(string email, string passwordHash, out string token)
	{
		token = null;
		lock (sync)
		{
			foreach (Account a in accountsBySteamId.Values)
				if (a.Email != null && string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase) && a.PasswordHash == passwordHash)
				{
					token = NewToken(a);
					return a;
				}
			return null;
		}
	}

	static string NewToken(Account account)
	{
		string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
		accountsByToken[token] = account;
		return token;
	}

	// The account whose profile matches, under the lock (null when none does).
	public static Account FindAccount(Func<ProfileData, bool> match)
	{
		lock (sync)
		{
			foreach (Account a in accountsBySteamId.Values) if (match(a.Profile)) return a;
			return null;
		}
	}

	// The reward of a code listed in the data (null for any other).
	public static ProfileData.CurrencyData RedeemCode(string code)
	{
		ProfileData.CurrencyData reward;
		return code != null && redeemCodes.TryGetValue(code, out reward) ? reward : null;
	}

	public static Account FindByToken(string token)
	{
		lock (sync)
		{
			Account a;
			return token != null && accountsByToken.TryGetValue(token, out a) ? a : null;
		}
	}

	// The wire form of an account's profile after an optional change, under the lock so that it is one consistent state.
	public static object[] ProfileWire(Account account, Action<ProfileData> change = null)
	{
		lock (sync)
		{
			if (change != null) change(account.Profile);
			return (object[])Wire.Encode(account.Profile);
		}
	}

	static bool IsHex(string s)
	{
		foreach (char c in s) if (!Uri.IsHexDigit(c)) return false;
		return true;
	}
}
