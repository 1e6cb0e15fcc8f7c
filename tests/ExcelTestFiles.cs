/*
 * Builds input workbooks through the Excel interop types in a fresh temporary folder, sends
 * requests to an OfficeProxyCommunicatorServer and reads saved results back. Template chains the
 * helpers: NewWorkbook, AddSheet and Cell fill the model, then Save writes it and closes the book,
 * so callers receive only a path and later call Open to inspect what a request wrote. Key,
 * CellKey, Pages, Image and Table build the request parameters that Request passes to the server's
 * parameter writer before the request runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using TalteRo;

namespace Tests {
    /// <summary>
    /// Input workbooks built through the Excel stand-in's own API in a fresh temp folder; the
    /// requests made the way the host makes them; saved files reopened through the stand-in.
    /// </summary>
    static class ExcelTestFiles {
        public static string NewFolder() {
            // The GUID in "N" format has no dashes, so every call gets its own folder and tests
            // never share files.
            string folder = Path.Combine(Path.GetTempPath(), "xl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A new Application per workbook keeps books from separate tests out of one shared
        /// Workbooks list.
        /// </summary>
        public static Workbook NewWorkbook() { return new Application().Workbooks.Add(Type.Missing); }

        public static Workbook Open(string file) { return new Application().Workbooks.Open(file); }

        public static string Save(Workbook book, string folder, string name = "book.xlsx") {
            string file = Path.Combine(folder, name);
            // SaveAs sets the book's file name, and Close(false) then only removes the book from
            // its application without writing a second time.
            book.SaveAs(file, XlFileFormat.xlOpenXMLWorkbook);
            book.Close(false);
            return file;
        }

        public static Worksheet AddSheet(Workbook book, string name) {
            // The first call renames the empty Sheet1 that Workbooks.Add creates; later calls
            // append a sheet and rename it, e.g. the second sheet is first named Sheet2 by
            // UniqueName and then "Secret".
            Worksheet sheet = book.Worksheets.Count == 1 && book.Worksheets[1].Name == "Sheet1" && book.Worksheets[1].UsedRange.Count == 0
                ? book.Worksheets[1] : book.Worksheets.Add();
            sheet.Name = name;
            return sheet;
        }

        public static Range Cell(Worksheet sheet, int row, int column, object value) {
            Range cell = sheet.Cells[row, column];
            cell.Value = value;
            return cell;
        }

        public static string PngFile(string folder, int width, int height) {
            string file = Path.Combine(folder, "pic" + width + "x" + height + ".png");
            // The file name carries the size, so two pictures of the same size in one folder write
            // to the same file.
            using (var bitmap = new System.Drawing.Bitmap(width, height)) bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            return file;
        }

        /// <summary>
        /// Sheet "Report": value cells B2 ("AF Title", Arial 14 bold), C4:D4 merged ("AF Amount"),
        /// B6 holding the token, B8 in a hidden row, plain text in E2; a text box "AF Comment",
        /// a picture "AF Logo", a group "AF Pair" of two text boxes, a table "AF Sales" on F10:G12.
        /// Sheet "Secret" hidden, sheet "Empty" without content, sheet "Second" with A1 "AF Other".
        /// </summary>
        public static string Template(string folder) {
            Workbook book = NewWorkbook();
            Worksheet report = AddSheet(book, "Report");
            Range title = Cell(report, 2, 2, "AF Title");
            title.Font.Name = "Arial";
            title.Font.Size = 14;
            title.Font.Bold = true;
            Cell(report, 4, 3, "AF Amount");
            // Only C4 holds a value, so the merged area C4:D4 carries the text of its top-left
            // cell.
            report.Range[report.Cells[4, 3], report.Cells[4, 4]].Merge();
            Cell(report, 6, 2, "AF #skip");
            Cell(report, 8, 2, "AF Hidden");
            report.Cells[8, 1].EntireRow.Hidden = true;
            Cell(report, 2, 5, "plain text");
            Shape comment = report.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationUpward, 300, 60, 120, 45);
            comment.AlternativeText = "AF Comment";
            comment.TextFrame.Characters().Text = "note";
            Shape logo = report.Shapes.AddPicture(PngFile(folder, 8, 8), MsoTriState.msoFalse, MsoTriState.msoTrue, 30, 200, 60, 30);
            logo.AlternativeText = "AF Logo";
            Shape left = report.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 500, 300, 50, 20);
            Shape right = report.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 560, 300, 50, 20);
            left.AlternativeText = "AF Left";
            right.AlternativeText = "AF Right";
            // The group is made from the two text boxes after they exist and are named; its
            // alternative text is set on the group shape, not on its members.
            Shape pair = report.Shapes.Range(left.Name, right.Name).Group();
            pair.AlternativeText = "AF Pair";
            Cell(report, 10, 6, "AF Sales");
            Cell(report, 10, 7, "Qty");
            Cell(report, 11, 6, "old");
            // The table spans F10:G12: row 10 holds the headers, row 11 one data row and row 12
            // stays empty.
            report.ListObjects.Add(report.Range[report.Cells[10, 6], report.Cells[12, 7]]).TableStyle = "Striped";
            Worksheet secret = AddSheet(book, "Secret");
            Cell(secret, 1, 1, "AF Secret");
            // The value is set before hiding the sheet, so the hidden sheet still has content.
            secret.Visible = XlSheetVisibility.xlSheetHidden;
            AddSheet(book, "Empty");
            Cell(AddSheet(book, "Second"), 1, 1, "AF Other");
            // Sheets end up in the order Report, Secret, Empty, Second.
            return Save(book, folder, "template.xlsx");
        }

        public static OfficeProxyCommunicatorServer Request(string file, OfficeProxyCommunicator.eRequest request, Action<MsoIOBinaryWriter> parameters = null) {
            OfficeProxyCommunicatorServer server = new OfficeProxyCommunicatorServer(file);
            MsoIOBinaryWriter writer = server.OpenParameterWriter();
            // Parameters have to be written before PerformRequest; with no callback the request
            // runs with an empty parameter writer.
            if (parameters != null) parameters(writer);
            server.PerformRequest(request);
            return server;
        }

        public static MsoIOKey Key(MsoIOKey.Type type, float left, float top, float width, float height, int row = 0, int column = 0,
                                   MsoIOKey.Origin origin = MsoIOKey.Origin.PREDEFINED, MsoIOFont font = null, float rotation = 0, int zorder = 0) {
            return new MsoIOKey(type, left, top, width, height, rotation, row, column, zorder, null, false, origin, MsoIOKey.Orientation.HORIZONTAL, true, font);
        }

        // The key of the cell at row, column of a sheet with the stand-in's default geometry.
        public static MsoIOKey CellKey(int row, int column, MsoIOFont font = null) {
            // Each cell is 48 wide and 15 high from the top-left corner, e.g. row 4, column 3
            // gives left 96, top 45.
            return Key(MsoIOKey.Type.VAL, (column - 1) * 48, (row - 1) * 15, 48, 15, row, column, font: font);
        }

        public static MsoIOPages Pages(string sheet, params MsoIOPlaceholder[] placeholders) {
            MsoIOPages pages = new MsoIOPages();
            pages.addPage(new MsoIOPage(sheet, placeholders.ToList()));
            return pages;
        }

        // An opaque image of width x height pixels, shown at display size.
        public static MsoIOImageData Image(MsoIOKey key, int width, int height, int displayWidth, int displayHeight, string sheet, string reference) {
            // Four bytes per pixel, all 0xFF, so an 8 x 8 image carries 256 bytes.
            byte[] pixels = Enumerable.Repeat((byte)0xFF, width * height * 4).ToArray();
            return new MsoIOImageData(key, pixels, width, height, 4, displayWidth, displayHeight, sheet, reference);
        }

        public static MsoIOTableData Table(MsoIOKey key, string sheet, string title, string[] headers, params string[][] rows) {
            return new MsoIOTableData(key, headers.ToList(), rows.Select(r => r.ToList()).ToList(), title, sheet, "ref");
        }

        public static List<string> Row(Worksheet sheet, int row, int column, int count) {
            // Reads columns column to column + count - 1 of one row, e.g. row 10 from column 6
            // with count 2 gives F10 and G10; an empty cell becomes an empty string.
            return Enumerable.Range(column, count).Select(c => Convert.ToString(sheet.Cells[row, c].Value)).ToList();
        }
    }
}
