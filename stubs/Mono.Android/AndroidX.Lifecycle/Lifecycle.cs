// Stand-in for the Android platform (Mono.Android side of AndroidX): the lifecycle observer interfaces.
using Android.Runtime;

namespace AndroidX.Lifecycle
{
    /// <summary>
    /// Lacks the Lifecycle property of the AndroidX interface.
    /// </summary>
    public interface ILifecycleOwner : IJavaObject
    {
    }

    public interface IDefaultLifecycleObserver : IJavaObject
    {
        void OnCreate(ILifecycleOwner owner);

        void OnStart(ILifecycleOwner owner);

        void OnResume(ILifecycleOwner owner);

        void OnPause(ILifecycleOwner owner);

        void OnStop(ILifecycleOwner owner);

        void OnDestroy(ILifecycleOwner owner);
    }
}
