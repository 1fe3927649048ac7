/*
 * Tracks which puzzle currently receives input through one static slot shared by all puzzles, and
 * times how long it has been active so the hint system can offer a skip once m_skipTime seconds
 * pass. Start and the zoom-up open handler claim the slot only when the object is on an input
 * layer, while disabling, closing or completing releases it. Completion plays the fanfare under a
 * skippable lockout, then starts the optional action queue.
 */
using UnityEngine;


/// <summary>
/// Base class for puzzles that have completion conditions and completion fanfare.
/// </summary>
public abstract class PuzzleBase : MonoBehaviour, IHintUser
{
	// Static
	protected static PuzzleBase m_activePuzzle;
	public static PuzzleBase ActivePuzzle
	{ get { return m_activePuzzle; } }
	
	
	// State
	public virtual bool Active
	{ 
		get { return m_activePuzzle == this; }
		// Setting true takes the slot from whichever puzzle held it, but setting false clears it
		// only when this puzzle holds it, so releasing one puzzle never clears another's claim.
		set 
		{
			if (value)
			{
				m_activePuzzle = this;
			}
			else if (m_activePuzzle == this)
			{
				m_activePuzzle = null;
			}
		}
	}


	// Hint methods
	public virtual bool HelpAvailable
	{
		get {return false;}
	}
	
	
	public virtual bool CanBeActive
	{
		get {return	Layer.IsInputLayer(gameObject);}
	}
	
	
	public virtual float HintFillFactor
	{ 
		// With the default 90 second skip time, 45 seconds active gives 0.5; a skip time of zero
		// reports full.
		get { return m_skipTime != 0 ? Mathf.Clamp01(m_timePassed / m_skipTime) : 1.0f; } 
		// Inverse of the getter: at the default skip time, 0.5 sets 45 seconds of progress.
		set { m_timePassed = value * m_skipTime; }
	}
	

	// Properties
	public virtual void Skip()
	{
		StartCoroutine(OnCompleted());
	}
	

	public virtual HintMode GetHintMode()
	{
		return (m_timePassed >= m_skipTime ? HintMode.SKIP : HintMode.CANTSKIP);
	}
	
	
	public virtual HintUsageMode OnHintRequest()
	{
		// Once enough time has passed, a hint request skips the puzzle and is consumed; before
		// that it costs nothing.
		if (m_timePassed >= m_skipTime)
		{
			Skip();
			return HintUsageMode.CONSUME;
		}
		return HintUsageMode.FREE;
	}
	

	public virtual void OnHelpRequest()
	{}
	

	// Adapters
	protected virtual void Start()
	{
		if (CanBeActive)
			Active = true;
	}
	

	protected virtual System.Collections.IEnumerator OnCompleted()
	{
		Active = false;
		
		// The lockout covers only the fanfare and is released before the action queue starts.
		SkippableLockout.Add();
		yield return CompletionFanfare.Go();
		SkippableLockout.Subtract();
		if (m_actionQueueOnCompleted)
		{
			if(m_actionQueueOnCompleted.RequiresCritical)
			{
				m_actionQueueOnCompleted.MakeCritical();
			}
			m_actionQueueOnCompleted.StartActionQueue();
		}
	}
	

	// Mono methods
	protected virtual void Update()
	{
		// Time accrues only while this puzzle holds the active slot.
		if (Active)
			m_timePassed += Time.deltaTime;
	}
	

	protected virtual void OnDisable()
	{
		Active = false;
	}
	

	protected virtual void OnZoomupFinishedOpening()
	{
		if (CanBeActive)
		{
			Active = true;
		}
	}
	

	protected virtual void OnZoomupFinishedClosing()
	{
		Active = false;
	}
	

	public ActionQueue m_actionQueueOnCompleted;

	protected float m_timePassed;
	public float m_skipTime = 90;
}
