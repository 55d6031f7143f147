// The example host: does the host application's part and no more. It reads test results from an
// XML file, gives the main dialog a configuration for each test in it, loads the plug-in and, once
// the dialog is shown, runs a check by handing the results over on a worker thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CatChecker.Library;
using CatChecker.Library.StateViewer;
using CatChecker.Library.CatCheckerDataSet;
using CatChecker.PluginBasisinfo;
using CatChecker.PluginLibrary;
using CatChecker.TestLibrary;
using CatChecker.UserInterface.Main;

namespace CatChecker.Example
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            XmlDocument document = new XmlDocument();
            document.Load(args[0]);
            XmlNodeList results = document.DocumentElement.SelectNodes("result");

            List<TestTierConfigurationEntry> configurations = new List<TestTierConfigurationEntry>();
            foreach (XmlElement result in results)
            {
                int id = int.Parse(result.GetAttribute("test"));
                if (!configurations.Exists(configuration => configuration.id == id))
                {
                    configurations.Add(new TestTierConfigurationEntry(id));
                }
            }
            mainDialog dialog = new mainDialog(configurations);

            IPlugin plugin = new Plugin();
            plugin.StateChanged += delegate(string name, state state)
            {
                Console.WriteLine(name + " changed to " + state);
            };
            Form frm = dialog;
            LoginItem loginItem = new LoginItem();
            plugin.Start(dialog, ref frm, ref loginItem);
            plugin.initUI();

            dialog.Shown += delegate
            {
                plugin.resetUI();
                Thread testRunner = new Thread(delegate()
                {
                    foreach (XmlElement result in results)
                    {
                        dialog.publishTestResult(int.Parse(result.GetAttribute("test")), readTestResult(result));
                    }
                    Console.WriteLine(plugin.name + ": " + plugin.state);
                });
                testRunner.IsBackground = true;
                testRunner.Start();
            };
            Application.Run(dialog);
        }

        /// <summary>
        /// A table without a key is itself the result data; otherwise the result data is a
        /// Hashtable of the keyed values and tables.
        /// </summary>
        private static TestResult readTestResult(XmlElement result)
        {
            Hashtable values = new Hashtable();
            object resultData = values;
            foreach (XmlElement child in result.SelectNodes("value|table"))
            {
                object value = child.InnerText;
                if (child.Name == "table")
                {
                    KeyValueDataTable table = new KeyValueDataTable();
                    foreach (XmlElement row in child.SelectNodes("row"))
                    {
                        table.Rows.Add(row.GetAttribute("key"), row.GetAttribute("value"));
                    }
                    value = table;
                }
                else if (child.GetAttribute("type") == "state")
                {
                    value = parseState(child.InnerText);
                }

                if (child.HasAttribute("key"))
                {
                    values[child.GetAttribute("key")] = value;
                }
                else
                {
                    resultData = value;
                }
            }
            return new TestResult(parseState(result.GetAttribute("state")), result.GetAttribute("message"), resultData);
        }

        private static state parseState(string text)
        {
            return (state)Enum.Parse(typeof(state), text);
        }
    }
}
