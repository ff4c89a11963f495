using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does: the content server stand-in, the scene, the frames.
/// </summary>
public static class TestGame
{
	public static readonly ContentServer Server = StartServer(Path.Combine(GameScene.DataPath, "Server"));
	public static readonly List<string> Logs = new List<string>();

	public static ContentServer StartServer(string folder)
	{
		ContentServer server = new ContentServer(folder, FreePort());
		server.Start();
		return server;
	}

	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint) probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	}

	// Builds the scene on a fresh (or the given) persistent folder; nothing runs yet.
	public static GameStarter Build(string persistent = null, string server = null, bool testMode = false, bool usePlayFab = false)
	{
		GameStarter starter = GameScene.Build(persistent ?? NewFolder(), (server ?? Server.Address) + "/", testMode, usePlayFab);
		Logs.Clear();
		Application.logMessageReceived += (condition, stack, type) => Logs.Add(condition);
		return starter;
	}

	public static void Run()
	{
		Host.RunUntilIdle();
	}

	public static void Tap(string line)
	{
		Program.Tap(line);
		Run();
	}

	// From a fresh folder through the online update to the title.
	public static void Title(string persistent = null)
	{
		Build(persistent);
		Run();
		Tap("UI_HotUpdate.OnBTNCallback_NewUpdate");
	}

	public static T Find<T>(string nameOrType) where T : class
	{
		foreach (Component c in Host.FindComponents(nameOrType))
			if (c is T)
				return c as T;
		return null;
	}

	public static bool Active(string name)
	{
		return Find<Transform>(name).gameObject.activeInHierarchy;
	}
}
