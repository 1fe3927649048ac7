using System;

/// <summary>
/// Marks a text constant for translation; LocalText.Get looks it up at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class LocalizableAttribute : Attribute
{
}
