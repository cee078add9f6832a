/*
 * Loads a spreadsheet file into a DataTable whose first row gives the column names and whose later
 * rows become data rows. OpenFile reads the whole file into a memory stream, then picks the CSV or
 * XLSX parser by the path's extension, compared case-insensitively; any other extension yields
 * null. Both parsers build the columns from the first row before adding any data row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Data;


namespace RandomChoice
{
    public class CSVOpenFIle
    {
        public static DataTable OpenFile(string fileAddress)
        {
            // FileShare.ReadWrite lets the file be read while another program holds it open for
            // writing, and copying the bytes out gives the parsers a seekable stream of their own.
            using (var fs = File.Open(fileAddress, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                var st = new MemoryStream();
                fs.CopyTo(st);
                st.Position = 0;
                if (fileAddress.ToLower().EndsWith(".csv"))
                    return OpenFileCSV(st);
                if (fileAddress.ToLower().EndsWith(".xlsx"))
                    return OpenFileXLSX(st);

                return null;
            }
        }

        public static DataTable OpenFileCSV(Stream s) {
            var dt = new DataTable();

            // Rewinding lets the method take a stream at any position; disposing the reader at the
            // end also closes s.
            s.Position = 0;
            using (var sr = new StreamReader(s)) {
                while (!sr.EndOfStream) {
                    var l = sr.ReadLine();
                    if (l == null) continue;
                    // Every comma starts a new field, so "a,b," gives three fields, the last one
                    // empty.
                    var value = l.Split(new char[] { ',' }, StringSplitOptions.None);

                    // The first line read becomes the headings, a repeated one named "Col n". A later
                    // line with more fields than there are headings makes Rows.Add throw.
                    if (dt.Columns.Count == 0) {
                        if (value.Count() > 0) {
                            foreach (var va in value) {
                                dt.Columns.Add(dt.Columns.Contains(va) ? ("Col " + (dt.Columns.Count + 1).ToString()) : va);

                            }
                        }
                    } else
                        dt.Rows.Add(value);
                }
            }
            return dt;
        }


        public static DataTable OpenFileXLSX(Stream s)
        {
            var dt = new DataTable();

            using (var p = new OfficeOpenXml.ExcelPackage(s)) {
                var ws = p.Workbook.Worksheets[1];

                // Dimension is null when the worksheet has no cells, so an empty table with no
                // columns is returned.
                if (ws.Dimension == null)
                    return dt;
                // Anchoring the range at row 1, column 1 keeps the loop indices equal to worksheet
                // addresses, so leading empty rows or columns are read as well.
                var cell = ws.Cells[1, 1, ws.Dimension.End.Row, ws.Dimension.End.Column];

                var rows = cell.Rows;
                var cols = cell.Columns;

                for(int row = 1; row <= rows; row++) {

                    var lvalue = new List<Object>();
                    // Only the first worksheet row is taken as headings. An empty or repeated
                    // heading cell is named "Col n", for example "Col 3".
                    bool skipLine = (dt.Columns.Count == 0);
                    for(int col = 1; col <= cols; col++) {
                        var value = cell[row, col].Value;
                        if(skipLine) {
                            dt.Columns.Add((value == null || value == DBNull.Value || dt.Columns.Contains(value.ToString())) ? ("Col " + col.ToString()) : value.ToString());
                        }
                        else {
                            lvalue.Add(value);
                        }
                    }

                    if (!skipLine)
                        dt.Rows.Add(lvalue.ToArray());
                }
            }


            return dt;
        }
    }
}
