// Stand-in for the LeanTouch gesture library: there is no touch screen here, so no swipe comes.
using System;

namespace Lean.Touch
{
    public class LeanFinger
    {
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerSwipe;
    }
}
