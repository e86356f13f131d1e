/*
 * Adds a ribbon tab built from the plugin's "Ribbon" element tree: the root gives the tab title,
 * each child becomes a panel, and each grandchild becomes a button, optionally followed by a
 * separator. When the ribbon control does not exist yet, Initialize waits on
 * ComponentManager.ItemInitialized. The first event that finds the ribbon unsubscribes and builds
 * the tab. Terminate removes the tab and forgets the ribbon, so the next Initialize looks it up
 * afresh.
 */
namespace Rentadex.BelriTia.AutoCad
{
    using Autodesk.Windows;
    using Rentadex.BelriTia.Common;
    using System;
    using System.ComponentModel;

    public partial class AutoCadRibbonNet10 : IAutoCadUserInterfaceNet
    {
        private static string TAB_ID = "CNS_BELRITIA";
        private RibbonControl ribbon;
        private RibbonTab tab;
        private EventHandler<PropertyChangedEventArgs> propertyChangedEventHandler;
        private EventHandler<RibbonItemEventArgs> itemInitializedEventHandler;
        private IAutoCadInterfaceNet plugin;
        private bool initialized = false;

        public virtual bool Initialized
        {
            get
            {
                return initialized;
            }
        }

        public virtual void Initialize(IAutoCadInterfaceNet plugin)
        {
            this.plugin = plugin;
            // Set even when the tab is deferred, so a later Start sees this front end as
            // initialized and does not subscribe a second time.
            initialized = true;
            if (ComponentManager.Ribbon == null)
            {
                itemInitializedEventHandler = new EventHandler<RibbonItemEventArgs>(OnItemInitialized);
                ComponentManager.ItemInitialized += itemInitializedEventHandler;
                return;
            }

            // Takes the same path as the deferred event, with the property name that OnChanged
            // filters on.
            OnChanged(this, new PropertyChangedEventArgs("CurrentTheme"));
        }

        public virtual void Terminate()
        {
            // Unsubscribing here also covers a Terminate that comes before the ribbon ever
            // appeared.
            ComponentManager.ItemInitialized -= itemInitializedEventHandler;
            DestroyTab(ribbon);
            UnassignRibbon();
            initialized = false;
        }

        internal static void SetUpButton(RibbonButton button, IAutoCadUIEntryWrapper entry, IAutoCadInterfaceNet plugin)
        {
            button.Text = entry.DisplayText;
            button.Description = entry.HelpText;
            button.CommandHandler = plugin.CommandHandler;
            // The button is its own command parameter, so the command handler's events receive the
            // clicked item and can read its Text.
            button.CommandParameter = button;
        }

        #region Ribbon handling

        private bool AssignRibbon()
        {
            if (ribbon == null)
            {
                ribbon = ComponentManager.Ribbon;
            }
            // Caches the first non-null ribbon; until one exists this keeps returning false.
            return ribbon != null;
        }

        private void UnassignRibbon()
        {
            ribbon = null;
        }

        private void DestroyTab(RibbonControl ribbon)
        {
            if (ribbon != null)
            {
                RibbonTab tab = this.tab;

                if (tab != null)
                {
                    ribbon.Tabs.Remove(tab);
                }
            }

            // The tab reference is cleared even when no ribbon was assigned, so it is never
            // removed later from a different ribbon.
            this.tab = null;
        }

        private void OnItemInitialized(object sender, RibbonItemEventArgs e)
        {
            OnChanged(this, new PropertyChangedEventArgs("CurrentTheme"));
        }

        private void OnChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentTheme" && AssignRibbon())
            {
                // Unsubscribes before building, so further item initializations cannot add a
                // second tab.
                ComponentManager.ItemInitialized -= itemInitializedEventHandler;
                CreateTab();
            }
        }

        private void CreateTab()
        {
            // Only two levels under the root are read; children of a button entry are not shown on
            // the ribbon.
            IAutoCadUIEntryWrapper root = plugin.GetUIElements("Ribbon");
            tab = new RibbonTab();
            tab.Id = TAB_ID;
            tab.Title = root.DisplayText;
            foreach (IAutoCadUIEntryWrapper panelEntry in root.Children)
            {
                RibbonPanelSource source = new RibbonPanelSource();
                source.Title = panelEntry.DisplayText;
                foreach (IAutoCadUIEntryWrapper entry in panelEntry.Children)
                {
                    RibbonButton button = new RibbonButton();
                    SetUpButton(button, entry, plugin);
                    source.Items.Add(button);
                    if (entry.HasSeparator)
                    {
                        source.Items.Add(new RibbonSeparator());
                    }
                }

                RibbonPanel panel = new RibbonPanel();
                panel.Source = source;
                tab.Panels.Add(panel);
            }
            ribbon.Tabs.Add(tab);
        }

        #endregion
    }
}
