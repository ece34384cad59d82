/*
 * Fetches a component or adds it when it is absent, and builds a hierarchy path by collecting
 * transforms from the object up to its root, then joining their names root-first with "->".
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtensions
{
    public static T AddComponentIfMissing<T>(this GameObject gameObject) where T : Component
    {
        var component = gameObject.GetComponent<T>();
        // Unity's overloaded == also treats a destroyed component as missing.
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }

    public static string GetScenePath(this GameObject gameObject)
    {
        List<Transform> parentList = new List<Transform>();
        var actT = gameObject.transform;
        while (actT != null)
        {
            parentList.Add(actT);
            actT = actT.parent;
        }

        string path = string.Empty;
        // For a root A with child B holding this object C, the path is A->B->C.
        parentList.Reverse();
        for (int i = 0; i < parentList.Count; i++)
        {
            var parent = parentList[i];
            if (i > 0)
            {
                path += "->";
            }
            path += parent.name;
        }
        return path;
    }
}
