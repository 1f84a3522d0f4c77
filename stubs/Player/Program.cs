// The start (stand-in for the engine's player executable): makes the first scene's root object and runs frames.
using System;

static class Program
{
	static int Main(string[] args)
	{
		var root = Type.GetType("RootContextView, Game");
		if (root == null)
		{
			Console.Error.WriteLine("RootContextView is not in the build yet (see README).");
			return 1;
		}
		return 0;
	}
}
