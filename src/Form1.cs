using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace RandomChoice
{
    /// <summary>
    /// The main window: the opened list in Program.MasterGridview, the rows drawn so far beside it.
    /// </summary>
    public class Form1 : Form
    {
        private readonly DataGridView findedGridview = new DataGridView { Dock = DockStyle.Right, Width = 300, AllowUserToAddRows = false };

        private readonly Random random = new Random();

        public Form1()
        {
            Text = "RandomChoice";
            Width = 800;
            Height = 500;
            Program.MasterGridview = new DataGridView { Dock = DockStyle.Fill };
            var menu = new ToolStrip();
            menu.Items.Add("Open", null, (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = "List (*.csv;*.xlsx)|*.csv;*.xlsx" })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        OpenList(dialog.FileName);
                }
            });
            menu.Items.Add("Choice", null, (s, e) => Choice());
            Controls.Add(Program.MasterGridview);
            Controls.Add(findedGridview);
            Controls.Add(menu);
        }

        public void OpenList(string fileName)
        {
            Program.BaseTable = CSVOpenFIle.OpenFile(fileName);
            Program.MasterGridview.DataSource = Program.BaseTable;
            Program.FindedData = Program.BaseTable?.Clone();
            findedGridview.DataSource = Program.FindedData;
        }

        /// <summary>
        /// Adds ChoiceCount rows of BaseTable (one with ChoiceOneByOne) to FindedData: the rows that
        /// FakeChoiceItem names by their first cell first, then those with the lowest random keys.
        /// Without DouplicateCoice a row already in FindedData is not drawn again.
        /// </summary>
        public void Choice()
        {
            if (Program.BaseTable == null)
                return;
            var named = Program.FakeChoiceItem?.Rows.Cast<DataRow>().Select(fake => fake[0].ToString()).ToList() ?? new List<string>();
            var drawn = Program.BaseTable.Rows.Cast<DataRow>()
                .Where(row => Program.DouplicateCoice || !Program.FindedData.Rows.Cast<DataRow>().Any(found => found.ItemArray.SequenceEqual(row.ItemArray)))
                .OrderBy(row => !named.Contains(row[0].ToString()))
                .ThenBy(row => random.Next(Program.ChoiceKey))
                .Take(Program.ChoiceOneByOne ? 1 : Program.ChoiceCount)
                .ToList();
            foreach (var row in drawn)
                Program.FindedData.ImportRow(row);
        }
    }
}
