// Stand-in for the Android platform (Mono.Android): the android.animation namespace, imported but not used by the code.
namespace Android.Animation
{
    // A namespace exists for `using` only once it holds a type.
    internal static class NamespacePlaceholder
    {
    }
}
