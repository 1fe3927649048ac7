/*
 * Tests of PuzzleBase through an empty subclass: which puzzle becomes active, how hint time builds
 * up, and how a skip completes the puzzle through CompletionFanfare, SkippableLockout, ActionQueue
 * and SceneLoader.
 */
using UnityEngine;
using Xunit;

public class PuzzleTests : EngineTest
{
	class Puzzle : PuzzleBase
	{
	}

	class LockoutListener : OptionManager.IOptionListener
	{
		public bool LockedOnChange;

		public void OnOptionChange()
		{
			LockedOnChange = SkippableLockout.Active;
		}
	}

	[Fact]
	public void PuzzleOnTheInputLayer_BecomesActive_AndCountsTimeOnlyWhileActive()
	{
		// Only a puzzle on the current input layer, 2 here, can become active.
		Layer.CurrentInputLayer = 2;
		Puzzle other = Host.Spawn<Puzzle>("Other");
		GameObject onInput = new GameObject("Puzzle") { layer = 2 };
		Puzzle puzzle = Host.Add<Puzzle>(onInput, "m_skipTime", 1f);

		Host.RunFrame(0.25f);
		Assert.Same(puzzle, PuzzleBase.ActivePuzzle);
		// 0.25 seconds against a skip time of 1 gives a fill of 0.25; "Other" is on layer 0, so
		// its fill stays at 0.
		Assert.Equal(0.25f, puzzle.HintFillFactor);
		Assert.Equal(0f, other.HintFillFactor);

		onInput.SetActiveRecursively(false);
		// After the object is turned off and on again the puzzle is no longer active, and the next
		// 0.25 seconds add no fill.
		onInput.SetActiveRecursively(true);
		Host.RunFrame(0.25f);
		Assert.Null(PuzzleBase.ActivePuzzle);
		Assert.Equal(0.25f, puzzle.HintFillFactor);
	}

	[Fact]
	public void HintRequest_IsFreeBeforeTheSkipTime_ThenCompletesThePuzzle_ThroughFanfareAndActionQueue()
	{
		OptionBool solved = NewOption("Solved");
		OptionSet solvedOn = NewSet("SolvedOn", 1f, solved, true);
		SpawnOptionManager(solvedOn);
		ProfileManager.CurrentProfile = new UserProfile("Player");
		var listener = new LockoutListener();
		OptionManager.Subscribe(solved, listener);
		Host.Spawn<SceneLoader>("Scene Loader");
		GameObject effect = new GameObject("Effect");
		effect.SetActiveRecursively(false);
		Host.Spawn<CompletionFanfare>("Completion Fanfare", "m_effect", effect, "m_duration", 1f);
		ActionQueue queue = Host.Spawn<ActionQueue>("Action Queue", "m_optionSets", new[] { solvedOn }, "m_nodeName", "Next", "m_requiresCritical", true);
		Puzzle puzzle = Host.Spawn<Puzzle>("Puzzle", "m_skipTime", 1f, "m_actionQueueOnCompleted", queue);

		Host.RunFrame(0.5f);
		Assert.Equal(0.5f, puzzle.HintFillFactor);
		// At 0.5 of 1 second the puzzle cannot skip yet, so the hint is free.
		Assert.Equal(HintMode.CANTSKIP, puzzle.GetHintMode());
		Assert.Equal(HintUsageMode.FREE, puzzle.OnHintRequest());
		Host.RunFrame(0.5f);
		Assert.Equal(HintMode.SKIP, puzzle.GetHintMode());
		// At the full skip time the hint is used up and completes the puzzle: it stops being
		// active, the effect turns on, and the lockout holds.
		Assert.Equal(HintUsageMode.CONSUME, puzzle.OnHintRequest());
		Assert.Null(PuzzleBase.ActivePuzzle);
		Assert.True(effect.activeSelf);
		Assert.True(SkippableLockout.Active);

		Host.RunFrames(40);
		Assert.False(effect.activeSelf);
		Assert.True(solved.Value);
		// The queue sets Solved while the lockout is still held; afterwards it loads "Next", and
		// the lockout is released.
		Assert.True(listener.LockedOnChange);
		Assert.Equal("Next", Application.loadedLevelName);
		Assert.False(SkippableLockout.Active);
	}
}
