/*
 * Entry point that AutoCAD loads as an extension application; it owns the native wrapper plus the
 * optional menu and ribbon front ends. Start creates and initializes the wrapper, then builds the
 * menu and ribbon only if the wrapper asks for them, and End tears everything down. Ribbon buttons
 * send themselves as the parameter to the shared command handler. Its events arrive here, and the
 * wrapper maps the button text to a numeric command key. A visual style change rebuilds the
 * ribbon.
 */
using System;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Windows;
using System.Windows.Input;

namespace Rentadex.BelriTia.AutoCad
{
    public partial class AutoCadPluginNet : IExtensionApplication, IAutoCadInterfaceNet, IDisposable
    {
        private static IAutoCadInterfaceNet theOneAndOnly = null;
        private AutoCadPluginCommandHandler commandHandler;
        private IAutoCadUserInterfaceNet ribbon;
        private IAutoCadUserInterfaceNet menu;
        private IAutoCadWrapperNet wrapper;
        private bool initialized = false;

        public AutoCadPluginNet()
        {
            // The handler is created once per instance and survives End, so buttons built by later
            // Start calls share it.
            commandHandler = new AutoCadPluginCommandHandler();
            commandHandler.CanExecuteCommand += new AutoCadPluginCanExecuteEventHandler(OnCanExecuteCommand);
            commandHandler.ExecutedCommand += new AutoCadPluginExecutedEventHandler(OnExecuteCommand);
        }

        public virtual bool Initialized
        {
            get
            {
                return initialized;
            }
        }

        public virtual ICommand CommandHandler
        {
            get
            {
                return commandHandler;
            }
        }

        public virtual void Initialize()
        {
            Start();
            // Tearing down when quitting begins releases the menu, ribbon and native plugin while
            // AutoCAD is still running. Terminate may run again at unload, which End tolerates
            // because it nulls each part it has ended.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.QuitWillStart += new EventHandler(OnTerminating);
        }

        public virtual void Terminate()
        {
            End();
        }

        public virtual void Start()
        {
            // Repeat calls return at once after a successful Start, until End clears the flag.
            if (initialized)
            {
                return;
            }

            if (wrapper == null)
            {
                wrapper = new AutoCadWrapperNet();
            }

            if (!wrapper.Initialized)
            {
                wrapper.Initialize();
            }

            // If the native side refuses to initialize, the wrapper object is kept, no menu or
            // ribbon is built, and a later Start retries Initialize on the same wrapper.
            if (!wrapper.Initialized)
            {
                initialized = false;
                return;
            }

            IAutoCadWrapperNet currentWrapper = wrapper;
            if (currentWrapper != null && currentWrapper.DisplayAppMenu)
            {
                if (menu == null)
                {
                    menu = AutoCadUserInterfaceFactory.CreateUserInterface("Menu");
                }

                if (!menu.Initialized)
                {
                    menu.Initialize(this);
                }
            }

            currentWrapper = wrapper;
            if (currentWrapper != null && currentWrapper.DisplayRibbon)
            {
                if (ribbon == null)
                {
                    ribbon = AutoCadUserInterfaceFactory.CreateUserInterface("Ribbon");
                }

                if (!ribbon.Initialized)
                {
                    ribbon.Initialize(this);
                }
            }

            // The wrapper forwards this subscription to the static AppEventsNet event, so
            // OnStyleChanged runs whenever RaiseVisualStyleChanged is called.
            wrapper.VisualStyleChanged += new VisualStyleChangedEventHandlerNet(OnStyleChanged);
            initialized = true;
        }

        public virtual void End()
        {
            // The menu and ribbon are ended before the wrapper whose element tree and command
            // lookup they use.
            IAutoCadUserInterfaceNet currentMenu = menu;
            if (currentMenu != null)
            {
                currentMenu.Terminate();
                menu = null;
            }

            IAutoCadUserInterfaceNet currentRibbon = ribbon;
            if (currentRibbon != null)
            {
                currentRibbon.Terminate();
                ribbon = null;
            }

            IAutoCadWrapperNet currentWrapper = wrapper;
            if (currentWrapper != null)
            {
                currentWrapper.Terminate();
                wrapper = null;
            }

            initialized = false;
        }

        public virtual void ExecuteCommand(int nr)
        {
            // Each forwarding method reads the field once and returns false, null or nothing when
            // the wrapper is gone, so calls after End do nothing.
            IAutoCadWrapperNet currentWrapper = wrapper;
            if (currentWrapper != null)
            {
                currentWrapper.ExecuteCommand(nr);
            }
        }

        public virtual bool CanExecuteCommand(int nr)
        {
            IAutoCadWrapperNet currentWrapper = wrapper;
            if (currentWrapper == null)
            {
                return false;
            }

            return currentWrapper.CanExecuteCommand(nr);
        }

        public virtual void ExecuteCommand(string command, object parameter)
        {
            IAutoCadWrapperNet currentWrapper = wrapper;
            if (currentWrapper != null)
            {
                currentWrapper.ExecuteCommand(command, parameter);
            }
        }

        public virtual bool CanExecuteCommand(string command, object parameter)
        {
            IAutoCadWrapperNet currentWrapper = wrapper;
            if (currentWrapper == null)
            {
                return false;
            }

            return currentWrapper.CanExecuteCommand(command, parameter);
        }

        public virtual IAutoCadUIEntryWrapper GetUIElements(string context)
        {
            IAutoCadWrapperNet currentWrapper = wrapper;
            if (currentWrapper == null)
            {
                return null;
            }

            return currentWrapper.GetUIElements(context);
        }

        private void OnTerminating(object sender, EventArgs e)
        {
            Terminate();
        }

        private void OnStyleChanged(string style)
        {
            // Terminate removes the tab and Initialize builds it again, so the ribbon is recreated
            // from a freshly fetched element tree.
            IAutoCadUserInterfaceNet currentRibbon = ribbon;
            if (currentRibbon != null)
            {
                currentRibbon.Terminate();
                ribbon.Initialize(this);
            }
        }

        private void OnCanExecuteCommand(object sender, AutoCadPluginCanExecuteEventArgs e)
        {
            // SetUpButton made each button its own CommandParameter, so the parameter is the
            // clicked RibbonItem. Its Text is the entry's DisplayText, the key the wrapper's
            // dictionary uses. Example: a button labelled "Export" looks up the "Export" entry and
            // uses its CommandKey.
            RibbonItem item = (RibbonItem)e.Parameter;
            e.CanExecute = CanExecuteCommand(item.Text, e.Parameter);
        }

        private void OnExecuteCommand(object sender, AutoCadPluginExecutedEventArgs e)
        {
            RibbonItem item = (RibbonItem)e.Parameter;
            ExecuteCommand(item.Text, e.Parameter);
        }

        private void DestroyManaged()
        {
            End();
        }

        private void DestroyNative()
        {
            End();
        }

        /// <summary>
        /// Both branches run End.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyManaged();
            }
            else
            {
                DestroyNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
