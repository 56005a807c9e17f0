/*
 * Window focus, blur, resize and fullscreen hooks with empty bodies, so the callbacks passed to
 * them are never stored or invoked.
 */
namespace WebGLSupport
{
    using System;

    internal static class WebGLWindowPlugin
    {
        public static void WebGLWindowOnFocus(Action cb)
        {
        }

        public static void WebGLWindowOnBlur(Action cb)
        {
        }

        public static void WebGLWindowOnResize(Action cb)
        {
        }

        public static void WebGLWindowInjectFullscreen()
        {
        }
    }
}
