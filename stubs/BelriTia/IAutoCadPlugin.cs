// Stand-in for the BelriTia core's native add-in (IAutoCadPlugin in Rentadex.BelriTia.Common), which is
// not part of this project. It reads its UI entries from the file that BELRITIA_UI names, one a line:
// context|parent|display text|short text|help text|small icon|large icon|command|command key|separator
// Running a command prints it, in place of the core's work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Rentadex.BelriTia.Common
{
    public unsafe struct IAutoCadPlugin
    {
        private static List<string[]> entries = new List<string[]>();

        public static IAutoCadPlugin* Create()
        {
            return (IAutoCadPlugin*) Marshal.AllocHGlobal(sizeof(IAutoCadPlugin));
        }

        public static void Release(IAutoCadPlugin* plugin)
        {
            Marshal.FreeHGlobal((IntPtr) plugin);
        }

        public bool Initialize()
        {
            entries.Clear();
            string file = Environment.GetEnvironmentVariable("BELRITIA_UI");
            if (file == null || !File.Exists(file))
            {
                return false;
            }

            foreach (string line in File.ReadAllLines(file))
            {
                string[] fields = line.Split('|');
                if (fields.Length == 10)
                {
                    entries.Add(fields);
                }
            }
            return true;
        }

        public void Terminate()
        {
            entries.Clear();
        }

        public bool DisplayAppMenu()
        {
            return GetUIElements("Menu").Length > 0;
        }

        public bool DisplayRibbon()
        {
            return GetUIElements("Ribbon").Length > 0;
        }

        public string[][] GetUIElements(string context)
        {
            List<string[]> elements = new List<string[]>();
            foreach (string[] fields in entries)
            {
                if (fields[0] == context)
                {
                    string[] element = new string[9];
                    Array.Copy(fields, 1, element, 0, 9);
                    elements.Add(element);
                }
            }
            return elements.ToArray();
        }

        public bool CanExecuteCommand(int nr)
        {
            return Find(nr) != null;
        }

        public void ExecuteCommand(int nr)
        {
            string[] fields = Find(nr);
            if (fields != null)
            {
                Console.WriteLine("BelriTia command " + nr + ": " + fields[7]);
            }
        }

        private static string[] Find(int nr)
        {
            foreach (string[] fields in entries)
            {
                if (fields[8] == nr.ToString())
                {
                    return fields;
                }
            }
            return null;
        }
    }
}
