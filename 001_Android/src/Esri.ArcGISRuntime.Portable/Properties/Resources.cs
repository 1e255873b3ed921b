/*
 * Looks up user-facing message strings by key in an in-memory table. Each key is its own name, and
 * an unknown key comes back unchanged instead of throwing.
 */
using System.Collections.Generic;

namespace Esri.ArcGISRuntime.Properties
{
    internal static class ResourceKeys
    {
        internal const string GeoView_NotSupportedForGeoView = nameof(GeoView_NotSupportedForGeoView);
        internal const string SceneView_MemoryLimitTooSmall = nameof(SceneView_MemoryLimitTooSmall);
    }

    internal static class Resources
    {
        /// <summary>
        /// The first entry is a format string whose {0} takes the name of what is not supported.
        /// </summary>
        private static readonly Dictionary<string, string> s_strings = new Dictionary<string, string>
        {
            [ResourceKeys.GeoView_NotSupportedForGeoView] = "{0} is not supported for a GeoView.",
            [ResourceKeys.SceneView_MemoryLimitTooSmall] = "The memory limit is too small.",
        };

        /// <summary>
        /// For example, GetString("X") with no entry for "X" returns "X".
        /// </summary>
        internal static string GetString(string key) => s_strings.TryGetValue(key, out var value) ? value : key;
    }
}
