/*
 * Formats a List<T> as "name: [a,b,c]" and writes that text to the Unity console with Debug.Log;
 * the one-argument Log passes an empty name, so only the bracketed list is printed.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class LoggingExtensions
{
    public static void Log<T>(this List<T> list)
    {
        Log(list, "");
    }

    public static void Log<T>(this List<T> list, string name)
    {
        Debug.Log(list.ListToString(name));
    }

    public static string ListToString<T>(this List<T> list, string prepend = "")
    {
        StringBuilder stringBuilder = new StringBuilder();
        // A null prepend is not "", so it adds just ": " before the list.
        if (prepend != "")
        {
            stringBuilder.Append(prepend);
            stringBuilder.Append(": ");
        }
        stringBuilder.Append('[');
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            stringBuilder.Append(list[i].ToString());
            if (i < count - 1)
            {
                stringBuilder.Append(',');
            }
        }
        stringBuilder.Append(']');

        return stringBuilder.ToString();
    }
}
