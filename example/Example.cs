/*
 * Makes a one-sheet workbook and a one-slide presentation when they are missing. It then sends a
 * sheet-name request for the workbook and prints the names that come back. Next it loads the
 * presentation's template pages and prints each page's name and placeholder count. On the Excel
 * side the parameter is written before PerformRequest and the answer is read after it; the
 * PowerPoint side gets every page from one loadTemplate call, and any errors it collected are
 * printed last.
 */
using System;
using System.IO;
using TalteRo;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Example {
    /// <summary>
    /// Plays the host's part: one Excel request through OfficeProxyCommunicatorServer and one
    /// PowerPoint request through PowerPointProxy, each answered by AFReportMSOffice.exe over the
    /// pipe. A file named on the command line that does not exist is first made through the Office
    /// stand-in.
    /// </summary>
    static class Program {
        static void Main(string[] args) {
            // Relative names resolve against the current directory, so the full path is what gets
            // printed and passed on; the defaults apply when fewer than one or two arguments are
            // given.
            string workbook = Path.GetFullPath(args.Length > 0 ? args[0] : "example.xlsx");
            string presentation = Path.GetFullPath(args.Length > 1 ? args[1] : "example.pptx");
            if (!File.Exists(workbook)) {
                Excel.Workbook book = new Excel.Application().Workbooks.Add(Type.Missing);
                // Worksheets is indexed from 1, and a workbook from Workbooks.Add has at least
                // this first sheet.
                Excel.Worksheet sheet = book.Worksheets[1];
                sheet.Name = "Sales";
                // A1 of the new sheet gets a fixed text before the book is saved in the Open XML
                // workbook format.
                sheet.Cells[1, 1].Value = "AF Sales!B2";
                book.SaveAs(workbook, Excel.XlFileFormat.xlOpenXMLWorkbook);
                book.Close(false);
            }
            if (!File.Exists(presentation)) {
                PowerPoint.Presentation ppt = new PowerPoint.Application().Presentations.Add(Microsoft.Office.Core.MsoTriState.msoFalse);
                // A custom layout is added to the slide master at index 1 and used for the slide
                // placed first.
                PowerPoint.Slide slide = ppt.Slides.AddSlide(1, ppt.SlideMaster.CustomLayouts.Add(1));
                slide.Name = "Summary";
                // The text box is named, not filled, at 10,10 with size 200 by 40.
                slide.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 40).Name = "Total";
                ppt.SaveAs(presentation, PowerPoint.PpSaveAsFileType.ppSaveAsOpenXMLPresentation, Microsoft.Office.Core.MsoTriState.msoFalse);
            }

            OfficeProxyCommunicatorServer excel = new OfficeProxyCommunicatorServer(workbook);
            // The parameter is written first, then the request is performed and the string list is
            // read from the same object.
            excel.OpenParameterWriter().WriteBool(false);
            excel.PerformRequest(OfficeProxyCommunicator.eRequest.Excel_getSheetNames);
            Console.WriteLine("Excel sheets of " + workbook + ": " + string.Join(", ", excel.ExtractRawStringList()));

            MsoIOPages pages = new PowerPointProxy(presentation).loadTemplate("MP");
            foreach (MsoIOPage page in pages.getPages()) {
                Console.WriteLine("PowerPoint page of " + presentation + ": " + page.name() + " with " + page.placeholders().Count + " placeholder(s)");
            }
            // The error text is printed only when the pages report having errors.
            if (pages.hasErrors()) { Console.WriteLine("Errors: " + pages.errors()); }
        }
    }
}
