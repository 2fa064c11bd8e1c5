/*
 * Converts an Excel workbook to PDF by driving Excel through COM interop. Main reads the source
 * path, output path and optional password from the command line and hands them to Convert. Convert
 * opens the workbook read-only in a hidden Excel instance, exports it as PDF and quits Excel. Log
 * appends timestamped lines to a per-day file under a Logs folder in the current directory, and is
 * called after each step and on failure.
 */
using System;

namespace ExcelToPdfConverter
{
    using Microsoft.Office.Interop.Excel;
    using System.IO;

    class Program
    {
        static void Main(string[] args)
        {
            string temp = "";
            string excelfilepath = @"D:\Test\Test.xlsx";
            string pdfpath = @"D:\Test\Test.pdf";
            string password = "";

            // With three arguments the third is the workbook password; with two the password stays
            // empty, and any other count only prints usage and converts nothing.
            if (args.Length == 3)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    Console.WriteLine("Arg[{0}] = [{1}]", i, args[i]);
                    temp += args[i] + " ";
                }

                excelfilepath = args[0];
                pdfpath = args[1];
                password = args[2];

                Convert(excelfilepath, pdfpath, password);
            }
            else if(args.Length == 2)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    Console.WriteLine("Arg[{0}] = [{1}]", i, args[i]);
                    temp += args[i] + " ";
                }

                excelfilepath = args[0];
                pdfpath = args[1];

                Log("소스파일: " + args[0] + ", 출력파일: " + args[1] + " 변환시작");
                Convert(excelfilepath, pdfpath, password);
            }
            else
            {
                Console.WriteLine( "매개변수가 부족합니다. ExcelToPdfConverter excel파일경로 pdf파일경로");
            }
        }

        public static void Convert(string excelLocation, string outputLocation, string password)
        {

            Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
            xlApp.Visible = false;
            // With the window hidden and alerts suppressed, Excel shows no dialogs that would
            // block an unattended run.
            xlApp.DisplayAlerts = false;

            try
            {
                //Open excel workbook
                Workbook xlWorkBook = xlApp.Workbooks.Open(excelLocation, ReadOnly: true, Password: password);
                Log(excelLocation + " 파일읽기 성공");

                //Save file in pdf format
                xlWorkBook.ExportAsFixedFormat(Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF, outputLocation);
                Log(outputLocation + " 파일변환 성공");

                xlWorkBook.Close();

                Console.WriteLine("Document... Converted!");
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                Log("예외발생: " + exception.Message);
            }

            // Quit is outside the try, so Excel is told to exit whether or not the conversion
            // succeeded.
            xlApp.Quit();
        }

        public static void Log(string str)
        {
            string logDirectoryPath = Path.Combine(Environment.CurrentDirectory, "Logs");   // Log 남길 경로
            // The yyyyMMdd stamp gives one file per calendar day, named Log_ followed by eight
            // digits.
            string logFilePath = Path.Combine(logDirectoryPath, "Log_" + DateTime.Today.ToString("yyyyMMdd") + ".log");  // Log 파일
            DirectoryInfo logDirectory = new DirectoryInfo(logDirectoryPath);   // Log 폴더 체크
            FileInfo logFileInfo = new FileInfo(logFilePath);   // Log 파일 체크

            // The empty catch swallows logging errors, so a failed write never stops the
            // conversion.
            try
            {
                if (!logDirectory.Exists)  // Log 폴더가 없을 시
                {
                    Directory.CreateDirectory(logDirectoryPath);     // Log 폴더 신규 생성
                }

                string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string logMessage = string.Format("{0}: \t{1}", now, str);

                // A missing file is created, otherwise AppendText writes at its end, so each call
                // adds exactly one line.
                if (!logFileInfo.Exists)   // Log 파일이 없을 시
                {
                    using (StreamWriter sw = new StreamWriter(logFilePath))   // Log 파일 생성
                    {
                        sw.WriteLine(logMessage);
                        sw.Close();
                    }
                }
                else
                {
                    using (System.IO.StreamWriter file = System.IO.File.AppendText(logFilePath))  // Log 파일 쓰기
                    {
                        file.WriteLine(logMessage);
                        file.Close();
                    }
                }
            }
            catch
            {
            }
        }
    }
}
