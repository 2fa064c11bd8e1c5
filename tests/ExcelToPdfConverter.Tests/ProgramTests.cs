/*
 * Runs the converter program in-process and checks its console output, the PDF it writes and its
 * daily log. Run invokes the assembly's entry point after moving into a fresh temporary directory,
 * so the relative out.pdf and Logs paths read afterwards by PdfText and LogText belong to that
 * run; those helpers must follow Run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UglyToad.PdfPig;
using Xunit;

namespace ExcelToPdfConverter.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Console output is redirected to a StringWriter before the entry point runs and is
        /// returned as one string.
        /// </summary>
        static string Run(params string[] args)
        {
            Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Assembly.Load("ExcelToPdfConverter").EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        /// <summary>
        /// Data files are found beside the test assembly because the current directory changes on
        /// every Run.
        /// </summary>
        static string Data(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "data", name);
        }

        static string PdfText()
        {
            using (PdfDocument pdf = PdfDocument.Open("out.pdf"))
            {
                return string.Join("\n", pdf.GetPages().Select(page => page.Text));
            }
        }

        /// <summary>
        /// The log name carries today's date in yyyyMMdd form, under Logs in the current directory.
        /// </summary>
        static string LogText()
        {
            return File.ReadAllText(Path.Combine("Logs", "Log_" + DateTime.Today.ToString("yyyyMMdd") + ".log"));
        }

        [Fact]
        public void ConvertsWorkbookAndLogsEachStep()
        {
            string output = Run(Data("sales.xlsx"), "out.pdf");

            Assert.Contains("Document... Converted!", output);
            string text = PdfText();
            Assert.Contains("South", text);
            Assert.Contains("Checked by Kim", text);
            string log = LogText();
            Assert.Contains("변환시작", log);
            Assert.Contains("파일변환 성공", log);
            // The start message must appear before the success message; the whole log is passed so
            // a failure shows it.
            Assert.True(log.IndexOf("변환시작") < log.IndexOf("파일변환 성공"), log);
        }

        [Fact]
        public void ConvertsProtectedWorkbookWithPassword()
        {
            Run(Data("secret.xlsx"), "out.pdf", "1234");

            Assert.Contains("Checked by Kim", PdfText());
        }

        [Fact]
        public void WrongPasswordIsLoggedAndWritesNoPdf()
        {
            Run(Data("secret.xlsx"), "out.pdf", "0000");

            // With the wrong password no PDF may be created at all.
            Assert.False(File.Exists("out.pdf"));
            Assert.Contains("예외발생", LogText());
        }

        [Fact]
        public void OneArgumentPrintsUsage()
        {
            Assert.Contains("매개변수가 부족합니다", Run("sales.xlsx"));
        }
    }
}
