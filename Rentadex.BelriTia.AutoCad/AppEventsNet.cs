/*
 * Bridges native application events to a managed static event. The static constructor allocates
 * unmanaged AppEventsHandler and IVisualStyleChangedEventHandler blocks and links the second into
 * the first. It also registers ReleaseNative with the module uninitializer, so both blocks are
 * freed at domain unload or process exit. SetEventHandlingState hands the handler block to
 * NativeModule to switch native delivery on or off, and RaiseVisualStyleChanged passes a style
 * name to the managed subscribers.
 */
namespace Rentadex.BelriTia.AutoCad
{
    using Rentadex.BelriTia.Common;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    public static class AppEventsNet
    {
        private static VisualStyleChangedEventHandlerNet visualStyleChanged;
        private static bool   initialized = false;
        private static unsafe AppEventsHandler *handler = null;
        private static unsafe IVisualStyleChangedEventHandler *visualStyleChangedHandler = null;

        public static event VisualStyleChangedEventHandlerNet VisualStyleChanged
        {
            // Synchronized locks on the declaring type for static accessors, so concurrent add and
            // remove calls cannot lose a combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                visualStyleChanged = (VisualStyleChangedEventHandlerNet) Delegate.Combine(visualStyleChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                visualStyleChanged = (VisualStyleChangedEventHandlerNet) Delegate.Remove(visualStyleChanged, value);
            }
        }

        public static void RaiseVisualStyleChanged(string style)
        {
            // Copying the field first means a subscriber removed on another thread after the null
            // check cannot make the call fail.
            VisualStyleChangedEventHandlerNet eventHandlerNet = visualStyleChanged;
            if (eventHandlerNet != null)
            {
                eventHandlerNet(style);
            }
        }

        public unsafe static void SetEventHandlingState(bool attach)
        {
            // The field is null once ReleaseNative has run, so calls made after unload do nothing.
            if (handler != null)
            {
                NativeModule.SetEventHandlingState(handler, attach);
            }
        }

        static unsafe AppEventsNet()
        {
            visualStyleChangedHandler = (IVisualStyleChangedEventHandler*) Marshal.AllocHGlobal(sizeof(IVisualStyleChangedEventHandler));
            handler = (AppEventsHandler*) Marshal.AllocHGlobal(sizeof(AppEventsHandler));
            handler->VisualStyleChangedHandler = visualStyleChangedHandler;
            ModuleSupport.ModuleUninitializer._ModuleUninitializer.AddHandler(new EventHandler(ReleaseNative));
        }

        private static unsafe void ReleaseNative(object sender, EventArgs e)
        {
            NativeModule.SetEventHandlingState(handler, false);
            Marshal.FreeHGlobal((IntPtr) handler);
            Marshal.FreeHGlobal((IntPtr) visualStyleChangedHandler);
            handler = null;
            visualStyleChangedHandler = null;
        }
    }

}
