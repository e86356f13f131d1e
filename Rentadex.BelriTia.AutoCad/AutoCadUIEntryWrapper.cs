/*
 * A plain node of the element tree that the wrapper builds from native rows. It holds labels, icon
 * names, a command name and numeric key, and a separator flag. It also holds the parent's name as
 * text and as a resolved reference, plus a mutable child list. The name constructor fills the
 * display, short and command texts with the same value. The parameterless constructor leaves them
 * null, and the wrapper fills each field.
 */
using System.Collections.Generic;

namespace Rentadex.BelriTia.AutoCad
{
    public class AutoCadUIEntryWrapper : IAutoCadUIEntryWrapper
    {
        private string displayText;
        private string displayShortText;
        private string helpText;
        private string smallIcon;
        private string largeIcon;
        private string command;
        private bool hasSeperator;
        /// <summary>
        /// Zero unless set, which is also what the wrapper stores when the key text does not parse
        /// as an integer.
        /// </summary>
        private int commandKey = 0;
        /// <summary>
        /// The parent's DisplayText as it came from the native row; the wrapper resolves it to
        /// Parent through its dictionary.
        /// </summary>
        private string parentString;
        private IAutoCadUIEntryWrapper parent;
        private List<IAutoCadUIEntryWrapper> children;

        public AutoCadUIEntryWrapper(string name)
        {
            displayText = name;
            displayShortText = name;
            command = name;
            // With no parent the node counts as a root until one is assigned.
            parent = null;
            children = new List<IAutoCadUIEntryWrapper>();
        }

        public AutoCadUIEntryWrapper()
        {
            children = new List<IAutoCadUIEntryWrapper>();
        }

        public virtual string DisplayText
        {
            get
            {
                return displayText;
            }
            set
            {
                displayText = value;
            }
        }

        public virtual string DisplayShortText
        {
            get
            {
                return displayShortText;
            }
            set
            {
                displayShortText = value;
            }
        }

        public virtual string HelpText
        {
            get
            {
                return helpText;
            }
            set
            {
                helpText = value;
            }
        }

        public virtual string SmallIcon
        {
            get
            {
                return smallIcon;
            }
            set
            {
                smallIcon = value;
            }
        }

        public virtual string LargeIcon
        {
            get
            {
                return largeIcon;
            }
            set
            {
                largeIcon = value;
            }
        }

        public virtual string Command
        {
            get
            {
                return command;
            }
            set
            {
                command = value;
            }
        }

        /// <summary>
        /// Read by the ribbon builder to add a separator after this entry's button.
        /// </summary>
        public virtual bool HasSeparator
        {
            get
            {
                return hasSeperator;
            }
            set
            {
                hasSeperator = value;
            }
        }

        public virtual int CommandKey
        {
            get
            {
                return commandKey;
            }
            set
            {
                commandKey = value;
            }
        }

        public virtual string ParentString
        {
            get
            {
                return parentString;
            }
            set
            {
                parentString = value;
            }
        }

        public virtual IAutoCadUIEntryWrapper Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        /// <summary>
        /// Returns the live list, so the wrapper adds children to it directly. Both constructors
        /// create it, so it is never null.
        /// </summary>
        public virtual List<IAutoCadUIEntryWrapper> Children
        {
            get
            {
                return children;
            }
        }

    }
}
