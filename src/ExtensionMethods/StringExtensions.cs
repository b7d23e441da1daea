using System;
using System.Text.RegularExpressions;

namespace ExtensionMethods.StringExtensions
{
}

/// <summary>
/// Named placeholders: "{name}" (or "{name:format}") takes the property of that name from the
/// source object. It sits in the global namespace, so every file sees it.
/// </summary>
public static class StringFormatExtensions
{
    public static string FormatWith(this string format, object source)
    {
        return Regex.Replace(format, @"\{(\w+)(:[^}]*)?\}", m =>
        {
            var property = source.GetType().GetProperty(m.Groups[1].Value);
            if (property == null) return m.Value;
            return string.Format("{0" + m.Groups[2].Value + "}", property.GetValue(source, null));
        });
    }
}
