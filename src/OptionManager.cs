/*
 * Keeps a prioritized list of OptionSets, each tagged with a layer, and re-evaluates every known
 * Option after each change. Awake must run first: it resets all static state, indexes the master
 * sets by name, collects the Options they touch, marks the manager initialized, then loads the
 * build defaults and the global file. Until then every static entry point logs an error and
 * returns. Add and Remove close only a batch they opened themselves, so changes inside an outer
 * batch are sorted, re-evaluated and saved once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// System to manage collections of options (which are bool's that automatically do stuff), allowing groups of them to be toggled (turned on or off, or back to defaults) at once
/// Modular collections of options are OptionSets - multiple OptionSets take priority based on their priority float.
/// Any set of objects that can be toggled together (like GUI screen states) should be represented by a OptionSet.
/// </summary>
[AddComponentMenu("")]
public class OptionManager : MonoBehaviour, IProfileData
{
	public const string kPath = "Assets/Resources/TitleInitPrefabs/_Option Manager.prefab";

	/// <summary>
	/// Path to global file, regardless of namespace (so it can be accessed by other profile managers).
	/// </summary>
	public static string GlobalFilePath
	{
		get
		{
			return Path.Combine(Paths.GameAppDataPath, "options.ini");
		}	
	}

	
	/// <summary>
	/// This is set only in Awake, after the lookup tables are built.
	/// </summary>
	public static bool Initialized { get; protected set; }
	

    #region STATIC STUFF
    protected static Dictionary<Option, List<IOptionListener>> m_listeners;
	protected static List<ActiveOptionSet> m_activeOptionSets;

	/// <summary>
	/// The sorted active sets, keeping one entry per priority. It is rebuilt by
	/// SortActiveOptionSets and stays null until the first EndBatching.
	/// </summary>
	protected static ActiveOptionSet[] m_visibleOptionSets;

    /// <summary>
    /// If batch notifications are turned on, options will not be re-evaluated with each change
    /// </summary>
    protected static bool m_batchNotifications;

    //this must be updated whenever the overall option set is updated.
    protected static HashSet<Option> m_allOptions;

    /// <summary>
    /// Maps an asset name to its set; LoadToLayer uses it to turn saved names back into sets.
    /// </summary>
    protected static Dictionary<string, OptionSet> m_allOptionSetsByName;

    public static void Subscribe(Option option, IOptionListener subscriber)
    {
        if(!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        if (option == null)
        {
            Debug.LogError("Cannot subscribe to null option, " + subscriber.ToString());
            return;
        }
        if (!m_listeners.ContainsKey(option))
        {
            m_listeners[option] = new List<IOptionListener>();
        }

        // Duplicates are ignored, so a listener subscribed twice is notified once.
        if (!m_listeners[option].Contains(subscriber))
        {
            m_listeners[option].Add(subscriber);
        }
    }

    public static void Unsubscribe(Option option, IOptionListener unsubscriber)
    {
        if(!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        if (option == null)
        {
            Debug.LogError("Cannot unsubscribe from null option, " + unsubscriber.ToString());
            return;
        }
        // Unsubscribing from an option that has no listener list does nothing.
        if (m_listeners.ContainsKey(option))
        {
            m_listeners[option].Remove(unsubscriber);
        }
    }

    public static void NotifySubscribers(Option option)
    {
        if(!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        if (m_listeners.ContainsKey(option))
        {
            //copy, so listeners may unsubscribe while being notified
            List<IOptionListener> listeners = new List<IOptionListener>(m_listeners[option]);
            foreach (IOptionListener listener in listeners)
            {
                listener.OnOptionChange();
            }
        }
    }


    /// <summary>
    /// Makes an 'Add' call, with all the other fancy bits
    /// </summary>
    public static void Add(OptionSet optionSet, OptionLayer layer, bool dontSerialize = false)
    {
        if(!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
		// single records whether this call opened the batch, so that only the call which opened it
		// closes it.
		bool single = !m_batchNotifications;
		if (!m_batchNotifications)
        {
            StartBatching();
        }

        // Each layer holds at most one set per priority. Adding B at priority 5 on Profile, where
        // A already sits at priority 5, removes A first, and re-adding the same set replaces it
        // rather than duplicating it. Remove runs inside the open batch, so it does not end that
        // batch.
        ActiveOptionSet setWithSameLayer = m_activeOptionSets.Find((x) => x.Priority == optionSet.m_priority && x.Layer == layer);
        if (setWithSameLayer != null)
        {
            Remove(setWithSameLayer.Set, layer, dontSerialize);
        }

        m_activeOptionSets.Add(new ActiveOptionSet(optionSet, layer));
        // Loading passes dontSerialize so it does not schedule a save of what was just read.
        // Build-layer changes never mark a save.
        if (!dontSerialize)
        {
            if (layer == OptionLayer.Global)
            {
                saveGlobal = true;
            }
            else if (layer == OptionLayer.Profile)
            {
                saveProfile = true;
            }
        }
		
		if (single) { EndBatching(); }
	}
    /// <summary>
    /// Pending-save flags; they are consumed and cleared in EndBatching.
    /// </summary>
    static bool saveGlobal;
    static bool saveProfile;

    /// <summary>
    /// Makes a 'Remove' call, with all the other fancy bits
    /// </summary>
    public static void Remove(OptionSet optionSet, OptionLayer layer, bool dontSerialize = false)
    {
        if(!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        bool single = !m_batchNotifications;
        // Every entry matching both this set and this layer is removed.
        if (m_activeOptionSets.RemoveAll(
             (x) => x.Set == optionSet && x.Layer == layer) > 0)
        {
            if (!m_batchNotifications)
            {
                StartBatching();
            }

            if (!dontSerialize)
            {
                if (layer == OptionLayer.Global)
                {
                    saveGlobal = true;
                }
                else if (layer == OptionLayer.Profile)
                {
                    saveProfile = true;
                }
            }


        }

		// This runs whenever the call was not inside a batch, even if nothing matched, so options
		// are re-evaluated either way.
		if (single) { EndBatching(); }
    }

    public static void StartBatching()
    {
        if(!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        // This is a plain flag, not a counter, so any EndBatching closes the whole batch,
        // including one called inside an outer batch.
        m_batchNotifications = true;
    }
    public static void EndBatching()
    {
        if(!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }

        SortActiveOptionSets();
        // The flag is cleared before re-evaluation, so any Add or Remove triggered during it runs
        // as its own batch.
        m_batchNotifications = false;
        ReevaluateOptions();

        if (saveGlobal)
        {
            Debug.Log("Global-layer options changed, saving options file");
            // The file is overwritten with the names of the Global-layer sets, in their current
            // sorted order.
            File.WriteAllLines(GlobalFilePath, GetLayerContents(OptionLayer.Global));
            saveGlobal = false;
        }
        if (saveProfile)
        {
            if (ProfileManager.CurrentProfile != null)
            {
                Debug.Log("Profile-layer options changed, saving profile");
                ProfileManager.CurrentProfile.Save();
            }
            else
            {
                Debug.LogError("Can't save Profile-layer options, no profile");
            }
            // The flag is cleared even when there is no profile, so the change is not saved later
            // on.
            saveProfile = false;
        }
    }

    public static ActiveOptionSet[] GetActiveOptionSets()
    {
        if (m_activeOptionSets != null)
        {
            // A copy is returned, so callers cannot change the internal list.
            return m_activeOptionSets.ToArray();
        }
        return new ActiveOptionSet[0];
    }

    protected static string[] GetLayerContents(OptionLayer layer)
    {
        // Names come out in list order as of the last sort; LoadToLayer reads them back by name.
        return
        m_activeOptionSets.FindAll((x) => x.Layer == layer)
        .ConvertAll((x) => x.Set)
        .ConvertAll((x) => x.name).ToArray();
    }

    protected static void ClearLayer(OptionLayer layer)
    {
        // This sets no save flag and re-evaluates nothing; that waits for EndBatching.
        m_activeOptionSets.RemoveAll((x) => x.Layer == layer);
    }

    protected void LoadToLayer(string[] optionNames, OptionLayer layer)
    {
        for (int i = 0; i < optionNames.Length; ++i)
        {
            if (m_allOptionSetsByName.ContainsKey(optionNames[i]))
            {
                // Unknown names are logged and skipped, so one bad line does not stop the rest
                // from loading.
                Add(m_allOptionSetsByName[optionNames[i]], layer, true);
            }
            else
            {
                Debug.LogError("No Option Set found with name " + optionNames[i]);
            }
        }
    }

    /// <summary>
    /// If this gets a surprise value, you lock yourself out of any stateful branching on Option values, in this or any component created after
    /// </summary>
    public static OptionSetter GetPrioritySetter(Option o)
    {
		if(!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return null;
        }
		// The visible sets are sorted by ascending priority, so scanning from the end finds the
		// highest priority first. If sets at priorities 1 and 10 both set X, the priority-10
		// setter is returned. The result is null when no visible set touches o.
		for (int i = m_visibleOptionSets.Length - 1; i >= 0; --i)
		{
			OptionSet set = m_visibleOptionSets[i].Set;
			for (int j = 0; j < set.m_setters.Length; ++j)
			{
				if (set.m_setters[j].Relevant() == o)
				{
					return set.m_setters[j];
				}
			}
		}
        return null;
    }

	protected static void SortActiveOptionSets()
    {
		if(!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
		// Sorts by ascending priority, with ties ordered by layer.
		m_activeOptionSets.Sort(ActiveOptionSet.Compare);

		//remove duplicates
		List<ActiveOptionSet> updated = new List<ActiveOptionSet>(m_activeOptionSets.Count);
		// Only the last entry of each run of equal priority is kept. For sorted priorities 1, 1,
		// 3, index 0 is skipped because it equals the next one, index 1 is kept, and the last
		// entry is appended, giving two entries. The full active list still keeps every entry;
		// only the visible array is deduplicated. Priorities are compared by exact float equality.
		for (int i = 0; i < m_activeOptionSets.Count - 1; ++i)
		{
			if (m_activeOptionSets[i].Priority != m_activeOptionSets[i + 1].Priority)
			{
				updated.Add(m_activeOptionSets[i]);
			}
		}
		if (m_activeOptionSets.Count > 0)
		{
			updated.Add(m_activeOptionSets[m_activeOptionSets.Count - 1]);
		}
		
		
		m_visibleOptionSets = updated.ToArray();
    }

    protected static void ReevaluateOptions()
    {
        // Only options that the master list's setters referenced at Awake are in this set; options
        // touched only by other sets are not re-evaluated here.
        foreach (Option o in m_allOptions)
        {
            o.ReEvaluate();
        }
    }

    #endregion STATIC STUFF

	/// <summary>
	/// Build-layer defaults, added at startup before BuildLayerOptions.
	/// </summary>
	public OptionSet[] m_defaultBuildLayer;
	public OptionSet[] m_masterSetList;
	#region GENERAL USE MANAGER STUFF
	public string[] SaveToStrings()
	{
		
		// Only the Profile layer goes into profile data.
		return GetLayerContents(OptionLayer.Profile);
	}

	public void LoadFromStrings(string[] data)
	{
		// Clearing and reloading share one batch, so they cause a single re-evaluation. No profile
		// save is scheduled, so loading does not write the profile back.
		StartBatching();
		ClearLayer(OptionLayer.Profile);
		LoadToLayer(data, OptionLayer.Profile);
		EndBatching();
	}

	public string FileName 
	{
		get
		{
			return "profileOptions";
		}
	}
	
    protected void Awake()
    {
        UserProfile.RegisterData(this);

        // All static state is recreated here, so a second manager's Awake would replace the first
        // one's state.
        m_listeners = new Dictionary<Option, List<IOptionListener>>();

		m_activeOptionSets = new List<ActiveOptionSet>();

        m_allOptions = new HashSet<Option>();
        m_allOptionSetsByName = new Dictionary<string, OptionSet>();
        for(int i = 0; i < m_masterSetList.Length; ++i)
        {
            // A duplicate name is logged, and the later set overwrites the earlier one in the
            // lookup.
            if (m_allOptionSetsByName.ContainsKey(m_masterSetList[i].name))
            {
                Debug.LogError("Duplicate option set name: " + m_masterSetList[i].name);
            }
            m_allOptionSetsByName[m_masterSetList[i].name] = m_masterSetList[i];
            for (int j = 0; j < m_masterSetList[i].m_setters.Length; ++j)
            {
                Option relevant = m_masterSetList[i].m_setters[j].Relevant();
                if (relevant != null)
                {
                    m_allOptions.Add(relevant);
                }
            }
        }

		// This must be set before the Add calls below, which return early otherwise.
		Initialized = true;

		StartBatching();
		for (int i = 0; i < m_defaultBuildLayer.Length; ++i)
        {
			Add(m_defaultBuildLayer[i], OptionLayer.Build);
		}

		// These are added after the defaults, so a set with the same priority on the Build layer
		// replaces an earlier default.
		foreach (OptionSet bo in BuildLayerOptions.OptionSets)
		{
			Add(bo, OptionLayer.Build);
		}

		// A missing file leaves the Global layer empty.
		if (File.Exists(GlobalFilePath))
		{
			LoadToLayer(File.ReadAllLines(GlobalFilePath), OptionLayer.Global);
		}
		 

		// One sort and re-evaluation covers every startup layer. Nothing is saved, because
		// Build-layer adds set no flag and global loads use dontSerialize.
		EndBatching();

    }

    #endregion GENERAL USE MANAGER STUFF

    /// <summary>
    /// Implemented by objects registered through Subscribe and called by NotifySubscribers.
    /// </summary>
    public interface IOptionListener
    {
        void OnOptionChange();
    }
}



//CLASSES THAT GO WITH OPTION MANAGER
[Serializable]
public class ActiveOptionSet
{
    [SerializeField]
    protected OptionSet m_set;
    public ActiveOptionSet(OptionSet set, OptionLayer layer)
    {
        Set = set;
        Layer = layer;
    }

    /// <summary>
    /// Used by List.Sort: ascending priority, with ties ordered by the layer enum.
    /// </summary>
    public static int Compare(ActiveOptionSet a, ActiveOptionSet b)
    {
        if (a.Priority != b.Priority)
        {
            return a.Priority.CompareTo(b.Priority);
        }
        return a.Layer.CompareTo(b.Layer);
    }

    public OptionSet Set
    {
        get
        {
            return m_set;
        }
        set
        {
            m_set = value;
        }
    }

    public float Priority
    {
        get
        {
            // The priority is read live from the set, so changing m_priority after adding it
            // changes the order at the next sort.
            return Set.m_priority;
        }
    }

    [SerializeField]
    protected OptionLayer m_layer;

    public OptionLayer Layer
    {
        get
        {
            return m_layer;
        }
        set
        {
            m_layer = value;
        }
    }
}

public class OptionPriority : ScriptableObject
{
    public string[] m_paths;
}

public class OptionSet : ScriptableObject
{
    public float m_priority;
    public OptionSetter[] m_setters;  
}

/// <summary>
/// Objects that need state transitions will serialize a OptionSetter [] for the transitions
/// </summary>
[Serializable]
public class OptionSetter
{
    /// <summary>
    /// Only bool options are supported by this setter.
    /// </summary>
    public OptionBool m_bool;
   
	

	
	//store typed values here
    public bool m_boolValue;
    
	public OptionSetter(Option stateVar)
    {
        // The as-cast leaves m_bool null for any option that is not an OptionBool. Go then does
        // nothing, Relevant returns null, and Awake leaves that option out of m_allOptions.
        m_bool = stateVar as OptionBool;
    }

    public void Go()
    {
		if (m_bool != null)
        {
            // Writes the stored value into the option, but only when one is set.
            m_bool.Value = m_boolValue;
        }
    }


    public Option Relevant()
    {
        if (m_bool != null)
        {
            return m_bool;
        }
        return null;
    }

    public void Reset()
    {
        m_bool = null;
        // Clears the option and sets the stored value to true.
        m_boolValue = true;
    }
}
