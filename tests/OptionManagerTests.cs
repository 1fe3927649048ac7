/*
 * Tests of OptionManager. Each test starts with an option "Music" that defaults to true, and
 * builds sets with a priority and one setter. Between them the tests check what Awake loads, how
 * priority and layer choose the setter that wins, how subscribers are told of changes with and
 * without batching, where global and profile choices are written, how products apply sets, and
 * what the static calls do before any manager has woken.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class OptionManagerTests : EngineTest
{
	class Listener : OptionManager.IOptionListener
	{
		/// <summary>
		/// Counts every OnOptionChange call, so double notifications would show.
		/// </summary>
		public int Calls;

		public void OnOptionChange()
		{
			Calls++;
		}
	}

	readonly OptionBool m_option;

	public OptionManagerTests()
	{
		m_option = NewOption("Music", true);
	}

	static bool IsActive(OptionSet set, OptionLayer layer)
	{
		// Matches only when the set is active on that exact layer.
		return Array.Exists(OptionManager.GetActiveOptionSets(), a => a.Set == set && a.Layer == layer);
	}

	[Fact]
	public void Awake_AddsBuildLayers_ReadsOptionsIni_AndEvaluatesOnce()
	{
		OptionSet byDefault = NewSet("Default", 1f, m_option, false);
		OptionSet byBuild = NewSet("Build", 2f, NewOption("Ads"), true);
		OptionSet global = NewSet("Global", 3f, NewOption("Hints"), true);
		Host.AddResource("Build Settings/BuildLayerOptions", Host.Create<BuildLayerOptions>("BuildLayerOptions", "m_optionSets", new[] { byBuild }));
		File.WriteAllLines(OptionManager.GlobalFilePath, new[] { "Global", "Missing" });

		// The master list holds two sets named "Default" and one setter with no option. The file
		// names "Global", which is found, and "Missing", which is not. Only three sets end up
		// active: Default and Build on the Build layer and Global on the Global layer. Music reads
		// false from Default (priority 1, false); the duplicate Default (priority 4, true) never
		// becomes active.
		Host.Spawn<OptionManager>("_Option Manager", "m_defaultBuildLayer", new[] { byDefault }, "m_masterSetList", new[] { byDefault, byBuild, global, NewSet("Default", 4f, m_option, true), NewSet("Unassigned", 5f, null, true) });

		Assert.True(Logged("Error: Duplicate option set name: Default"));
		Assert.True(Logged("Error: No Option Set found with name Missing"));
		Assert.True(IsActive(byDefault, OptionLayer.Build) && IsActive(byBuild, OptionLayer.Build) && IsActive(global, OptionLayer.Global));
		Assert.Equal(3, OptionManager.GetActiveOptionSets().Length);
		Assert.False(m_option.Value);
		Assert.True(global.m_setters[0].m_bool.Value);
	}

	[Fact]
	public void Add_HighestVisiblePriorityDecides_HigherLayerHidesTies_UntouchedGoesToDefault()
	{
		OptionSet low = NewSet("Low", 1f, m_option, false);
		OptionSet high = NewSet("High", 2f, m_option, true);
		OptionSet other = NewSet("Other", 1f, NewOption("Other"), true);
		SpawnOptionManager(low, high, other);

		// With high (priority 2, true) on Build and low (priority 1, false) on Global, Music is
		// true; once high is removed, low decides and Music is false.
		OptionManager.Add(high, OptionLayer.Build);
		OptionManager.Add(low, OptionLayer.Global);
		Assert.True(m_option.Value);
		Assert.Same(high.m_setters[0], OptionManager.GetPrioritySetter(m_option));
		OptionManager.Remove(high, OptionLayer.Build);
		Assert.False(m_option.Value);

		// "Other" has the same priority as low, and on the higher Profile layer it hides low, so
		// Music falls back to its default of true.
		OptionManager.Add(other, OptionLayer.Profile);
		Assert.True(m_option.Value);
		// Adding low on Profile, at the same priority, pushes Other out of that layer, and Music
		// turns false.
		OptionManager.Add(low, OptionLayer.Profile);
		Assert.False(IsActive(other, OptionLayer.Profile));
		Assert.False(m_option.Value);

		OptionManager.Remove(low, OptionLayer.Profile);
		OptionManager.Remove(low, OptionLayer.Global);
		// With no active setter left for Music, GetPrioritySetter returns null and Music reads its
		// default of true.
		Assert.Null(OptionManager.GetPrioritySetter(m_option));
		Assert.True(m_option.Value);
	}

	[Fact]
	public void Subscribers_HearEachChangeOnce_UntilUnsubscribed()
	{
		OptionSet off = NewSet("Off", 1f, m_option, false);
		OptionSet alsoOff = NewSet("AlsoOff", 2f, m_option, false);
		SpawnOptionManager(off, alsoOff);
		var heard = new Listener();
		var gone = new Listener();
		OptionManager.Subscribe(m_option, heard);
		// Subscribing the same listener twice still gives it one call per change.
		OptionManager.Subscribe(m_option, heard);
		OptionManager.Subscribe(m_option, gone);
		OptionManager.Unsubscribe(m_option, gone);

		OptionManager.StartBatching();
		OptionManager.Add(off, OptionLayer.Build);
		OptionManager.Add(alsoOff, OptionLayer.Build);
		// While batching, Music keeps its old value of true.
		Assert.True(m_option.Value);
		OptionManager.EndBatching();

		Assert.False(m_option.Value);
		// Removing alsoOff leaves off, which is also false, so the value does not change and no
		// second call is made.
		OptionManager.Remove(alsoOff, OptionLayer.Build);
		Assert.Equal(1, heard.Calls);
		Assert.Equal(0, gone.Calls);
	}

	[Fact]
	public void GlobalChange_RewritesOptionsIni_ProfileChange_SavesProfile_DontSerialize_SavesNothing()
	{
		OptionSet global = NewSet("GlobalSet", 1f, m_option, false);
		OptionSet profile = NewSet("ProfileSet", 2f, NewOption("Hints"), true);
		SpawnOptionManager(global, profile);
		var player = new UserProfile("Player");
		string profileFile = Path.Combine(player.FolderPath, "profileOptions");

		// Passing true as the third argument writes no options file. A Profile-layer add with no
		// current profile logs an error and saves nothing.
		OptionManager.Add(global, OptionLayer.Global, true);
		OptionManager.Add(profile, OptionLayer.Profile);
		Assert.False(File.Exists(OptionManager.GlobalFilePath));
		Assert.True(Logged("Error: Can't save Profile-layer options, no profile"));

		ProfileManager.CurrentProfile = player;
		OptionManager.Add(global, OptionLayer.Global);
		OptionManager.Add(profile, OptionLayer.Profile);
		// Each file holds the names of the active sets of its layer, one per line.
		Assert.Equal(new[] { "GlobalSet" }, File.ReadAllLines(OptionManager.GlobalFilePath));
		Assert.Equal(new[] { "ProfileSet" }, File.ReadAllLines(profileFile));
	}

	[Fact]
	public void MakingProfileCurrent_LoadsItsSetsIntoProfileLayer()
	{
		OptionSet profile = NewSet("ProfileSet", 1f, m_option, false);
		SpawnOptionManager(profile);
		var saved = new UserProfile("Saved");
		Directory.CreateDirectory(saved.FolderPath);
		File.WriteAllLines(Path.Combine(saved.FolderPath, "profileOptions"), new[] { "ProfileSet" });

		ProfileManager.CurrentProfile = saved;
		Assert.True(IsActive(profile, OptionLayer.Profile));
		Assert.False(m_option.Value);

		// A profile with no saved options file empties the Profile layer, and Music goes back to
		// true.
		ProfileManager.CurrentProfile = new UserProfile("Fresh");
		Assert.Empty(OptionManager.GetActiveOptionSets());
		Assert.True(m_option.Value);
	}

	[Fact]
	public void Products_ApplyAndRemoveOnGlobalLayer_SurvivingARestart()
	{
		OptionBool fullGame = NewOption("FullGame");
		OptionSet fullGameOn = NewSet("FullGameOn", 10f, fullGame, true);
		Product product = Host.Create<Product>("Full Game", "m_appliedOptionSets", new[] { fullGameOn });
		SpawnOptionManager(fullGameOn);

		product.ApplyProduct();
		Assert.True(IsActive(fullGameOn, OptionLayer.Global));
		// Clearing the cached value and spawning a new manager stands in for a restart, which must
		// read the Global set back from disk.
		Host.SetField(fullGame, "m_value", null);
		SpawnOptionManager(fullGameOn);
		Assert.True(fullGame.Value);

		product.RemoveProduct();
		Assert.False(fullGame.Value);
		SpawnOptionManager(fullGameOn);
		Assert.Empty(OptionManager.GetActiveOptionSets());
	}

	[Fact]
	public void StaticCalls_BeforeAnyManagerWoke_LogAndReturn()
	{
		// Initialized is forced to false by reflection, as if no manager had woken yet.
		typeof(OptionManager).GetProperty("Initialized").SetValue(null, false);

		OptionManager.Add(NewSet("Set", 1f, m_option, false), OptionLayer.Global);

		Assert.True(Logged("Error: Option Manager still uninitialized!"));
		Assert.Null(OptionManager.GetPrioritySetter(m_option));
		Assert.True(m_option.Value);
	}
}
