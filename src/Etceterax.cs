/*
 * Scene component that holds review-prompt timing, button texts and a store URL, and forwards them
 * to EtceteraAndroid review dialogs. Awake registers the first instance as a static singleton. The
 * static Ask calls reach that instance, or log an error when none has registered yet, so they must
 * come after its Awake.
 */
using UnityEngine;

public class Etceterax : MonoBehaviour
{
	[SerializeField]
	protected int m_launchCount;

	[SerializeField]
	protected float m_hoursBetweenPrompts;

	[SerializeField]
	protected TaggedText m_title;

	[SerializeField]
	protected TaggedText m_message;

	[SerializeField]
	protected TaggedText m_rateButton;

	[SerializeField]
	protected TaggedText m_neverButton;

	[SerializeField]
	protected TaggedText m_remindButton;

	[SerializeField]
	protected string m_iTunesUrl;

	protected static Etceterax m_instance;
	
	protected static Etceterax Instance
	{
		get
		{
			return m_instance;
		}
		set
		{
			// Unity's overloaded != is used here, so a destroyed earlier instance lets a new one
			// register. While the first instance is alive it keeps the slot, and a newcomer only
			// logs an error.
			if (m_instance != null)
			{
				Debug.LogError("Etceterax Instance already assigned");
				return;
			}
			m_instance = value;
		}
	}

	public static void AskForReview()
	{
		if (Instance)
		{
			Instance._AskForReview();
		}
		else
		{
			Debug.LogError("Etceterax instance does not exist");
		}
		
	}

	public static void AskForReviewImmediately()
	{
		if (Instance)
		{
			Instance._AskForReviewImmediately();
		}
		else
		{
			Debug.LogError("Etceterax instance does not exist");
		}
	}

	protected void _AskForReview()
	{
		// The launch count and the hours between prompts are passed to the plugin here; the
		// immediate variant below omits them.
		EtceteraAndroid.askForReview(m_launchCount, m_hoursBetweenPrompts, m_title.Text, m_message.Text, m_rateButton.Text, m_neverButton.Text, m_remindButton.Text, m_iTunesUrl);
	}

	protected void _AskForReviewImmediately()
	{
		EtceteraAndroid.askForReviewNow(m_title.Text, m_message.Text, m_rateButton.Text, m_neverButton.Text, m_remindButton.Text, m_iTunesUrl);
	}

	protected void Awake()
	{
		Instance = this;
	}
}
