using System;
using System.IO;
using Sfs2X;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: every test starts on an empty engine (no objects, PlayerPrefs, time 0), with the
/// shipped data folder and a stand-in server holding no records.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		EngineLoop.Reset();
		EngineLoop.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
		StandInServer.Reset();
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
	}

	/// <summary>Runs frames until the condition holds or the frames run out.</summary>
	protected static bool RunUntil(Func<bool> condition, int frames = 120)
	{
		for (int i = 0; i < frames && !condition(); i++)
		{
			EngineLoop.Tick();
		}
		return condition();
	}
}
