namespace Rentadex.BelriTia.Common
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.ApplicationServices.Core;
    using Rentadex.BelriTia.AutoCad;

    // The plug-in's native glue for AutoCAD's application events. While an AppEventsHandler is attached, a change
    // of the colour theme (COLORTHEME) is handed to its IVisualStyleChangedEventHandler, which raises it in .NET.
    public unsafe struct IVisualStyleChangedEventHandler
    {
        public void OnVisualStyleChanged(string style)
        {
            AppEventsNet.RaiseVisualStyleChanged(style);
        }
    }

    public unsafe struct AppEventsHandler
    {
        public IVisualStyleChangedEventHandler *VisualStyleChangedHandler;
    }

    public static unsafe class NativeModule
    {
        private static AppEventsHandler *attachedHandler = null;

        public static void SetEventHandlingState(AppEventsHandler *handler, bool attach)
        {
            Application.SystemVariableChanged -= new SystemVariableChangedEventHandler(OnSystemVariableChanged);
            attachedHandler = null;
            if (attach)
            {
                attachedHandler = handler;
                Application.SystemVariableChanged += new SystemVariableChangedEventHandler(OnSystemVariableChanged);
            }
        }

        private static void OnSystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
        {
            if (e.Name == "COLORTHEME")
            {
                attachedHandler->VisualStyleChangedHandler->OnVisualStyleChanged(Application.GetSystemVariable(e.Name).ToString());
            }
        }
    }
}
