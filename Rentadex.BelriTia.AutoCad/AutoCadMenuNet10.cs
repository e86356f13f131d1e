/*
 * Adds one entry with nested children to the application menu and removes it again. Initialize
 * asks the plugin for the "Menu" element tree and builds it recursively through CreateItem.
 * CreateItem reuses the ribbon's button setup, so every item routes clicks through the plugin's
 * shared command handler.
 */
namespace Rentadex.BelriTia.AutoCad
{
    using Autodesk.Windows;
    using Rentadex.BelriTia.Common;
    using System.ComponentModel;

    public partial class AutoCadMenuNet10 : IAutoCadUserInterfaceNet
    {
        private static string MENU_ID = "CNS_BELRITIA";
        private ApplicationMenu menu;
        private PropertyChangedEventHandler propertyChangedEventHandler;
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
            menu = ComponentManager.ApplicationMenu;
            // With no application menu available, Initialized stays false, so a later Start calls
            // Initialize again.
            if (menu == null)
            {
                return;
            }

            ApplicationMenuItem item = CreateItem(plugin.GetUIElements("Menu"));
            item.Id = MENU_ID;
            menu.Items.Add(item);
            initialized = true;
        }

        public virtual void Terminate()
        {
            ApplicationMenu currentMenu = menu;
            if (currentMenu != null)
            {
                // Walks backwards so RemoveAt does not shift the items still to be checked, and
                // removes every item carrying MENU_ID, not just the first.
                for (int i = currentMenu.Items.Count - 1; i >= 0; i--)
                {
                    if (currentMenu.Items[i].Id == MENU_ID)
                    {
                        currentMenu.Items.RemoveAt(i);
                    }
                }
            }

            menu = null;
            initialized = false;
        }

        private ApplicationMenuItem CreateItem(IAutoCadUIEntryWrapper entry)
        {
            ApplicationMenuItem item = new ApplicationMenuItem();
            AutoCadRibbonNet10.SetUpButton(item, entry, plugin);
            foreach (IAutoCadUIEntryWrapper child in entry.Children)
            {
                item.Items.Add(CreateItem(child));
            }
            return item;
        }
    }
}
