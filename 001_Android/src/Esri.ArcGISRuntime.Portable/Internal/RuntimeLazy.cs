/*
 * Caches an SDK wrapper for a core value in a field owned by the caller, locking on the caller's
 * object so that create runs under that lock. Get remembers that it ran even when create returned
 * null, while GetNonNull tries again whenever the field is null. Clear resets both the field and
 * the flag, so the next Get creates again.
 */
using System;

namespace Esri.ArcGISRuntime.Internal
{
    // Lazily wraps a value of the core, once, under the owner's lock.
    internal static class RuntimeLazy
    {
        internal static T Get<T, TCore>(ref T field, ref bool initialized, object sync, TCore core, Func<TCore, T> create)
        {
            lock (sync)
            {
                // A null core leaves initialized false, so a later call with a non-null core still
                // creates.
                if (!initialized && core != null)
                {
                    field = create(core);
                    // Set even when create returns null, so a null result stays cached.
                    initialized = true;
                }
                return field;
            }
        }

        internal static T GetNonNull<T, TCore>(ref T field, object sync, TCore core, Func<TCore, T> create)
        {
            lock (sync)
            {
                // A null result from create is retried on every call.
                if (field == null && core != null)
                {
                    field = create(core);
                }
                return field;
            }
        }

        internal static void Clear<T>(out T field, out bool initialized, object sync)
        {
            lock (sync)
            {
                field = default;
                initialized = false;
            }
        }
    }
}
