/*
 * Gives each test a clean start. A new temporary folder becomes the persistent data path, the
 * screen is fixed at 1280 by 720, and the engine and sign-in plugin are reset. Random draws are
 * seeded with 1. Dispose deletes the folder and everything in it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, fresh preferences in a folder of its own, signed out.</summary>
public abstract class Host : IDisposable
{
	protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected Host()
	{
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
		Screen.width = 1280; Screen.height = 720;
		Engine.quiet = true;
		Engine.Reset();
		GPGSUnityPlugin.Reset();
		UnityEngine.Random.InitState(1);
	}

	public void Dispose() => Directory.Delete(dataDir, true);

	protected static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	protected static T With<T>(GameObject go) where T : Component => go.AddComponent<T>();
}
