/*
 * Mobile input hooks that ignore their callbacks: registration always returns id 0, and focus-out
 * does nothing.
 */
namespace WebGLSupport
{
    using System;

    internal class WebGLInputMobilePlugin
    {
        public static Int32 WebGLInputMobileRegister(Action<Int32> OnTouchEnd)
        {
            return 0;
        }

        public static void WebGLInputMobileOnFocusOut(Int32 id, Action<Int32> OnFocusOut)
        {
        }
    }
}
