// Stand-in for the Syncfusion library's XlsIO: the members that Form1 calls, handing the
// spreadsheet work to ClosedXML.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    /// <summary>
    /// Backs each workbook with a ClosedXML workbook, which the engine keeps and disposes along
    /// with itself. DefaultVersion is only stored and changes nothing, whereas in XlsIO it sets the
    /// file format of the workbooks created.
    /// </summary>
    public enum ExcelVersion { Excel2016 }

    public interface IApplication
    {
        ExcelVersion DefaultVersion { get; set; }
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        IWorkbook Create(int numberOfSheets);
    }

    public interface IWorkbook
    {
        IList<IWorksheet> Worksheets { get; }
        void SaveAs(Stream stream);
    }

    public interface IWorksheet
    {
        void ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn);
    }

    public class ExcelEngine : IDisposable, IApplication, IWorkbooks
    {
        private readonly List<XLWorkbook> books = new List<XLWorkbook>();

        public IApplication Excel => this;
        public ExcelVersion DefaultVersion { get; set; }
        public IWorkbooks Workbooks => this;

        public IWorkbook Create(int numberOfSheets)
        {
            XLWorkbook book = new XLWorkbook();
            books.Add(book);
            for (int i = 1; i <= numberOfSheets; i++)
            {
                book.Worksheets.Add("Sheet" + i);
            }
            return new Workbook(book);
        }

        public void Dispose()
        {
            books.ForEach(book => book.Dispose());
        }

        private class Workbook : IWorkbook
        {
            private readonly XLWorkbook book;

            public Workbook(XLWorkbook book)
            {
                this.book = book;
                Worksheets = book.Worksheets.Select(sheet => (IWorksheet)new Worksheet(sheet)).ToList();
            }

            public IList<IWorksheet> Worksheets { get; }

            public void SaveAs(Stream stream) => book.SaveAs(stream);
        }

        private class Worksheet : IWorksheet
        {
            private readonly IXLWorksheet sheet;

            public Worksheet(IXLWorksheet sheet) => this.sheet = sheet;

            /// <summary>Writes the column names (when asked) and then every row, from the given cell on.</summary>
            public void ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn)
            {
                int row = firstRow;
                if (isFieldNameShown)
                {
                    for (int c = 0; c < dataTable.Columns.Count; c++)
                    {
                        sheet.Cell(row, firstColumn + c).SetValue(dataTable.Columns[c].ColumnName);
                    }
                    row++;
                }
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    for (int c = 0; c < dataTable.Columns.Count; c++)
                    {
                        sheet.Cell(row, firstColumn + c).SetValue(dataRow[c]);
                    }
                    row++;
                }
            }
        }
    }
}
