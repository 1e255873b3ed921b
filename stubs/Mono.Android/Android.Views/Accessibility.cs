// Stand-in for the Android platform (Mono.Android): android.view.accessibility.AccessibilityEvent, only named by the code.
namespace Android.Views.Accessibility
{
    public sealed class AccessibilityEvent : Java.Lang.Object
    {
    }
}
