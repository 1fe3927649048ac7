/*
 * Drives the static SceneLoader entry points through the engine host. A black or white transition
 * must hold the lockout while the named level loads and release it once loaded. With no loader
 * spawned, both entry points must return zero and log an error.
 */
using UnityEngine;
using Xunit;

public class SceneLoaderTests : EngineTest
{
	[Fact]
	public void LoadThroughBlackOrWhite_FadesOut_LoadsTheNode_AndFadesIn_HoldingALockoutUntilLoaded()
	{
		Host.Spawn<SceneLoader>("Scene Loader");
		Host.Spawn<FullscreenFader>("Fullscreen Fader");

		SceneLoader.LoadSceneThroughBlack("Map");
		Host.RunFrame();
		Assert.True(Shown("white"));
		// Capped at 100 frames, so a load that never finishes fails the assertion below instead of
		// hanging the test run.
		for (int i = 0; i < 100 && Application.loadedLevelName != "Map"; i++)
		{
			Assert.True(SkippableLockout.Active);
			Host.RunFrame();
		}
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.False(SkippableLockout.Active);
		Host.RunFrames(20);
		Assert.False(Shown("white"));

		SceneLoader.LoadSceneThroughWhite("Title");
		Assert.True(SkippableLockout.Active);
		Host.RunFrames(20);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.False(SkippableLockout.Active);
	}

	[Fact]
	public void WithoutASceneLoader_LogsAnError_AndReturnsZero()
	{
		Assert.Equal(0f, SceneLoader.LoadSceneThroughBlack("Map"));
		Assert.Equal(0f, SceneLoader.LoadSceneThroughWhite("Map"));
		Assert.True(Logged("Error: SceneLoader has no instance."));
	}
}
