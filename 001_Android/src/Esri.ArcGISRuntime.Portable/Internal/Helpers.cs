/*
 * Gathers conversions between SDK and core values: awaiting a core task, date-times as Unix
 * milliseconds, and colors. It also holds the CoreWrappers table, which maps each core object to
 * its SDK wrapper. CoreListCollection keeps an SDK collection and a core list in step by applying
 * each change to both at the same index.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.Internal
{
    internal static class CoreTaskExtensions
    {
        // Waits for the core's work; a core geometry comes back as the SDK's geometry.
        internal static async Task<T> AsTask<T>(this CoreTask coreTask, CancellationToken cancellationToken = default)
        {
            // A token that is already cancelled throws before the core task is touched.
            cancellationToken.ThrowIfCancellationRequested();
            object result;
            // Cancelling the token while waiting calls the core task's Cancel. Disposing the
            // registration after completion stops a later cancel from reaching the task.
            using (cancellationToken.Register(coreTask.Cancel))
            {
                // Because of ConfigureAwait(false), the rest of the method may run on a pool
                // thread.
                result = await coreTask.Completion.ConfigureAwait(false);
            }
            // Conversion happens only when T is Geometry or derives from it; for example, with T
            // as MapPoint, a core point becomes a MapPoint.
            if (result is CoreGeometry coreGeometry && typeof(Geometry.Geometry).IsAssignableFrom(typeof(T)))
            {
                result = Geometry.Geometry.CreateFromCore(coreGeometry);
            }
            // A null result gives default(T), for example 0 for int. A result of another type
            // makes the cast throw.
            return result == null ? default : (T)result;
        }
    }

    internal static class CoreDateTimeExtensions
    {
        /// <summary>
        /// A null core value gives default(DateTimeOffset).
        /// </summary>
        internal static DateTimeOffset ToDateTimeOffset(this CoreDateTime coreDateTime) =>
            coreDateTime == null ? default : DateTimeOffset.FromUnixTimeMilliseconds(coreDateTime.UnixMilliseconds);

        /// <summary>
        /// Precision is whole milliseconds, so ticks below a millisecond are lost on a round trip.
        /// </summary>
        internal static CoreDateTime ToCoreDateTime(this DateTimeOffset dateTime) => new CoreDateTime(dateTime.ToUnixTimeMilliseconds());
    }

    internal static class GraphicUtils
    {
        /// <summary>
        /// Channels go to the core color in R, G, B, A order.
        /// </summary>
        internal static CoreColor FromColorToCore(this System.Drawing.Color color) => new CoreRGBColor(color.R, color.G, color.B, color.A);

        internal static System.Drawing.Color FromCoreToColor(this CoreColor coreColor) => ColorUtils.FromCoreToPlatformColor(coreColor);
    }

    internal static class GCHelper
    {
        internal static void Collect() => GC.Collect();
    }

    // Keeps one SDK object per core object, so that what the core hands back is what the caller built.
    internal static class CoreWrappers
    {
        /// <summary>
        /// Keys are held weakly: an entry lasts as long as its core object lives, and keeps its
        /// wrapper alive for that time.
        /// </summary>
        private static readonly ConditionalWeakTable<object, object> s_wrappers = new ConditionalWeakTable<object, object>();

        /// <summary>
        /// Replaces any wrapper already registered for the core object.
        /// </summary>
        internal static void Register(object core, object wrapper) => s_wrappers.AddOrUpdate(core, wrapper);

        /// <summary>
        /// Returns null for a null core, an unregistered core, or a wrapper of another type.
        /// </summary>
        internal static T Find<T>(object core) where T : class => core != null && s_wrappers.TryGetValue(core, out var wrapper) ? wrapper as T : null;

        internal static T GetOrCreate<TCore, T>(TCore core, Func<TCore, T> create) where TCore : class where T : class
        {
            if (core == null)
            {
                return null;
            }
            // The lock makes check-and-create atomic among GetOrCreate callers, so two threads get
            // one wrapper.
            lock (s_wrappers)
            {
                if (s_wrappers.TryGetValue(core, out var wrapper) && wrapper is T existing)
                {
                    return existing;
                }
                // create may itself register the core object, as SpatialReference's constructor
                // does; AddOrUpdate then stores the same wrapper again.
                var created = create(core);
                s_wrappers.AddOrUpdate(core, created);
                return created;
            }
        }
    }

    // A collection whose items stand at the same places in a core list: inserting, removing, replacing and clearing reach it.
    public abstract class CoreListCollection<T> : Collection<T>
    {
        private protected abstract ICoreList CoreItems { get; }

        private protected abstract object ToCore(T item);

        protected override void InsertItem(int index, T item)
        {
            // The base collection changes first, so an index out of range throws before the core
            // list is touched. For example, inserting x at 0 into [a, b] gives [x, a, b] in both
            // lists.
            base.InsertItem(index, item);
            CoreItems.Insert(index, ToCore(item));
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            CoreItems.RemoveAt(index);
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            CoreItems.Set(index, ToCore(item));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            CoreItems.Clear();
        }
    }

    internal sealed class MapConverter : TypeConverter
    {
    }

    internal sealed class SceneConverter : TypeConverter
    {
    }
}
