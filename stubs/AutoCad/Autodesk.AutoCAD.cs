// Stand-in for the parts of the AutoCAD 2015 .NET API (acmgd, accoremgd) that the plug-in uses.
// AutoCAD itself is not rebuilt: these hold what the plug-in sets and raise its events.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void SystemVariableChangedEventHandler(object sender, SystemVariableChangedEventArgs e);

    public class SystemVariableChangedEventArgs : EventArgs
    {
        public SystemVariableChangedEventArgs(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        private static Dictionary<string, object> variables = new Dictionary<string, object>();

        public static event EventHandler QuitWillStart;
        public static event SystemVariableChangedEventHandler SystemVariableChanged;

        public static object GetSystemVariable(string name)
        {
            object value;
            variables.TryGetValue(name, out value);
            return value;
        }

        public static void SetSystemVariable(string name, object value)
        {
            variables[name] = value;
            SystemVariableChangedEventHandler handler = SystemVariableChanged;
            if (handler != null)
            {
                handler(null, new SystemVariableChangedEventArgs(name));
            }
        }

        public static void Quit()
        {
            EventHandler handler = QuitWillStart;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }
    }
}
