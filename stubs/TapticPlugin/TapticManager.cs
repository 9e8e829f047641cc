// Stand-in for TapticPlugin (iOS haptic feedback). Impact does nothing: there is no device to vibrate.
namespace TapticPlugin
{
    public enum ImpactFeedback
    {
        Light,
    }

    public static class TapticManager
    {
        public static void Impact(ImpactFeedback feedback)
        {
        }
    }
}
