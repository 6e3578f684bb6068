// Stand-in for UnityEngine.ScriptableObject: a data asset (filled from Resources/<path>.json by Resources.Load).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            return so;
        }
    }
}
