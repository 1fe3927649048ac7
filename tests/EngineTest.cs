/*
 * Base for every test: its constructor calls Host.Reset, points Application.persistentDataPath at
 * a new temporary folder, sets the platform to iPhone with local-network reachability, and clears
 * the statics the scripts keep between runs (profile, system mode, input layer, upsell setup,
 * lockout count). Dispose deletes that folder. The helpers reach private statics by reflection,
 * fire plug-in events, look through the Host log and drawn controls, and build options, option
 * sets, managers and store settings through Host.Create, Host.Spawn and Host.AddResource.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state and the scripts' statics are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts in a fresh scene, with its own data folder.</summary>
public abstract class EngineTest : IDisposable
{
	/// <summary>
	/// NonPublic is included so that private statics, such as SkippableLockout.s_count, can be
	/// reset.
	/// </summary>
	const BindingFlags kStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	protected readonly string DataPath;

	protected EngineTest()
	{
		Host.Reset();
		DataPath = Directory.CreateTempSubdirectory("paywall-tests").FullName;
		Application.persistentDataPath = DataPath;
		Application.platform = RuntimePlatform.IPhonePlayer;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.loadedLevelName = "";
		ProfileManager.CurrentProfile = null;
		SystemGUI.OnExitToTitle();
		Layer.CurrentInputLayer = 0;
		UpsellScreen.Configure(null, null, null);
		SetStatic(typeof(SkippableLockout), "s_count", 0);
	}

	public void Dispose()
	{
		// The delete is recursive, so files the test wrote, such as an options file or profile
		// folders, go with the folder.
		Directory.Delete(DataPath, true);
	}

	protected static void SetStatic(Type type, string field, object value)
	{
		// GetField gives null for an unknown name, so a mistyped field name fails here with a
		// NullReferenceException.
		type.GetField(field, kStatic).SetValue(null, value);
	}

	/// <summary>Raises a plug-in event as the device would.</summary>
	protected static void Raise(Type manager, string evt, params object[] args)
	{
		// A field-like event keeps its handlers in a private field of the same name, which is read
		// here as a multicast delegate.
		Delegate handlers = (Delegate)manager.GetField(evt, kStatic).GetValue(null);
		// With no subscribers the field is null and the event is not raised.
		if (handlers != null)
			handlers.DynamicInvoke(args);
	}

	protected static bool Logged(string line)
	{
		return Host.Log.Contains(line);
	}

	protected static bool Shown(string text)
	{
		return Host.Controls.Exists(c => c.Text == text);
	}

	protected static OptionBool NewOption(string name, bool defaultValue = false)
	{
		return Host.Create<OptionBool>(name, "m_default", defaultValue);
	}

	protected static OptionSet NewSet(string name, float priority, OptionBool option, bool value)
	{
		OptionSet set = Host.Create<OptionSet>(name);
		set.m_priority = priority;
		// The set has exactly one setter, giving the option the bool passed in.
		set.m_setters = new[] { new OptionSetter(option) { m_boolValue = value } };
		return set;
	}

	protected static OptionManager SpawnOptionManager(params OptionSet[] masterSets)
	{
		return Host.Spawn<OptionManager>("_Option Manager", "m_masterSetList", masterSets);
	}

	protected static void UseStore(StoreSettings.StoreKind kind, StoreSettings.iOSStoreKind iOSStore = StoreSettings.iOSStoreKind.Universal)
	{
		Host.AddResource("Build Settings/StoreSettings", Host.Create<StoreSettings>("StoreSettings", "m_activeStore", kind, "m_iOSStore", iOSStore));
	}
}
