// Stand-in for AutoCAD 2015 itself (acad.exe), the host that loads the plug-in. It registers itself as an
// installed AutoCAD 2015, loads the managed applications registered to load at start-up, makes its ribbon,
// prints the ribbon and the application menu, and then reads from standard input:
//   click TEXT   runs the ribbon button or menu item with that text
//   theme N      sets the system variable COLORTHEME
//   quit         quits AutoCAD
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using Microsoft.Win32;

namespace Autodesk.AutoCAD
{
    internal static class Program
    {
        public static void Main(string[] args)
        {
            RegistryKey profile = Registry.LocalMachine.CreateSubKey(@"Software\Autodesk\AutoCAD\R20.0\ACAD-E001:409");
            profile.SetValue("AcadLocation", AppDomain.CurrentDomain.BaseDirectory);
            RegistryKey applications = profile.CreateSubKey("Applications");

            ComponentManager.ApplicationMenu = new ApplicationMenu();
            List<IExtensionApplication> loaded = new List<IExtensionApplication>();
            foreach (string name in applications.GetSubKeyNames())
            {
                RegistryKey application = applications.OpenSubKey(name);
                if ((int) application.GetValue("MANAGED", 0) != 1 || ((int) application.GetValue("LOADCTRLS", 0) & 2) == 0)
                {
                    continue;
                }

                foreach (Type type in Assembly.LoadFrom((string) application.GetValue("LOADER")).GetExportedTypes())
                {
                    if (typeof(IExtensionApplication).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        IExtensionApplication extension = (IExtensionApplication) Activator.CreateInstance(type);
                        extension.Initialize();
                        loaded.Add(extension);
                    }
                }
            }
            ComponentManager.Ribbon = new RibbonControl();
            PrintUserInterface();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.StartsWith("click "))
                {
                    Click(line.Substring(6));
                }
                else if (line.StartsWith("theme "))
                {
                    Application.SetSystemVariable("COLORTHEME", int.Parse(line.Substring(6)));
                }
                else if (line == "quit")
                {
                    Application.Quit();
                    foreach (IExtensionApplication extension in loaded)
                    {
                        extension.Terminate();
                    }
                }
                PrintUserInterface();
                if (line == "quit")
                {
                    return;
                }
            }
        }

        private static void Click(string text)
        {
            List<RibbonItem> items = new List<RibbonItem>(ComponentManager.ApplicationMenu.Items);
            foreach (RibbonTab tab in ComponentManager.Ribbon.Tabs)
            {
                foreach (RibbonPanel panel in tab.Panels)
                {
                    items.AddRange(panel.Source.Items);
                }
            }

            for (int i = 0; i < items.Count; i++)
            {
                ApplicationMenuItem menuItem = items[i] as ApplicationMenuItem;
                if (menuItem != null)
                {
                    items.AddRange(menuItem.Items);
                }

                RibbonButton button = items[i] as RibbonButton;
                if (button != null && button.Text == text)
                {
                    if (button.CommandHandler.CanExecute(button.CommandParameter))
                    {
                        button.CommandHandler.Execute(button.CommandParameter);
                    }
                    else
                    {
                        Console.WriteLine(text + " can't run now");
                    }
                    return;
                }
            }
            Console.WriteLine("No " + text + " on the ribbon or the menu");
        }

        private static void PrintUserInterface()
        {
            Console.WriteLine("Ribbon:");
            foreach (RibbonTab tab in ComponentManager.Ribbon.Tabs)
            {
                Console.WriteLine("  Tab " + tab.Title + " (" + tab.Id + ")");
                foreach (RibbonPanel panel in tab.Panels)
                {
                    Console.WriteLine("    Panel " + panel.Source.Title);
                    foreach (RibbonItem item in panel.Source.Items)
                    {
                        Console.WriteLine(item is RibbonSeparator ? "      ----" : "      Button " + item.Text + ": " + item.Description);
                    }
                }
            }
            Console.WriteLine("Application menu:");
            PrintMenu(ComponentManager.ApplicationMenu.Items, "  ");
        }

        private static void PrintMenu(List<RibbonItem> items, string indent)
        {
            foreach (RibbonItem item in items)
            {
                Console.WriteLine(indent + item.Text + (item.Id == null ? "" : " (" + item.Id + ")"));
                ApplicationMenuItem menuItem = item as ApplicationMenuItem;
                if (menuItem != null)
                {
                    PrintMenu(menuItem.Items, indent + "  ");
                }
            }
        }
    }
}
