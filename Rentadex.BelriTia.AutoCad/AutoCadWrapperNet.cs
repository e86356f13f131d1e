/*
 * Managed front for the native plugin object. It creates and releases that object, forwards
 * display flags and numeric commands to it, and turns its rows into an AutoCadUIEntryWrapper tree.
 * A dictionary keyed by DisplayText links each row to its parent while building. Later the same
 * dictionary maps button text to a command key, so string commands only work for entries returned
 * by an earlier GetUIElements. Visual style subscriptions go straight to AppEventsNet.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Rentadex.BelriTia.AutoCad
{

    public partial class AutoCadWrapperNet : IAutoCadWrapperNet, IDisposable
    {
        private unsafe Rentadex.BelriTia.Common.IAutoCadPlugin *psolAddin;
        private bool initialized = false;
        private IAutoCadUIEntryWrapper root;
        private IDictionary<string, IAutoCadUIEntryWrapper> dict;

        public virtual event VisualStyleChangedEventHandlerNet VisualStyleChanged
        {
            add
            {
                AppEventsNet.VisualStyleChanged += value;
            }
            remove
            {
                AppEventsNet.VisualStyleChanged -= value;
            }
        }

        public virtual void RaiseVisualStyleChanged(string style)
        {
            AppEventsNet.RaiseVisualStyleChanged(style);
        }

        public virtual bool Initialized
        {
            get
            {
                return initialized;
            }
        }

        /// <summary>
        /// Dereferences the native pointer, so it needs a prior Initialize that created the object.
        /// </summary>
        public virtual unsafe bool DisplayAppMenu
        {
            get
            {
                return psolAddin->DisplayAppMenu();
            }
        }

        public virtual unsafe bool DisplayRibbon
        {
            get
            {
                return psolAddin->DisplayRibbon();
            }
        }

        public virtual unsafe bool Initialize()
        {
            // The native object is created once and kept across failed attempts, so a retry calls
            // Initialize on the same instance.
            if (psolAddin == null)
            {
                psolAddin = Rentadex.BelriTia.Common.IAutoCadPlugin.Create();
            }

            initialized = psolAddin->Initialize();
            if (initialized)
            {
                // Each successful Initialize makes a fresh dictionary, dropping entries from any
                // earlier session.
                dict = new Dictionary<string, IAutoCadUIEntryWrapper>();
                AppEventsNet.SetEventHandlingState(true);
            }
            return initialized;
        }

        public virtual unsafe bool Terminate()
        {
            // Native events are switched off before the plugin is ended and released, and the
            // result is always true.
            AppEventsNet.SetEventHandlingState(false);
            if (psolAddin != null)
            {
                psolAddin->Terminate();
            }

            DestroyNative();
            initialized = false;
            return true;
        }

        public virtual unsafe IAutoCadUIEntryWrapper GetUIElements(string context)
        {
            // Each row is a string array read by position: parent name, display text, short text,
            // help, small icon, large icon, command, key and separator flag. A row whose parent
            // name is not yet in the dictionary becomes root, so parents must come before their
            // children and the last parentless row wins. Example: rows (parent "Main", text
            // "Tools") and (parent "Tools", text "Draw") give root Tools with one child Draw,
            // provided no "Main" entry was registered earlier.
            root = null;
            foreach (string[] fields in psolAddin->GetUIElements(context))
            {
                AutoCadUIEntryWrapper entry = new AutoCadUIEntryWrapper();
                entry.ParentString = fields[0];
                entry.DisplayText = fields[1];
                entry.DisplayShortText = fields[2];
                entry.HelpText = fields[3];
                entry.SmallIcon = fields[4];
                entry.LargeIcon = fields[5];
                entry.Command = fields[6];
                int commandKey;
                int.TryParse(fields[7], out commandKey);
                entry.CommandKey = commandKey;
                entry.HasSeparator = fields[8] == "1";

                IAutoCadUIEntryWrapper parent;
                if (dict.TryGetValue(entry.ParentString, out parent))
                {
                    entry.Parent = parent;
                    parent.Children.Add(entry);
                }
                else
                {
                    root = entry;
                }
                // A later row with the same DisplayText replaces the dictionary entry, so later
                // lookups reach the newer node.
                dict[entry.DisplayText] = entry;
            }
            return root;
        }

        public virtual unsafe bool CanExecuteCommand(int nr)
        {
            return psolAddin->CanExecuteCommand(nr);
        }

        public virtual bool CanExecuteCommand(string command, object parameter)
        {
            IAutoCadUIEntryWrapper entry;
            // An unknown text reports false without reaching native code.
            if (!dict.TryGetValue(command, out entry))
            {
                return false;
            }

            return CanExecuteCommand(entry.CommandKey);
        }

        public virtual unsafe void ExecuteCommand(int nr)
        {
            psolAddin->ExecuteCommand(nr);
        }

        public virtual void ExecuteCommand(string command, object parameter)
        {
            IAutoCadUIEntryWrapper entry;
            if (dict.TryGetValue(command, out entry))
            {
                ExecuteCommand(entry.CommandKey);
            }
        }

        private void DestroyManaged()
        {
            Terminate();
        }

        private unsafe void DestroyNative()
        {
            Rentadex.BelriTia.Common.IAutoCadPlugin *addin = psolAddin;
            if (addin != null)
            {
                Rentadex.BelriTia.Common.IAutoCadPlugin.Release(addin);
                psolAddin = null;
            }
        }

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
