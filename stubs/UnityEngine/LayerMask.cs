// Stand-in for UnityEngine.LayerMask: layer names to numbers (the project's layers, in order).
namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// These layer names are fixed here, while Unity reads them from the project's layer
        /// settings.
        /// </summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Fight", "FightSS" };

        public static int NameToLayer(string layerName) { return System.Array.IndexOf(layers, layerName); }
    }
}
