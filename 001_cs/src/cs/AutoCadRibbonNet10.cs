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
        #region Ribbon handling

        private bool AssignRibbon()
        {
            if (ribbon == null)
            {
                ribbon = ComponentManager.Ribbon;
            }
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

            this.tab = null;
        }

        private void OnItemInitialized(object sender, RibbonItemEventArgs e)
        {
            OnChanged(this, new PropertyChangedEventArgs("CurrentTheme"));
        }

        #endregion
    }
}
