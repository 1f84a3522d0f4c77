using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Xunit;

/// <summary>
/// The program as a user starts it: the Player in its own process, with its own preferences folder, commands on its
/// standard input and what it prints collected.
/// </summary>
sealed class GameProcess : IDisposable
{
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	// The seeded account of stubs/Servers/profiles.json, whose tutorials are done.
	public static readonly Dictionary<string, string> Veteran = new Dictionary<string, string> { { "STEAM_USER_ID", "76561190000000002" }, { "STEAM_USER_NAME", "Veteran" } };
	// A second Steam account, a new one on the home server.
	public static readonly Dictionary<string, string> Rookie = new Dictionary<string, string> { { "STEAM_USER_ID", "76561190000000003" }, { "STEAM_USER_NAME", "Rookie" } };
	public static readonly Dictionary<string, object> TutorialDone = new Dictionary<string, object> { { "NeedsGameplayTutorial", 0 } };

	/// <summary>Starts the stand-in servers (any free web port, no daily reward, then the extra settings), runs the body and stops them after.</summary>
	public static void WithServers(Action body, params string[] serverArgs)
	{
		StandInServers.Start(new[] { "--webPort", "0", "--dailyReward", "false" }.Concat(serverArgs).ToArray());
		try { body(); }
		finally { StandInServers.Stop(); }
	}

	/// <summary>The Player against the running stand-in servers as the Steam account, its gameplay tutorial done.</summary>
	public static GameProcess Online(Dictionary<string, string> account)
	{
		return new GameProcess(TutorialDone, account, "-server", StandInServers.WebUrl);
	}

	/// <summary>Servers and Player as the account; once the nav bar shows the account's name and the loading overlay is gone, runs the body; stops all after.</summary>
	public static void OnTheMainMenu(Dictionary<string, string> account, Action<GameProcess> body, params string[] serverArgs)
	{
		WithServers(() =>
		{
			using var game = AtTheMainMenu(account);
			body(game);
		}, serverArgs);
	}

	/// <summary>The Player against the running servers as the account, once the nav bar shows the account's name and the loading overlay is gone.</summary>
	public static GameProcess AtTheMainMenu(Dictionary<string, string> account)
	{
		GameProcess game = Online(account);
		Assert.True(game.DumpUntil("Name [TextMesh \"" + account["STEAM_USER_NAME"] + "\"]"), game.Output);
		// The loading overlay (drawn with OnGUI) keeps the menu from taking clicks until it has faded out.
		game.Seen("dump", "\\A(?![\\s\\S]*^OnGUI$)[\\s\\S]*NavBar\\(Clone\\)");
		return game;
	}

	/// <summary>From the main menu: PLAY opens the mode selection.</summary>
	public void OpenModeSelection()
	{
		Send("click NavBar(Clone)/Buttons/Play");
		Assert.True(DumpUntil("GameModeSelection(Clone) [CustomGameDialog]"), Output);
	}

	/// <summary>PLAY, then any mode; the home server's matchmaking sends the player to a lobby.</summary>
	public void PlayOnline()
	{
		OpenModeSelection();
		Send("click GameModeSelection(Clone)/Panel/AnyMode");
	}

	public GameProcess(Dictionary<string, object> prefs = null, Dictionary<string, string> environment = null, params string[] args)
	{
		Directory.CreateDirectory(folder);
		if (prefs != null)
			File.WriteAllText(Path.Combine(folder, "playerprefs.json"), JsonConvert.SerializeObject(prefs));
		var start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		foreach (string arg in args) start.ArgumentList.Add(arg);
		start.Environment["UNITY_PERSISTENT_DATA_PATH"] = folder;
		if (environment != null) foreach (var pair in environment) start.Environment[pair.Key] = pair.Value;
		process = new Process { StartInfo = start };
		process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		process.Start();
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
	}

	public string Output { get { lock (output) return output.ToString(); } }

	public void Send(string command) { process.StandardInput.WriteLine(command); }

	/// <summary>Waits until the output holds the text; false after the time runs out.</summary>
	public bool WaitFor(string text, int seconds = 60)
	{
		var watch = Stopwatch.StartNew();
		while (watch.Elapsed.TotalSeconds < seconds)
		{
			if (Output.Contains(text)) return true;
			if (process.HasExited) { Thread.Sleep(200); return Output.Contains(text); }
			Thread.Sleep(50);
		}
		return false;
	}

	/// <summary>Looks at the screen (`dump`) once a second until it shows the text; false after the time runs out.</summary>
	public bool DumpUntil(string text, int seconds = 60)
	{
		var watch = Stopwatch.StartNew();
		while (watch.Elapsed.TotalSeconds < seconds && !process.HasExited)
		{
			Send("dump");
			if (WaitFor(text, 1)) return true;
		}
		return false;
	}

	/// <summary>Sends the command once a second until what it prints matches; fails after a minute.</summary>
	public Match Seen(string command, string pattern)
	{
		for (int i = 0; i < 60; i++)
		{
			int from = Output.Length;
			Send(command);
			Thread.Sleep(1000);
			Match m = Regex.Match(Output.Substring(from), pattern, RegexOptions.Multiline);
			if (m.Success) return m;
		}
		Assert.Fail("never saw /" + pattern + "/ after '" + command + "':\n" + Output);
		return null;
	}

	/// <summary>Quits the Player and returns the preferences it saved on the way out.</summary>
	public string QuitAndReadPrefs()
	{
		Send("quit");
		process.WaitForExit(10000);
		return File.ReadAllText(Path.Combine(folder, "playerprefs.json"));
	}

	public void Dispose()
	{
		try
		{
			if (!process.HasExited) Send("quit");
			if (!process.WaitForExit(10000)) process.Kill(true);
		}
		catch (Exception) { }
		try { Directory.Delete(folder, true); } catch (Exception) { }
	}
}
