/// <summary>
/// Extension overloads that call an Action of zero to four arguments only when the delegate is
/// non-null, so an unassigned callback is skipped silently; the caller still evaluates the
/// arguments beforehand.
/// </summary>
public static class ActionExtensions
{
    public static void SafeInvoke(this System.Action action)
    {
        if (action == null)
            return;
        // On a multicast delegate, an exception in one handler stops the later handlers and
        // reaches the caller.
        action();
    }
    public static void SafeInvoke<T>(this System.Action<T> action, T param)
    {
        if (action == null)
            return;
        action(param);
    }

    public static void SafeInvoke<T1, T2>(this System.Action<T1, T2> action, T1 param1, T2 param2)
    {
        if (action == null)
            return;
        action(param1, param2);
    }
        
    public static void SafeInvoke<T1, T2, T3>(this System.Action<T1, T2, T3> action, T1 param1, T2 param2, T3 param3)
    {
        if (action == null)
            return;
        action(param1, param2, param3);
    }
        
    public static void SafeInvoke<T1, T2, T3, T4>(this System.Action<T1, T2, T3, T4> action, T1 param1, T2 param2, T3 param3, T4 param4)
    {
        if (action == null)
            return;
        action(param1, param2, param3, param4);
    }
}
