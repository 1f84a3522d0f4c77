// The stand-in servers (web service, home, lobby and game servers) the game talks to, on 127.0.0.1 only.
using System;

static class Program
{
	static int Main(string[] args)
	{
		Console.Error.WriteLine("The stand-in servers are not written yet (see README).");
		return 1;
	}
}
