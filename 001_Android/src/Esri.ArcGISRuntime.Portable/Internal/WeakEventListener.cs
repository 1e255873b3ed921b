/*
 * Lets a source's event reach an instance without the listener keeping that instance alive.
 * OnEvent forwards through OnEventAction while the instance lives. Once the instance has been
 * collected, the next event triggers Detach, which runs OnDetachAction once so the caller can
 * unsubscribe. The caller attaches OnEvent to the source and supplies both actions.
 */
using System;

namespace Esri.ArcGISRuntime.Internal
{
    // Forwards a source's events to an instance it holds weakly, and unsubscribes once the instance is gone.
    internal sealed class WeakEventListener<TInstance, TSource, TEventSender, TEventArgs> where TInstance : class
    {
        private readonly WeakReference<TInstance> _instance;
        private TSource _source;
        /// <summary>
        /// Makes Detach run its action at most once.
        /// </summary>
        private bool _isDetached;

        public WeakEventListener(TInstance instance, TSource source)
        {
            _instance = new WeakReference<TInstance>(instance);
            _source = source;
        }

        public Action<TInstance, TEventSender, TEventArgs> OnEventAction { get; set; }

        public Action<TInstance, TSource, WeakEventListener<TInstance, TSource, TEventSender, TEventArgs>> OnDetachAction { get; set; }

        public void OnEvent(TEventSender sender, TEventArgs eventArgs)
        {
            if (_instance.TryGetTarget(out var instance))
            {
                OnEventAction?.Invoke(instance, sender, eventArgs);
            }
            else
            {
                // Cleanup happens lazily, on the first event after the instance was collected.
                Detach();
            }
        }

        public void Detach()
        {
            if (_isDetached)
            {
                return;
            }
            _isDetached = true;
            // instance is null here if it has been collected, so OnDetachAction must accept null.
            _instance.TryGetTarget(out var instance);
            OnDetachAction?.Invoke(instance, _source, this);
            // Dropping the action and the source lets both be collected.
            OnDetachAction = null;
            _source = default;
        }
    }
}
