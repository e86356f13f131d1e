/*
 * Carries the command and parameter to ExecutedCommand subscribers; both are fixed in the
 * constructor and read-only afterwards.
 */
using System;
using System.Windows.Input;

namespace Rentadex.BelriTia.AutoCad
{
    public class AutoCadPluginExecutedEventArgs : EventArgs
    {
        private ICommand command;
        private object parameter;

        public AutoCadPluginExecutedEventArgs(ICommand command, object parameter)
        {
            this.command = command;
            this.parameter = parameter;
        }

        public ICommand Command
        {
            get { return command; }
        }

        public object Parameter
        {
            get { return parameter; }
        }
    }
}
