/*
 * Carries a command and its parameter to CanExecuteCommand subscribers, who answer by setting
 * CanExecute. It starts false, so an unanswered query reports the command as unavailable.
 */
using System;
using System.Windows.Input;

namespace Rentadex.BelriTia.AutoCad
{
    public class AutoCadPluginCanExecuteEventArgs : EventArgs
    {
        private ICommand command;
        private object parameter;
        private bool canExecute;

        public AutoCadPluginCanExecuteEventArgs(ICommand command, object parameter)
        {
            this.command = command;
            this.parameter = parameter;
            canExecute = false;
        }

        public ICommand Command
        {
            get { return command; }
        }

        public object Parameter
        {
            get { return parameter; }
        }

        /// <summary>
        /// Settable so a handler can write its answer into the same object the raiser reads
        /// afterwards.
        /// </summary>
        public bool CanExecute
        {
            get { return canExecute; }
            set { canExecute = value; }
        }
    }
}
