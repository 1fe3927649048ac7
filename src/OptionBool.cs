using UnityEngine;

/// <summary>
/// A bool option. It holds its default until a visible OptionSet sets it, and goes back to the
/// default when none does. Subscribers hear of each change.
/// </summary>
public class OptionBool : Option
{
	[SerializeField]
	protected bool m_default;

	protected bool? m_value;

	public bool Value
	{
		get
		{
			return m_value.HasValue ? m_value.Value : m_default;
		}
		set
		{
			bool changed = Value != value;
			m_value = value;
			if (changed)
			{
				OptionManager.NotifySubscribers(this);
			}
		}
	}

	public override void ReEvaluate()
	{
		OptionSetter setter = OptionManager.GetPrioritySetter(this);
		if (setter != null)
		{
			setter.Go();
		}
		else
		{
			Value = m_default;
		}
	}
}
