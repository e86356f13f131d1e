/*
 * Declares the contracts that tie the pieces together. One is the plugin contract that menu and
 * ribbon use to fetch element trees and a command handler. The others are the wrapper contract
 * over the native plugin, the front-end contract shared by menu and ribbon, and the element tree
 * node, plus the delegate that carries a visual style name.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace Rentadex.BelriTia.AutoCad
{
    public delegate void VisualStyleChangedEventHandlerNet(string style);

    public interface IAutoCadInterfaceNet
    {
        bool Initialized { get; }
        ICommand CommandHandler { get; }
        void Start();
        void End();
        void ExecuteCommand(int nr);
        void ExecuteCommand(string command, object parameter);
        bool CanExecuteCommand(int nr);
        bool CanExecuteCommand(string command, object parameter);
        /// <summary>
        /// The context selects the tree: the menu asks for "Menu" and the ribbon for "Ribbon".
        /// AutoCadPluginNet returns null when it has no wrapper.
        /// </summary>
        IAutoCadUIEntryWrapper GetUIElements(string context);
    }

    public interface IAutoCadWrapperNet
    {
        bool Initialized { get; }
        bool DisplayAppMenu { get;  }
        bool DisplayRibbon { get;  }
        bool Initialize();
        bool Terminate();
        event VisualStyleChangedEventHandlerNet VisualStyleChanged;
        IAutoCadUIEntryWrapper GetUIElements(string context);
        bool CanExecuteCommand(int nr);
        bool CanExecuteCommand(string command, object parameter);
        void ExecuteCommand(int nr);
        void ExecuteCommand(string command, object parameter);
    }

    public interface IAutoCadUserInterfaceNet
    {
        bool Initialized { get; }
        void Initialize(IAutoCadInterfaceNet plugin);
        void Terminate();
    }

    public interface IAutoCadUIEntryWrapper
    {

        string DisplayText { get; set; }
        string DisplayShortText { get; set; }
        string HelpText { get; set; }
        string SmallIcon { get; set; }
        string LargeIcon { get; set; }
        string Command { get; set; }
        bool HasSeparator { get; set; }
        int CommandKey { get; set; }
        string ParentString { get; set; }
        IAutoCadUIEntryWrapper Parent { get; set; }
        /// <summary>
        /// Getter only, so children are added to the returned list itself.
        /// </summary>
        List<IAutoCadUIEntryWrapper> Children { get;  }

    }
}
