/*
 * Runs each Excel request through Request against a workbook from Template or NewWorkbook, then
 * checks the answer and reopens the saved file with Open to see what the job wrote. Each test
 * starts in its own NewFolder, so no test sees another's file. The shared keys describe
 * placeholders of the Report sheet. The assertions show that sheet has cells 48 wide and 15 high
 * with row 8 hidden, so a key's row and column follow from its left and top. The last group of
 * tests covers the rules the jobs rest on: splitting a number from its unit, reading references
 * and skipping those holding the token, and reporting a sheet that does not exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using TalteRo;
using Xunit;
using static Tests.ExcelTestFiles;
using R = TalteRo.OfficeProxyCommunicator.eRequest;

namespace Tests {
    /// <summary>
    /// Every Excel job end to end: OfficeProxyCommunicatorServer -> AFReportMSOffice.exe ->
    /// ExcelRequestHandler -> the Excel stand-in, then the answer and the saved file.
    /// </summary>
    public class ExcelJobsTests {
        /// <summary>
        /// Passed to loadTemplate. A reference holding it is left out, as 'X#' is in the legacy
        /// test.
        /// </summary>
        const string Token = "#";
        /// <summary>
        /// Arguments are type, left, top, width and height, then row and column for the table key.
        /// SalesKey's row 10 and column 6 are the F10 cell the table checks below start at.
        /// </summary>
        static readonly MsoIOKey CommentKey = Key(MsoIOKey.Type.TXT, 300, 60, 120, 45);
        static readonly MsoIOKey LogoKey = Key(MsoIOKey.Type.IMG, 30, 200, 60, 30);
        static readonly MsoIOKey LeftKey = Key(MsoIOKey.Type.IMG, 500, 300, 50, 20);
        static readonly MsoIOKey SalesKey = Key(MsoIOKey.Type.TAB, 240, 120, 96, 45, 10, 6);

        /// <summary>
        /// Single fails the check when no shape, or more than one, carries the text. So it also
        /// proves a job neither lost nor duplicated the shape.
        /// </summary>
        static Shape ShapeByAlt(Worksheet sheet, string alt) {
            return sheet.Shapes.Cast<Shape>().Single(s => s.AlternativeText == alt);
        }

        /// <summary>
        /// The legacy flag is written after the token, and the answer is read back as pages.
        /// </summary>
        static MsoIOPages LoadTemplate(string file, string token, bool legacy) {
            return Request(file, R.Excel_loadTemplate, w => { w.WriteString(token); w.WriteBool(legacy); }).ExtractPages();
        }

        [Fact]
        public void GetSheetNames_ListsTheVisibleSheetsInOrder() {
            string file = Template(NewFolder());
            // Secret, which sits between Report and Empty in the workbook, must not appear.
            List<string> names = Request(file, R.Excel_getSheetNames, w => w.WriteBool(false)).ExtractRawStringList();
            // An empty sheet still has a content area (A1:AD45), so it is listed too.
            Assert.Equal(new[] { "Report", "Empty", "Second" }, names);
        }

        [Fact]
        public void LoadTemplate_GivesThePlaceholdersOfEachVisibleSheet() {
            string file = Template(NewFolder());
            MsoIOPages pages = LoadTemplate(file, Token, false);

            Assert.Equal(new[] { "Report", "Empty", "Second" }, pages.getPages().Select(p => p.name()));
            List<MsoIOPlaceholder> report = pages.getPages()[0].placeholders();
            // Pair is a group (GPB) whose items Left and Right come back as its children rather
            // than as placeholders of the page.
            Assert.Equal(new[] { "Title", "Amount", "Comment", "Logo", "Pair", "Sales" }, report.Select(p => p.reference()));
            Assert.Equal("VAL VAL TXT IMG GPB TAB", string.Join(" ", report.Select(p => p.key().type())));

            MsoIOKey title = report[0].key();
            // B2 starts one column width and one row height from the origin and is itself 48 by
            // 15, matching the A1 measure in GetCellDimension below.
            Assert.Equal(new float[] { 48, 15, 48, 15 }, new[] { title.left(), title.top(), title.width(), title.height() });
            Assert.Equal(new[] { 2, 2 }, new[] { title.row(), title.column() });
            Assert.Equal("Arial", title.font().name());
            Assert.Equal(14f, title.font().size());
            Assert.True(title.font().bold());
            // Two merged 48-wide columns give 96.
            Assert.Equal(96f, report[1].key().width());   // C4:D4 merged

            MsoIOKey comment = report[2].key();
            Assert.Equal(new float[] { 300, 60, 120, 45 }, new[] { comment.left(), comment.top(), comment.width(), comment.height() });
            // 300 / 48 = 6.25 puts the comment in column 7, and 60 / 15 = 4 puts it in row 5.
            Assert.Equal(new[] { 5, 7, 1 }, new[] { comment.row(), comment.column(), comment.zorder() });
            Assert.Equal(MsoIOKey.Orientation.UPWARD, comment.orientation());
            // Logo's top of 200 would fall in row 14 if each row were 15 high. Hidden row 8 takes
            // no height, so rows 9 to 15 end at 120, 135 and so on up to 210, and 200 lands in row
            // 15.
            Assert.Equal(new[] { 15, 1 }, new[] { report[3].key().row(), report[3].key().column() });   // row 8 is hidden
            Assert.Equal(new[] { "Left", "Right" }, report[4].children().Select(c => c.reference()));
            Assert.All(report[4].children(), c => Assert.Same(report[4], c.parent()));
            MsoIOKey sales = report[5].key();
            Assert.Equal(new float[] { 240, 120, 96, 45 }, new[] { sales.left(), sales.top(), sales.width(), sales.height() });
            // Top 120 is where row 10 begins: rows 1 to 7 end at 105 and row 9 ends at 120.
            Assert.Equal(new[] { 10, 6 }, new[] { sales.row(), sales.column() });

            // Empty is still a page, just without placeholders. Second holds only its 'Other'
            // cell.
            Assert.Empty(pages.getPages()[1].placeholders());
            Assert.Equal("Other", pages.getPages()[2].placeholders().Single().reference());
            // Null rather than an empty list when nothing went wrong.
            Assert.Null(pages.errors());
        }

        [Fact]
        public void GenerateExcelSheets_CopiesBaseSheetsUnderTheGeneratedNames() {
            string file = Template(NewFolder());
            string error = Request(file, R.Excel_generateExcelSheets, w => {
                // The count of sheets comes first. Then, for each sheet: the base sheet, the new
                // name, and the keys to mark on the copy.
                w.WriteInt(2);
                foreach (string name in new[] { "Jan", "Feb" }) {
                    w.WriteString("Report");
                    w.WriteString(name);
                    w.WriteList(new List<MsoIOKey> { CommentKey, SalesKey });
                }
            }).ExtractRawString();

            Assert.Null(error);
            Workbook book = Open(file);
            // Report itself is gone: Jan and Feb take its place ahead of Secret.
            Assert.Equal(new[] { "Jan", "Feb", "Secret", "Empty", "Second" }, book.Worksheets.Cast<Worksheet>().Select(s => s.Name));
            foreach (string name in new[] { "Jan", "Feb" }) {
                Worksheet sheet = book.Worksheets[name];
                // The copy's text box keeps the template text 'note', but its alternative text
                // becomes the prefix plus the key's string. The table's top-left cell F10 gets the
                // same. Title, not in the key list, keeps its old reference.
                Assert.Equal("note", ShapeByAlt(sheet, "AF " + CommentKey.str()).TextFrame.Characters().Text);
                Assert.Equal("AF " + SalesKey.str(), sheet.Cells[10, 6].Value);
                Assert.Equal("AF Title", sheet.Cells[2, 2].Value);
            }
        }

        [Fact]
        public void WriteGeneratedReportValuesInExcelFile_WritesCellsAndTextsAndKeepsTheView() {
            string file = Template(NewFolder());
            Application app = new Application();
            Workbook template = app.Workbooks.Open(file);
            // The view is set and saved on the template first, so the check at the end shows the
            // job keeps it.
            template.Worksheets["Report"].Select();
            app.ActiveWindow.View = XlWindowView.xlPageBreakPreview;
            template.Close(true);

            MsoIOFont big = new MsoIOFont("Verdana", 16, 255, false, true, true, false, false, false, false, 0);
            MsoIOKey dynamicBox = Key(MsoIOKey.Type.TXT, 96, 192, 128, 64, origin: MsoIOKey.Origin.DYNAMIC, font: big, rotation: 30);
            MsoIOPages pages = Pages("Report",
                new MsoIOPlaceholder(CellKey(2, 2, big), "Title", "Quarterly"),
                new MsoIOPlaceholder(CellKey(4, 3), "Amount", "12.50 mm"),
                new MsoIOPlaceholder(CommentKey, "Comment", "Hello"),
                new MsoIOPlaceholder(dynamicBox, "Extra", "New"));
            MsoIOBool result = Request(file, R.Excel_writeGeneratedReportValuesInExcelFile, w => w.WriteObject(pages)).ExtractBool();

            Assert.True(result.flag());
            Assert.Null(result.error());
            Worksheet sheet = Open(file).Worksheets["Report"];
            Range title = sheet.Cells[2, 2];
            Assert.Equal("Quarterly", title.Value);
            // This is the font given as big: Verdana, size 16, colour 255, italic, and underline
            // 1.
            Assert.Equal(new object[] { "Verdana", 16.0, 255.0, true, 1 }, new object[] { title.Font.Name, title.Font.Size, title.Font.Color, title.Font.Italic, (int)title.Font.Underline });
            // '12.50 mm' is stored as the number 12.5. The unit goes into the number format, as
            // SetRangeValue checks below.
            Assert.Equal(12.5, sheet.Cells[4, 3].Value);
            Assert.Equal("Hello", ShapeByAlt(sheet, "AF Comment").TextFrame.Characters().Text);
            // A shape added for a dynamic key carries the bare reference, without the 'AF '
            // prefix.
            Shape extra = ShapeByAlt(sheet, "Extra");
            // Each coordinate of the dynamic key comes out at three quarters: 96, 192, 128 and 64
            // give 72, 144, 96 and 48. Rotation 30 is kept as given.
            Assert.Equal(new float[] { 72, 144, 96, 48, 30 }, new[] { extra.Left, extra.Top, extra.Width, extra.Height, extra.Rotation });
            Assert.Equal("New", extra.TextFrame.Characters().Text);
            Assert.Equal("Verdana", extra.TextFrame.Characters().Font.Name);
            // A fresh Application reopens the file, so the view is read as saved, not as held in
            // memory.
            Application check = new Application();
            check.Workbooks.Open(file).Worksheets["Report"].Select();
            Assert.Equal(XlWindowView.xlPageBreakPreview, check.ActiveWindow.View);
        }

        [Fact]
        public void WriteViews_PutsEachImageOnItsPlaceholder() {
            string file = Template(NewFolder());
            // Each image names its key, four numbers, the sheet and the name that becomes the
            // picture's alternative text.
            List<MsoIOImageData> images = new List<MsoIOImageData> {
                Image(LogoKey, 20, 10, 40, 20, "Report", "LogoImage"),
                Image(LeftKey, 4, 4, 16, 16, "Report", "LeftImage"),
            };
            MsoIOBool result = Request(file, R.Excel_writeViews, w => w.WriteList(images)).ExtractBool();

            Assert.True(result.flag());
            Worksheet sheet = Open(file).Worksheets["Report"];
            Shape logo = ShapeByAlt(sheet, "LogoImage");
            Assert.Equal(MsoShapeType.msoPicture, logo.Type);
            // The picture sits at the key's left and top, 30 and 200. Its size is the image's 40
            // by 20 at three quarters, 30 by 15, not the key's 60 by 30. The image's own 20 and 10
            // do not move it.
            Assert.Equal(new float[] { 30, 200, 30, 15 }, new[] { logo.Left, logo.Top, logo.Width, logo.Height });
            Shape left = ShapeByAlt(sheet, "LeftImage");
            // The same rule for the grouped placeholder: 16 by 16 becomes 12 by 12 at LeftKey's
            // 500, 300.
            Assert.Equal(new float[] { 500, 300, 12, 12 }, new[] { left.Left, left.Top, left.Width, left.Height });
            // The placeholders are gone and the group was undone to replace its item.
            Assert.DoesNotContain(sheet.Shapes.Cast<Shape>(), s => s.AlternativeText == "AF Logo" || s.Type == MsoShapeType.msoGroup);
            // Right, the other item of the group, stays as a loose shape, and the Comment text box
            // is untouched. Sorting ordinally keeps the check independent of z-order.
            Assert.Equal(new[] { "AF Comment", "AF Right", "LeftImage", "LogoImage" }, sheet.Shapes.Cast<Shape>().Select(s => s.AlternativeText).OrderBy(a => a, StringComparer.Ordinal));
        }

        [Fact]
        public void WriteGeneratedReportViewInExcelFile_PlacesAnImageAtItsOwnPosition() {
            string file = Template(NewFolder());
            // Width and height are 0, so the size comes from the image: 64 by 32 at three quarters
            // gives 48 by 24. The position 96, 192 becomes 72, 144, and rotation 90 comes from the
            // key.
            MsoIOKey key = Key(MsoIOKey.Type.IMG, 96, 192, 0, 0, origin: MsoIOKey.Origin.DYNAMIC, rotation: 90);
            MsoIOBool result = Request(file, R.Excel_writeGeneratedReportViewInExcelFile,
                                       w => w.WriteObject(Image(key, 30, 30, 64, 32, "Second", "Chart"))).ExtractBool();

            Assert.True(result.flag());
            Shape chart = ShapeByAlt(Open(file).Worksheets["Second"], "Chart");
            Assert.Equal(new float[] { 72, 144, 48, 24, 90 }, new[] { chart.Left, chart.Top, chart.Width, chart.Height, chart.Rotation });
            // A placed picture keeps its aspect ratio locked.
            Assert.Equal(MsoTriState.msoTrue, chart.LockAspectRatio);
        }

        [Fact]
        public void WriteTables_FillsTheTemplateTableAndAddsOneAtTheKeyCellWithItsStyle() {
            string file = Template(NewFolder());
            // The second key is dynamic at row 20, column 2, and has the title Totals. The title
            // goes in B20, merged over the table's two columns, and the table starts one row
            // lower, at B21.
            List<MsoIOTableData> tables = new List<MsoIOTableData> {
                Table(SalesKey, "Report", null, new[] { "Item", "Qty" }, new[] { "Pen", "3" }, new[] { "Ink", "12.5 ml" }),
                Table(Key(MsoIOKey.Type.TAB, 0, 0, 0, 0, 20, 2, MsoIOKey.Origin.DYNAMIC), "Report", "Totals", new[] { "A", "B" }, new[] { "1", "2" }),
            };
            MsoIOBool result = Request(file, R.Excel_writeTables, w => w.WriteList(tables)).ExtractBool();

            Assert.True(result.flag());
            Assert.Null(result.error());
            Worksheet sheet = Open(file).Worksheets["Report"];
            // Cells are compared as text. '12.5 ml' is split like a value: the cell reads 12.5,
            // and the unit moves into a one-decimal format, checked next.
            Assert.Equal(new[] { "Item", "Qty", "Pen", "3", "Ink", "12.5" }, Row(sheet, 10, 6, 2).Concat(Row(sheet, 11, 6, 2)).Concat(Row(sheet, 12, 6, 2)));
            Assert.Equal("0.0 \"ml\"; -0.0 \"ml\"", sheet.Cells[12, 7].NumberFormat);
            // The header row of the template table is made bold.
            Assert.True(sheet.Cells[10, 6].Font.Bold);
            Assert.Equal("Totals", sheet.Cells[20, 2].Value);
            Assert.Equal(2, sheet.Cells[20, 2].MergeArea.Columns.Count);
            Assert.Equal(new[] { "A", "B", "1", "2" }, Row(sheet, 21, 2, 2).Concat(Row(sheet, 22, 2, 2)));
            ListObject[] lists = sheet.ListObjects.Cast<ListObject>().ToArray();
            // The first list object covers F10 and three rows (header plus two). The second covers
            // B21 and two rows (header plus one).
            Assert.Equal(new[] { 10, 6, 3, 21, 2, 2 }, new[] { lists[0].Range.Row, lists[0].Range.Column, lists[0].Range.Rows.Count, lists[1].Range.Row, lists[1].Range.Column, lists[1].Range.Rows.Count });
            Assert.Equal("Striped", lists[1].TableStyle);
        }

        [Fact]
        public void WriteGeneratedReportTableInExcelFile_WritesOneTable() {
            string file = Template(NewFolder());
            // A dynamic key at row 3, column 1 of Second, so the header and two rows fill A3 to A5
            // in one list object.
            MsoIOTableData table = Table(Key(MsoIOKey.Type.TAB, 0, 0, 0, 0, 3, 1, MsoIOKey.Origin.DYNAMIC), "Second", null, new[] { "Name" }, new[] { "Ann" }, new[] { "Bob" });
            MsoIOBool result = Request(file, R.Excel_writeGeneratedReportTableInExcelFile, w => w.WriteObject(table)).ExtractBool();

            Assert.True(result.flag());
            Worksheet sheet = Open(file).Worksheets["Second"];
            Assert.Equal(new[] { "Name", "Ann", "Bob" }, Enumerable.Range(3, 3).Select(r => (string)sheet.Cells[r, 1].Value));
            Assert.Equal(3, sheet.ListObjects.Cast<ListObject>().Single().Range.Rows.Count);
        }

        [Fact]
        public void WriteReportData_WritesValuesImagesAndTablesInOneSave() {
            string file = Template(NewFolder());
            MsoIOPages pages = Pages("Second", new MsoIOPlaceholder(CellKey(1, 1), "Other", "done"));
            List<MsoIOImageData> images = new List<MsoIOImageData> { Image(LogoKey, 8, 8, 8, 8, "Report", "Pic") };
            List<MsoIOTableData> tables = new List<MsoIOTableData> { Table(SalesKey, "Report", null, new[] { "X" }, new[] { "y" }) };
            // All three parts go in one request, in this order: pages, then images, then tables.
            MsoIOBool result = Request(file, R.Excel_writeReportData, w => { w.WriteObject(pages); w.WriteList(images); w.WriteList(tables); }).ExtractBool();

            Assert.True(result.flag());
            Workbook book = Open(file);
            Assert.Equal("done", book.Worksheets["Second"].Cells[1, 1].Value);
            Assert.Equal(MsoShapeType.msoPicture, ShapeByAlt(book.Worksheets["Report"], "Pic").Type);
            Assert.Equal(new[] { "X", "y" }, Row(book.Worksheets["Report"], 10, 6, 1).Concat(Row(book.Worksheets["Report"], 11, 6, 1)));
        }

        [Fact]
        public void ExcelRangeParameterXml_ComesBackAndASecondWriteReplacesTheFirst() {
            string folder = NewFolder();
            Workbook input = NewWorkbook();
            // An unrelated custom XML part that must survive both writes.
            input.CustomXMLParts.Add("<other/>", null);
            string file = Save(input, folder);
            // Each round writes, then reads back. The second write must replace the first part
            // rather than add another.
            foreach (string xml in new[] { "<AutoFormMappingParameters v=\"1\"/>", "<AutoFormMappingParameters v=\"2\"/>" }) {
                Assert.True(Request(file, R.Excel_writeExcelRangeParameterXML, w => w.WriteString(xml)).ExtractBool().flag());
                MsoIOStr read = Request(file, R.Excel_getExcelRangeParameterXML).ExtractString();
                Assert.Equal(xml, read.str());
                Assert.Null(read.error());
            }
            // The unrelated part keeps its place ahead of the replaced one.
            Assert.Equal(new[] { "<other/>", "<AutoFormMappingParameters v=\"2\"/>" }, Open(file).CustomXMLParts.Cast<CustomXMLPart>().Select(p => p.XML));
        }

        [Fact]
        public void ExportExcelMappings_PutsTheReferencesOnCellsShapesAndTablesAndStoresTheXml() {
            string file = Template(NewFolder());
            // CellKey(6, 2) has an empty reference, and B6 is expected to read 'unmapped'
            // afterwards.
            var maps = new Dictionary<string, Dictionary<MsoIOKey, string>> {
                { "Report", new Dictionary<MsoIOKey, string> { { CellKey(2, 2), "Revenue" }, { CommentKey, "Remark" }, { SalesKey, "Orders" }, { CellKey(6, 2), "" } } },
                { "Second", new Dictionary<MsoIOKey, string> { { CellKey(1, 1), "Other2" } } },
            };
            const string xml = "<AutoFormMappingParameters m=\"1\"/>";
            MsoIOBool result = Request(file, R.Excel_exportExcelMappings, w => {
                w.WriteInt(maps.Count);
                foreach (var page in maps) {
                    w.WriteString(page.Key);
                    w.WriteInt(page.Value.Count);
                    foreach (var pair in page.Value) { w.WriteObject(pair.Key); w.WriteString(pair.Value); }
                }
                w.WriteString(xml);
            }).ExtractBool();

            Assert.True(result.flag());
            Assert.Null(result.error());
            Workbook book = Open(file);
            Worksheet report = book.Worksheets["Report"];
            Assert.Equal(new object[] { "AF Revenue", "unmapped", "AF Orders", "AF Other2" },
                         new[] { report.Cells[2, 2].Value, report.Cells[6, 2].Value, report.Cells[10, 6].Value, book.Worksheets["Second"].Cells[1, 1].Value });
            // Only the text box's alternative text changes; its text stays 'note'.
            Assert.Equal("note", ShapeByAlt(report, "AF Remark").TextFrame.Characters().Text);
            // The stored XML must be the workbook's only custom part afterwards.
            Assert.Equal(xml, book.CustomXMLParts.Cast<CustomXMLPart>().Single().XML);
        }

        [Fact]
        public void SaveAsExcelFile_WritesACopyInTheFormatItsExtensionNames() {
            string folder = NewFolder();
            string file = Template(folder);
            // Each extension is expected to give its own file format.
            var formats = new Dictionary<string, XlFileFormat> { { "copy.xlsm", XlFileFormat.xlOpenXMLWorkbookMacroEnabled }, { "copy.xls", XlFileFormat.xlExcel8 } };
            foreach (var format in formats) {
                MsoIOBool result = Request(file, R.Excel_saveAsExcelFile, w => w.WriteString(Path.Combine(folder, format.Key))).ExtractBool();
                Assert.True(result.flag());
                Assert.Null(result.error());
                Workbook saved = Open(Path.Combine(folder, format.Key));
                Assert.Equal(format.Value, saved.FileFormat);
                Assert.Equal("AF Title", saved.Worksheets["Report"].Cells[2, 2].Value);
            }
            // The source file keeps its own format after both copies.
            Assert.Equal(XlFileFormat.xlOpenXMLWorkbook, Open(file).FileFormat);
        }

        [Fact]
        public void ShowExcelFile_SavesTheWorkbookEvenANewOneAndAnswersNoError() {
            // The file does not exist yet, and the job must still leave a workbook with one sheet
            // there.
            string file = Path.Combine(NewFolder(), "new.xlsx");
            string error = Request(file, R.Excel_showExcelFile).ExtractRawString();

            Assert.Null(error);
            Assert.Equal(1, Open(file).Worksheets.Count);
        }

        [Fact]
        public void IsExcelInstalled_SaysNoOnThisMachineAndTellsWhy() {
            // The request needs no file, so an empty path is sent. The answer must be false and
            // carry a reason.
            MsoIOBool result = Request("", R.Excel_isExcelInstalled).ExtractBool();
            Assert.False(result.flag());
            Assert.NotNull(result.error());
        }

        [Fact]
        public void GetUserTemporaryPath_AnswersTheHelpersTempFolder() {
            // Compared with Path.GetTempPath of the test process itself.
            Assert.Equal(Path.GetTempPath(), Request("", R.Excel_getUserTemporaryPath).ExtractString().str());
        }

        [Fact]
        public void GetCellDimension_MeasuresTheFirstCellOfTheSheet() {
            string file = Template(NewFolder());
            MsoIOKey key = Request(file, R.Excel_getCellDimension, w => w.WriteString("Report")).ExtractKey();

            // A1 of Report: at the origin, 48 by 15, and in Calibri, unlike B2's Arial.
            Assert.Equal(new float[] { 0, 0, 48, 15 }, new[] { key.left(), key.top(), key.width(), key.height() });
            Assert.Equal(new[] { 1, 1 }, new[] { key.row(), key.column() });
            Assert.Equal("Calibri", key.font().name());
        }

        [Fact]
        public void GetMergedCellRowsColumns_CountsTheMergeAreaOfTheKeysCell() {
            string file = Template(NewFolder());
            KeyValuePair<int, int> size = Request(file, R.Excel_getMergedCellRowsColumns, w => { w.WriteString("Report"); w.WriteObject(CellKey(4, 3)); }).ExtractIntPair();
            // C4 is merged with D4: one row and two columns.
            Assert.Equal(new KeyValuePair<int, int>(1, 2), size);
        }

        // ---- the rules the jobs rest on ----

        [Fact]
        public void SetRangeValue_SplitsANumberAndAUnitIntoValueAndFormatOnlyForTwoPartsStartingWithANumber() {
            string file = Template(NewFolder());
            // Only two space-separated parts starting with a number are split. '1 2 kg' has three
            // parts, 'kg 5' starts with text and 'abc def' holds no number. '42' has one part, so
            // it becomes a number but keeps General.
            string[] values = { "12.50 mm", "7 kg", "-3.5 %", "1 2 kg", "kg 5", "abc def", "42" };
            MsoIOPages pages = Pages("Second", values.Select((v, i) => new MsoIOPlaceholder(CellKey(i + 1, 3), "v" + i, v)).ToArray());
            Assert.True(Request(file, R.Excel_writeGeneratedReportValuesInExcelFile, w => w.WriteObject(pages)).ExtractBool().flag());

            Worksheet sheet = Open(file).Worksheets["Second"];
            object[] expected = { 12.5, 7.0, -3.5, "1 2 kg", "kg 5", "abc def", 42.0 };
            // The decimals of the format follow the digits written: '12.50' gives 0.00, '7' gives
            // 0 and '-3.5' gives 0.0. The negative section repeats the pattern after a minus sign.
            string[] formats = { "0.00 \"mm\"; -0.00 \"mm\"", "0 \"kg\"; -0 \"kg\"", "0.0 \"%\"; -0.0 \"%\"", "General", "General", "General", "General" };
            for (int i = 0; i < values.Length; i++) {
                Assert.Equal(expected[i], sheet.Cells[i + 1, 3].Value);
                Assert.Equal(formats[i], sheet.Cells[i + 1, 3].NumberFormat);
            }
        }

        [Fact]
        public void References_TakeWhatFollowsThePrefixAndLeaveOutThoseHoldingTheToken() {
            string folder = NewFolder();
            Workbook book = NewWorkbook();
            Worksheet sheet = AddSheet(book, "Refs");
            string[] cells = { "AF ok", "AF ", "AFno", "AF a@b", "plain" };
            // Column A, rows 1 to 5, get the texts, then A6 gets the number 5.
            for (int i = 0; i < cells.Length; i++) Cell(sheet, i + 1, 1, cells[i]);
            Cell(sheet, 6, 1, 5);
            // Three text boxes: one with the bare prefix, one holding the token '@', and one with
            // a proper reference.
            sheet.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 200, 0, 50, 20).AlternativeText = "AF ";
            sheet.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 200, 50, 50, 20).AlternativeText = "AF z@";
            sheet.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 200, 100, 50, 20).AlternativeText = "AF Box";
            string file = Save(book, folder);

            MsoIOPage page = LoadTemplate(file, "@", false).getPages().Single();
            // A cell needs text longer than the prefix; a number is no reference (its cast fails
            // and is recorded); a shape without one gets an empty reference.
            Assert.Equal(new[] { "ok", "#NoName", "#NoName", "#NoName", "#NoName", "", "Box" }, page.placeholders().Select(p => p.reference()));
            // Row 4 ('AF a@b') and the 'AF z@' box are left out because they hold the token. Rows
            // 2, 3, 5 and 6 each still give a '#NoName' entry.
            Assert.Equal(new[] { 1, 2, 3, 5, 6 }, page.placeholders().Take(5).Select(p => p.key().row()));
            Assert.Contains("getTextRangeReference", page.errors());
        }

        [Fact]
        public void References_WrittenByGenerateExcelSheetsFindTheShapeAndTableAfterTheyMoved() {
            string file = Template(NewFolder());
            // Generating Jan first gives it references in the prefixed key form.
            Request(file, R.Excel_generateExcelSheets, w => {
                w.WriteInt(1); w.WriteString("Report"); w.WriteString("Jan"); w.WriteList(new List<MsoIOKey> { CommentKey, SalesKey });
            });
            Workbook book = Open(file);
            Worksheet jan = book.Worksheets["Jan"];
            // Both targets are moved away from their keys: the text box 10 to the right, and the
            // table down to F14:G16 with its reference written again in its new top-left cell.
            ShapeByAlt(jan, "AF " + CommentKey.str()).Left += 10;
            ListObject sales = jan.ListObjects.Cast<ListObject>().Single();
            sales.Resize(jan.Range[jan.Cells[14, 6], jan.Cells[16, 7]]);
            Cell(jan, 14, 6, "AF " + SalesKey.str());
            book.Close(true);

            // The keys still hold the old positions, so both jobs must find their targets by
            // reference.
            MsoIOBool values = Request(file, R.Excel_writeGeneratedReportValuesInExcelFile,
                w => w.WriteObject(Pages("Jan", new MsoIOPlaceholder(CommentKey, "Comment", "Moved")))).ExtractBool();
            MsoIOBool table = Request(file, R.Excel_writeGeneratedReportTableInExcelFile,
                w => w.WriteObject(Table(SalesKey, "Jan", null, new[] { "Item" }, new[] { "Pen" }))).ExtractBool();

            Assert.True(values.flag() && table.flag());
            jan = Open(file).Worksheets["Jan"];
            Assert.Equal("Moved", ShapeByAlt(jan, "AF Comment").TextFrame.Characters().Text);
            Assert.Equal(new[] { "Item", "Pen" }, Row(jan, 14, 6, 1).Concat(Row(jan, 15, 6, 1)));
            // The table still starts at row 14, so it was filled where it now is rather than moved
            // back to F10.
            Assert.Equal(14, jan.ListObjects.Cast<ListObject>().Single().Range.Row);
        }

        [Fact]
        public void LegacyMode_TurnsDefinedNamesShapeAndTableNamesIntoPrefixedReferencesAndSavesThem() {
            string folder = NewFolder();
            Workbook book = NewWorkbook();
            Worksheet sheet = AddSheet(book, "Old");
            // A workbook-level name, a sheet-scoped one, and one holding the token '#'.
            book.Names.Add("Total", Cell(sheet, 2, 2, "sum"));
            book.Names.Add("Old!Net", Cell(sheet, 3, 2, "net"));
            book.Names.Add("X#", Cell(sheet, 4, 2, "token"));
            Cell(sheet, 5, 2, "unnamed");
            sheet.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 200, 0, 50, 20).Name = "Memo";
            Cell(sheet, 8, 1, "Item");
            // A table named Orders over A8:B9, whose header cell A8 reads 'Item'.
            sheet.ListObjects.Add(sheet.Range[sheet.Cells[8, 1], sheet.Cells[9, 2]]).Name = "Orders";
            string file = Save(book, folder);

            MsoIOPage page = LoadTemplate(file, Token, true).getPages().Single();
            // 'Old!Net' loses its sheet part, 'X#' is left out for holding the token, and the
            // unnamed cell gives nothing. Names come first, then the shape, then the table.
            Assert.Equal(new[] { "Total", "Net", "Memo", "Orders" }, page.placeholders().Select(p => p.reference()));
            Worksheet saved = Open(file).Worksheets["Old"];
            // The prefixed references are saved into the named cells, replacing their text. The
            // skipped cells keep theirs.
            Assert.Equal(new[] { "AF Total", "AF Net", "token", "unnamed" }, Enumerable.Range(2, 4).Select(r => (string)saved.Cells[r, 2].Value));
            Assert.Equal("AF Memo", saved.Shapes.Cast<Shape>().Single().AlternativeText);
            // The table's reference replaces the header text 'Item' in its first cell.
            Assert.Equal("AF Orders", saved.Cells[8, 1].Value);
        }

        [Fact]
        public void MissingSheet_IsReportedAsAnInvalidIndex() {
            string file = Template(NewFolder());
            string error = Request(file, R.Excel_generateExcelSheets, w => {
                w.WriteInt(1); w.WriteString("Nope"); w.WriteString("New"); w.WriteList(new List<MsoIOKey>());
            }).ExtractRawString();
            // This request answers with the error text itself rather than a flag.
            Assert.StartsWith("Invalid index.", error);

            MsoIOTableData table = Table(SalesKey, "Nope", null, new[] { "A" });
            MsoIOBool result = Request(file, R.Excel_writeGeneratedReportTableInExcelFile, w => w.WriteObject(table)).ExtractBool();
            Assert.False(result.flag());
            Assert.StartsWith("Invalid index.", result.error());

            // For a missing sheet, getCellDimension answers with no key at all.
            Assert.Null(Request(file, R.Excel_getCellDimension, w => w.WriteString("Nope")).ExtractKey());
            // Neither failed request changed the workbook: no 'New' sheet was added and the order
            // is as in the template.
            Assert.Equal(new[] { "Report", "Secret", "Empty", "Second" }, Open(file).Worksheets.Cast<Worksheet>().Select(s => s.Name));
        }
    }
}
