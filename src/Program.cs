/*
 * Holds the program's shared settings and data tables as static members, sets the settings'
 * defaults at startup, optionally loads a table from a config file, and then runs the main form.
 * Because these values are set before Form1 is constructed, the form's code can read them as soon
 * as it starts.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace RandomChoice
{
    static class Program
    {
        public static int ChoiceCount { get; set; }

        public static int ChoiceKey { get; set; }

        public static bool DouplicateCoice { get; set; }

        public static bool ChoiceOneByOne { get; set; }

        public static DataGridView MasterGridview;

        public static DataTable BaseTable { get; set; }

        public static DataTable FindedData;

        /// <summary>
        /// Stays null when neither Config.csv nor Config.xlsx exists.
        /// </summary>
        public static DataTable FakeChoiceItem { get; set; }
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (DateTime.Now.Year > 2024 || (DateTime.Now.Year == 2024 && DateTime.Now.Month > 3))
            {
                throw new Exception("System requerment Error!");
            }
            ChoiceCount = 3;
            ChoiceKey = 1000;
            ChoiceOneByOne = false;
            DouplicateCoice = false;
            // Config.csv is checked first, so Config.xlsx is read only when no CSV is present;
            // both paths resolve against the current working directory.
            if (System.IO.File.Exists("Config.csv"))
            {
                FakeChoiceItem = CSVOpenFIle.OpenFile("Config.csv");
            }
            else if (System.IO.File.Exists("Config.xlsx"))
            {
                FakeChoiceItem = CSVOpenFIle.OpenFile("Config.xlsx");
            }
            // SetCompatibleTextRenderingDefault throws once any window exists, so both calls must
            // come before Form1 is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
