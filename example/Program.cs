using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the host: starts the content server stand-in, builds the scene, runs frames until the game
/// is idle and prints the screen. Each typed line "Object.Method [args]" is a tap on a button wired
/// to that public method; Object is a GameObject's name or a component's type.
/// Arguments: [--port N] [--persistent DIR] [--test] [--playfab]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int port = 8765;
		string persistent = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		bool testMode = args.Contains("--test");
		bool usePlayFab = args.Contains("--playfab");
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--port")
				port = int.Parse(args[i + 1]);
			else if (args[i] == "--persistent")
				persistent = args[i + 1];
		}

		ContentServer server = new ContentServer(Path.Combine(GameScene.DataPath, "Server"), port);
		server.Start();
		Console.WriteLine("Content server on " + server.Address + ", persistent folder " + persistent);
		GameScene.Build(persistent, server.Address + "/", testMode, usePlayFab);
		RunAndShow();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Tap(line.Trim());
			}
			catch (Exception ex)
			{
				Debug.LogException(ex is TargetInvocationException ? ex.InnerException : ex);
			}
			RunAndShow();
		}
		server.Stop();
		return 0;
	}

	static void RunAndShow()
	{
		Host.RunUntilIdle();
		Console.WriteLine("---- screen ----");
		Console.Write(Host.Describe());
		Console.WriteLine("----------------");
	}

	// "Object.Method [args]": the method is found on the named object's components, or on the
	// first component of that type; the arguments are converted to its parameter types.
	public static void Tap(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int dot = words[0].LastIndexOf('.');
		string target = words[0].Substring(0, dot);
		string methodName = words[0].Substring(dot + 1);
		foreach (Component component in Host.FindComponents(target))
		{
			MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == words.Length - 1);
			if (method == null)
				continue;
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				values[i] = type.IsEnum ? Enum.Parse(type, words[i + 1]) : Convert.ChangeType(words[i + 1], type);
			}
			method.Invoke(component, values);
			return;
		}
		Console.WriteLine("No button " + words[0]);
	}
}
