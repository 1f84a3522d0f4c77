// Stand-in servers: the program that starts them (web service and home server on 127.0.0.1) until Ctrl+C or SIGTERM.
using System;
using System.Threading;

static class Program
{
	static int Main(string[] args)
	{
		try
		{
			StandInServers.Start(args);
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("stand-in servers: " + e.Message);
			return 1;
		}
		Console.WriteLine("web " + StandInServers.WebUrl);
		Console.WriteLine("home " + StandInServers.HomeEndPoint);
		Console.Out.Flush();
		ManualResetEventSlim stop = new ManualResetEventSlim();
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
		AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
		stop.Wait();
		StandInServers.Stop();
		return 0;
	}
}
