/*
 * An ICommand that holds no logic itself. Execute and CanExecute wrap their parameter in event
 * arguments and raise ExecutedCommand or CanExecuteCommand, leaving the decision and the work to
 * subscribers.
 */
using System;
using System.Windows.Input;

namespace Rentadex.BelriTia.AutoCad
{
    public delegate void AutoCadPluginCanExecuteEventHandler(object sender, AutoCadPluginCanExecuteEventArgs e);
    public delegate void AutoCadPluginExecutedEventHandler(object sender, AutoCadPluginExecutedEventArgs e);

    public class AutoCadPluginCommandHandler : ICommand
    {
        public virtual void Execute(object parameter)
        {
            AutoCadPluginExecutedEventHandler autoCadPluginExecutedEvent = ExecutedCommand;
            AutoCadPluginExecutedEventArgs args = new AutoCadPluginExecutedEventArgs(this, parameter);

            if (autoCadPluginExecutedEvent != null)
            {
                autoCadPluginExecutedEvent(this, args);
            }
        }

        public virtual bool CanExecute(object parameter)
        {
            AutoCadPluginCanExecuteEventHandler autoCadPluginCanExecuteEvent = CanExecuteCommand;
            AutoCadPluginCanExecuteEventArgs args = new AutoCadPluginCanExecuteEventArgs(this, parameter);

            // With no subscriber the arguments keep their default, so CanExecute returns false.
            if (autoCadPluginCanExecuteEvent != null)
            {
                autoCadPluginCanExecuteEvent(this, args);
            }

            return args.CanExecute;
        }

        /// <summary>
        /// This class never raises the event, so it never tells command sources to re-query
        /// availability.
        /// </summary>
        public virtual event EventHandler CanExecuteChanged;

        public event AutoCadPluginCanExecuteEventHandler CanExecuteCommand;
        public event AutoCadPluginExecutedEventHandler ExecutedCommand;
    }
}
