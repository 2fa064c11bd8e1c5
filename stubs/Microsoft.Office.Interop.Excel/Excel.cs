// Stands in for Microsoft Excel and its interop assembly: reads workbooks with ExcelDataReader
// and writes PDFs with iTextSharp.LGPLv2.Core.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ExcelDataReader;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFixedFormatType
    {
        xlTypePDF = 0
    }

    public class Application
    {
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();

        /// <summary>
        /// Quit does nothing in this stub, while Excel's Quit exits the application.
        /// </summary>
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename, bool ReadOnly, string Password)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Workbook workbook = new Workbook();
            using (FileStream stream = File.OpenRead(Filename))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream, new ExcelReaderConfiguration { Password = Password }))
            {
                do
                {
                    workbook.Lines.Add(reader.Name);
                    while (reader.Read())
                    {
                        string[] cells = new string[reader.FieldCount];
                        for (int i = 0; i < cells.Length; i++)
                        {
                            cells[i] = Convert.ToString(reader.GetValue(i));
                        }
                        workbook.Lines.Add(string.Join(" ", cells));
                    }
                }
                while (reader.NextResult());
            }
            return workbook;
        }
    }

    public class Workbook
    {
        internal List<string> Lines { get; } = new List<string>();

        /// <summary>
        /// Writes each sheet name and each row's cell texts joined by spaces as plain paragraphs,
        /// whereas Excel renders the sheets' layout.
        /// </summary>
        public void ExportAsFixedFormat(XlFixedFormatType Type, string Filename)
        {
            Document document = new Document();
            PdfWriter.GetInstance(document, new FileStream(Filename, FileMode.Create));
            document.Open();
            foreach (string line in Lines)
            {
                document.Add(new Paragraph(line));
            }
            document.Close();
        }

        public void Close()
        {
        }
    }
}
