using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

/// <summary>
/// The program as a user starts it: the Player in its own process, with its own preferences folder, commands on its
/// standard input and what it prints collected.
/// </summary>
sealed class GameProcess : IDisposable
{
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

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
