// Stand-in for AutoCAD 2015's ribbon and application menu (AdWindows): plain classes without WPF,
// which hold what the plug-in puts on them.
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Autodesk.Windows
{
    public class RibbonItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }

    public class RibbonButton : RibbonItem
    {
        public ICommand CommandHandler { get; set; }
        public object CommandParameter { get; set; }
    }

    public class RibbonSeparator : RibbonItem
    {
    }

    public class ApplicationMenuItem : RibbonButton
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class ApplicationMenu
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonPanelSource
    {
        public string Title { get; set; }

        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }

    public class RibbonTab
    {
        public string Id { get; set; }
        public string Title { get; set; }

        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }

    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
    }

    public class RibbonItemEventArgs : EventArgs
    {
    }

    public static class ComponentManager
    {
        private static RibbonControl ribbon;

        public static event EventHandler<RibbonItemEventArgs> ItemInitialized;

        public static ApplicationMenu ApplicationMenu { get; set; }

        // AutoCAD raises ItemInitialized once its ribbon is made.
        public static RibbonControl Ribbon
        {
            get
            {
                return ribbon;
            }
            set
            {
                ribbon = value;
                EventHandler<RibbonItemEventArgs> handler = ItemInitialized;
                if (handler != null)
                {
                    handler(null, new RibbonItemEventArgs());
                }
            }
        }
    }
}
