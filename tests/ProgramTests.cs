/*
 * Exercises the list loading and drawing through Program's static fields, which every test sets
 * itself because each new Form1 and each OpenList overwrites them. Lists are written to temporary
 * files and loaded through Form1.OpenList, which hands them to CSVOpenFIle.OpenFile and binds the
 * result to the grids. The Choice tests then read FindedData to see which rows were drawn and in
 * what order.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using OfficeOpenXml;
using Xunit;

namespace RandomChoice
{
    /// <summary>
    /// One class, so that the tests that set Program's static state never run in parallel.
    /// </summary>
    public class ProgramTests
    {
        static string ListFile(string extension, string text)
        {
            // The name returned by GetTempFileName gets a new extension, so WriteAllText creates a
            // second file, and the extension decides how OpenFile reads it.
            var fileName = Path.GetTempFileName() + extension;
            File.WriteAllText(fileName, text);
            return fileName;
        }

        static Form1 OpenList(string text)
        {
            var form = new Form1();
            form.OpenList(ListFile(".csv", text));
            return form;
        }

        [Fact]
        public void MainStopsAtTheExpiryCheck()
        {
            var main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Invoke wraps whatever Main throws, so the message is checked on the inner exception.
            var thrown = Assert.Throws<TargetInvocationException>(() => main.Invoke(null, null));
            Assert.Equal("System requerment Error!", thrown.InnerException.Message);
        }

        [Fact]
        public void OpensCsvIntoTheGrid()
        {
            var fileName = ListFile(".csv", "Name,Class\nAnn,1\nBob,2");
            // Another handle keeps the file open for writing and shares it only for reading, so
            // the load must still succeed while that handle is held.
            using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read)) // open in a spreadsheet program
                new Form1().OpenList(fileName);
            Assert.Same(Program.BaseTable, Program.MasterGridview.DataSource);
            Assert.Equal(new[] { "Name", "Class" }, Program.BaseTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "Bob", "2" }, Program.BaseTable.Rows[1].ItemArray);
        }

        [Fact]
        public void OpensTheFirstSheetOfXlsx()
        {
            var fileName = Path.GetTempFileName() + ".xlsx";
            using (var package = new ExcelPackage(new FileInfo(fileName)))
            {
                var sheet = package.Workbook.Worksheets.Add("List");
                sheet.Cells[1, 1].Value = "Name";
                sheet.Cells[1, 3].Value = "Class";
                sheet.Cells[2, 1].Value = "Ann";
                sheet.Cells[2, 3].Value = 1.0;
                package.Workbook.Worksheets.Add("Other").Cells[1, 1].Value = "Other";
                package.Save();
            }
            new Form1().OpenList(fileName);
            // The empty second header cell is named by its position, and the second sheet is not
            // read.
            Assert.Equal(new[] { "Name", "Col 2", "Class" }, Program.BaseTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The numeric cell 1.0 comes back as the string "1", and the empty cell comes back as
            // DBNull.
            Assert.Equal(new object[] { "Ann", DBNull.Value, "1" }, Program.BaseTable.Rows.Cast<DataRow>().Single().ItemArray);
        }

        [Fact]
        public void OtherFileTypesGiveNull()
        {
            Assert.Null(CSVOpenFIle.OpenFile(ListFile(".txt", "Name\nAnn")));
        }

        static string[] Drawn()
        {
            return Program.FindedData.Rows.Cast<DataRow>().Select(row => (string)row[0]).ToArray();
        }

        [Fact]
        public void ChoiceTakesTheNamedRowFirstAndNoRowTwice()
        {
            Program.ChoiceCount = 3;
            // With a ChoiceKey of 1, random.Next(1) is always 0, so the stable OrderBy keeps the
            // list's order after the named row.
            Program.ChoiceKey = 1; // every key 0: the list's order, but for the named row
            Program.ChoiceOneByOne = false;
            Program.DouplicateCoice = false;
            Program.FakeChoiceItem = CSVOpenFIle.OpenFile(ListFile(".csv", "Name\nEve"));
            Program.BaseTable = null;
            // With no BaseTable loaded, Choice returns without touching FindedData.
            new Form1().Choice();
            var form = OpenList("Name\nAnn\nBob\nCid\nDan\nEve");
            form.Choice();
            Assert.Equal(new[] { "Eve", "Ann", "Bob" }, Drawn());
            form.Choice();
            // The second call adds Cid and Dan, the only rows left, and the third call finds
            // nothing new to add.
            form.Choice();
            Assert.Equal(new[] { "Eve", "Ann", "Bob", "Cid", "Dan" }, Drawn());
        }

        [Fact]
        public void ChoiceOneByOneMayDrawARowAgain()
        {
            Program.ChoiceKey = 1;
            Program.ChoiceOneByOne = true;
            Program.DouplicateCoice = true;
            Program.FakeChoiceItem = null;
            var form = OpenList("Name\nAnn\nBob");
            form.Choice();
            form.Choice();
            // With duplicates allowed and every key 0, Ann sorts first each time.
            Assert.Equal(new[] { "Ann", "Ann" }, Drawn());
        }
    }
}
