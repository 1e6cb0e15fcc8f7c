/*
 * Wraps one Excel workbook through COM interop: the constructor resolves the path, starts an Excel
 * application, and opens the file if it exists or adds a new blank workbook otherwise. Callers
 * then fetch worksheets, locate cells, shapes and tables by an MsoIOKey, and write reference text
 * marked with s_ReferencePrefix. That text goes into cell values, shape alternative text, or a
 * table's top-left cell, so the same items can later be matched by text instead of position. Most
 * public methods take a ref string err and pass any exception to m_util.error instead of throwing.
 * A session ends with saveAndcloseExcelFile, closeExcelTemplateFile or saveAndShowExcelFile; COM
 * references are released in the finalizer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Office.Interop.Excel;

namespace TalteRo
{
    #region Excel
    class ExcelMaster
    {
        /// <summary>
        /// Created at most once, in initializeExcelFile; Excel is told to quit only by
        /// saveAndcloseExcelFile and closeExcelTemplateFile.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application m_xlApp;
        private Microsoft.Office.Interop.Excel.Workbook m_xlWorkBook;
        /// <summary>
        /// Held as its own field so disposeComObjects can release the collection separately from
        /// the workbook taken from it.
        /// </summary>
        private Workbooks m_xlWorkBooks;
        /// <summary>
        /// Set to Type.Missing and passed wherever an optional COM argument is left at Excel's
        /// default.
        /// </summary>
        private object m_misVal;
        /// <summary>
        /// Absolute path of the workbook; stays null when the constructor is given a null or empty
        /// path, in which case no Excel instance is started.
        /// </summary>
        private string m_file;
        /// <summary>
        /// Keyed by extension text such as "xlsx". Lookups are exact dictionary matches, so text
        /// that differs in case or carries a leading dot falls back to the default in
        /// getFileFormat.
        /// </summary>
        private Dictionary<string, XlFileFormat> m_formats;
        private Utilities m_util;

        /// <summary>
        /// Marks reference text. getShapeItem and getTableItem compare alternative text and table
        /// corner cells against this prefix joined to the key's string.
        /// </summary>
        public static readonly string s_ReferencePrefix = "AF ";
        /// <summary>
        /// Written instead of a prefixed reference whenever the reference passed in is empty.
        /// </summary>
        public static readonly string s_ReferenceUnmapped = "unmapped";

        /// <summary>
        /// Exceptions during setup are swallowed, so a failed start leaves only the fields assigned
        /// before the failure. Methods that need the workbook then return null or report the
        /// failure through err.
        /// </summary>
        public ExcelMaster(string file_path)
        {
            try
            {
                m_misVal = Type.Missing;
                m_formats = new Dictionary<string, XlFileFormat>();
                m_formats["xls"] = XlFileFormat.xlExcel8;
                m_formats["xlsx"] = XlFileFormat.xlOpenXMLWorkbook;
                m_formats["xlsm"] = XlFileFormat.xlOpenXMLWorkbookMacroEnabled;
                m_formats["xlt"] = XlFileFormat.xlTemplate;
                m_formats["xltx"] = XlFileFormat.xlOpenXMLTemplate;
                m_formats["xltm"] = XlFileFormat.xlOpenXMLTemplateMacroEnabled;
                m_util = new Utilities();
                if (!string.IsNullOrEmpty(file_path))
                {
                    // Resolved once to an absolute path, so later File.Exists checks and SaveAs
                    // calls refer to the same file even if the working directory changes.
                    m_file = Path.GetFullPath(file_path);
                    initializeExcelFile();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
            }
        }

        public string getFile() { return m_file; }
        public Utilities getUtil() { return m_util; }

        /// <summary>
        /// Returns xlOpenXMLWorkbook unless the extension from m_util is a key in m_formats. For
        /// example, if the helper yields "xls" for "report.xls", the result is xlExcel8; an unknown
        /// extension such as "csv" keeps the default.
        /// </summary>
        private XlFileFormat getFileFormat(string file_path, ref string err)
        {
            XlFileFormat format = XlFileFormat.xlOpenXMLWorkbook;
            try
            {
                string extention = m_util.getFileExtention(file_path, ref err);
                if (extention != null)
                {
                    if (m_formats.ContainsKey(extention)) format = m_formats[extention];
                } 
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return format;
        }

        /// <summary>
        /// Releases the workbook, then the workbooks collection, then the application, so children
        /// go before the application that owns them. This does not quit Excel.
        /// </summary>
        private void disposeComObjects()
        {
            if (m_xlWorkBook != null) m_util.releaseObject(m_xlWorkBook);
            if (m_xlWorkBooks != null) m_util.releaseObject(m_xlWorkBooks);
            if (m_xlApp != null) m_util.releaseObject(m_xlApp);
        }

        /// <summary>
        /// Runs on the finalizer thread at a time the garbage collector picks. It only releases COM
        /// references, so whether Excel exits depends on an earlier call to one of the quitting
        /// methods.
        /// </summary>
        ~ExcelMaster()
        {
            m_misVal = null;
            disposeComObjects();
            m_util = null;
        }

        /// <summary>
        /// Reuses m_xlApp if it already exists. An existing file is opened read-write; otherwise a
        /// blank workbook is added, and it first reaches disk when a save method calls SaveAs with
        /// m_file. On any failure, the COM references obtained so far are released.
        /// </summary>
        private void initializeExcelFile()
        {
            try
            {
                if (m_xlApp == null)
                    m_xlApp = new Microsoft.Office.Interop.Excel.Application();
                m_xlWorkBooks = m_xlApp.Workbooks;
                if (File.Exists(m_file))
                    m_xlWorkBook = m_xlWorkBooks.Open(
                                            m_file, 0, false, 5, Type.Missing, Type.Missing, true,
                                            XlPlatform.xlWindows, "\t", true, true, 0, true,
                                            1, 0);
                else m_xlWorkBook = m_xlWorkBooks.Add(m_misVal);
            }
            catch (Exception)
            {
                disposeComObjects();
            }
            finally
            {
            }
        }

        #region Sheets
        /// <summary>
        /// The view belongs to ActiveWindow, which shows the active sheet, so the worksheet is
        /// selected first. The view is written only when it is not already normal.
        /// </summary>
        public void switchToNormalMode(Worksheet worksheet, ref string err)
        {
            try
            {
                worksheet.Select();
                if (m_xlApp.ActiveWindow.View != XlWindowView.xlNormalView)
                    m_xlApp.ActiveWindow.View= XlWindowView.xlNormalView;
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
        }
        
        /// <summary>
        /// Selecting the sheet makes ActiveWindow show it before its view is read. If selection or
        /// the read fails, xlNormalView is returned.
        /// </summary>
        public XlWindowView getSheetViewMode(Worksheet worksheet, ref string err)
        {
            XlWindowView view = XlWindowView.xlNormalView;
            try
            {
                worksheet.Select();
                view = m_xlApp.ActiveWindow.View;
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return view;
        }
        
        /// <summary>
        /// Same select-then-compare order as switchToNormalMode, but for any view mode; an
        /// unchanged view is not reassigned.
        /// </summary>
        public void setSheetViewMode(Worksheet worksheet, XlWindowView view_mode, ref string err)
        {
            try
            {
                worksheet.Select();
                if (m_xlApp.ActiveWindow.View != view_mode)
                {
                    m_xlApp.ActiveWindow.View = view_mode;
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
        }

        /// <summary>
        /// Returns null instead of throwing when obj cannot be cast to a Range.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Range toExcelRange(object obj)
        {
            Microsoft.Office.Interop.Excel.Range excel_range = null;
            try
            {
                excel_range = (Microsoft.Office.Interop.Excel.Range)obj;
            }
            catch (Exception) { }
            finally { }
            return excel_range;
        }

        /// <summary>
        /// Returns null when no workbook was opened or added.
        /// </summary>
        public Sheets getWorkSheets(ref string err)
        {
            Sheets sheets = null;
            try
            {
                sheets = m_xlWorkBook != null ? m_xlWorkBook.Worksheets : null;
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return sheets;
        }

        /// <summary>
        /// The Sheets collection is indexed by name. An unknown name throws, the exception goes to
        /// err, and null is returned.
        /// </summary>
        public Worksheet getWorkSheet(string sheet_name, ref string err)
        {
            Worksheet work_sheet = null;
            try
            {
                Sheets sheets = getWorkSheets(ref err);
                work_sheet = sheets != null ? (Worksheet)sheets[sheet_name] : null;
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return work_sheet;
        }

        /// <summary>
        /// Copies each attribute of source_font onto the Excel font and does nothing if either is
        /// null. Underline maps only to single or none, so a source font read as underlined is
        /// always written back as single underline.
        /// </summary>
        public void setFont(Microsoft.Office.Interop.Excel.Font font, ref MsoIOFont source_font, ref string err)
        {
            try
            {
                if (font != null && source_font != null)
                {
                    font.Name = source_font.name();
                    font.Size = source_font.size();
                    font.Color = source_font.colorRGB();
                    font.Bold = source_font.bold();
                    font.Italic = source_font.italic();
                    font.Underline = source_font.underline() ? XlUnderlineStyle.xlUnderlineStyleSingle : XlUnderlineStyle.xlUnderlineStyleNone;
                    font.Shadow = source_font.shadow();
                    font.Subscript = source_font.subscript();
                    font.Superscript = source_font.superscript();
                    font.Strikethrough = source_font.strikeThrough();
                }
            }
            catch (Exception ex) { getUtil().error(ex, ref err); }
            finally { }
        }

        /// <summary>
        /// Builds an MsoIOFont from the Excel font and passes text_alignment through unchanged.
        /// Underline counts as true for every style except none, such as double underline. If a
        /// property is not uniform across the range, Excel returns a non-bool value, the cast
        /// throws, and null is returned with the error in err.
        /// </summary>
        public MsoIOFont getFont(Microsoft.Office.Interop.Excel.Font font, int text_alignment, ref string err)
        {
            MsoIOFont mso_font = null;
            try
            {
                if (font != null)
                {
                    string   name      = (string)font.Name;
                    float    size      = (float)font.Size;
                    double   color     = (double)font.Color;
                    bool     bold      = (bool)font.Bold;
                    bool     italic    = (bool)font.Italic;
                    bool     underline = font.Underline != (int)XlUnderlineStyle.xlUnderlineStyleNone;
                    bool     shadow    = (bool)font.Shadow;
                    bool     subscript = (bool)font.Subscript;
                    bool     superscript = (bool)font.Superscript;
                    bool     strike    = (bool)font.Strikethrough;
                    mso_font = new MsoIOFont(name, size, color, bold, italic, underline, shadow, subscript, superscript, strike, text_alignment);
                }
            }
            catch (Exception ex) { getUtil().error(ex, ref err); }
            finally { }
            return mso_font;
        }

        /// <summary>
        /// Does nothing when no Excel application was started.
        /// </summary>
        public void displayAlert(bool flag, ref string err)
        {
            try
            {
                if (m_xlApp != null)
                {
                    m_xlApp.DisplayAlerts = flag;
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
        }

        public void deleteWorkSheet(string sheet_name, ref string err)
        {
            try
            {
                // Alerts are turned off so Excel does not ask to confirm the delete, and back on
                // even if Delete throws.
                m_xlApp.DisplayAlerts = false;
                m_xlWorkBook.Sheets[sheet_name].Delete();
            }
            catch (Exception e) { m_util.error(e, ref err); }
            finally { displayAlert(true, ref err); }
        }

        /// <summary>
        /// The copy is placed directly after index_sheet, or after source_sheet when index_sheet is
        /// null, then fetched one position later. For example, with source at index 2 and no index
        /// sheet, the copy lands at 3 and sheets[3] is returned. The Sheets object is released
        /// after the lookup, but the returned sheet belongs to the caller.
        /// </summary>
        public Worksheet getCopiedWorkSheet(Worksheet source_sheet, Worksheet index_sheet, ref string err)
        {
            Worksheet copy_worksheet = null;
            try
            {
                if (source_sheet != null)
                {
                    source_sheet.Copy(m_misVal, index_sheet!=null ? index_sheet : source_sheet);
                    Sheets sheets = getWorkSheets(ref err);
                    copy_worksheet = sheets != null ? (Worksheet)sheets[(index_sheet != null ? index_sheet.Index : source_sheet.Index)+1] : null;
                    m_util.releaseObject(sheets);
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return copy_worksheet;
        }
        #endregion

        #region Custom XML Parts
        /// <summary>
        /// Returns the workbook's custom XML parts collection, or null when there is no workbook.
        /// </summary>
        public Microsoft.Office.Core.CustomXMLParts getXmlParams(ref string err)
        {
            Microsoft.Office.Core.CustomXMLParts xml_params = null;
            try
            {
                xml_params = m_xlWorkBook != null ? m_xlWorkBook.CustomXMLParts : null;
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return xml_params;
        }
        #endregion

        #region File Save
        /// <summary>
        /// Afterwards the workbook is closed and Excel has been told to quit, so this object must
        /// not be used for further workbook calls.
        /// </summary>
        public void saveAndcloseExcelFile(ref string err)
        {
            try
            {
                // A file that does not yet exist is saved in the format its extension names; an
                // existing one is saved in place.
                if (!File.Exists(m_file))
                    m_xlWorkBook.SaveAs(m_file, getFileFormat(m_file, ref err), m_misVal,
                                m_misVal, m_misVal, m_misVal, XlSaveAsAccessMode.xlExclusive,
                                m_misVal, m_misVal, m_misVal, m_misVal, m_misVal);
                else m_xlWorkBook.Save();

                // Closing with SaveChanges true right after saving means Excel does not prompt
                // about the unsaved state.
                m_xlWorkBook.Close(true, m_misVal, m_misVal);

            }
            catch (Exception ex)
            {
                m_util.error(ex, ref err);
            }
            finally
            {
                // Excel is quit even when saving or closing failed, so no hidden instance stays.
                try { if (m_xlApp != null) m_xlApp.Quit(); }
                catch (Exception ex) { m_util.error(ex, ref err); }
            }
        }

        /// <summary>
        /// Slashes become backslashes and the format comes from the new name's extension; for
        /// example, "out/report.xls" is saved as "out\report.xls" in xlExcel8. The workbook stays
        /// open and m_file is not changed, so a later saveAndcloseExcelFile still targets the
        /// original path. Returns true only when SaveAs returns without an exception.
        /// </summary>
        public bool saveAs(string file_name, ref string err)
        {
            bool status = false;
            try
            {
                string file = file_name.Replace("/", "\\");
                if (file != null)
                    m_xlWorkBook.SaveAs(file, getFileFormat(file, ref err), m_misVal, m_misVal,
                                m_misVal, m_misVal, XlSaveAsAccessMode.xlExclusive,
                                m_misVal, m_misVal, m_misVal, m_misVal, m_misVal);
                status = true;
            }
            catch (Exception e)
            {
                m_util.error(e, ref err);
                status = false;
            }
            finally { }
            return status;
        }

        /// <summary>
        /// Closes without saving, discarding any changes, then tells Excel to quit even if closing
        /// failed.
        /// </summary>
        public void closeExcelTemplateFile(ref string err)
        {
            try
            {
                m_xlWorkBook.Close(false, m_misVal, m_misVal);
            }
            catch (Exception ex)
            {
                m_util.error(ex, ref err);
            }
            finally
            {
                try { if (m_xlApp != null) m_xlApp.Quit(); }
                catch (Exception ex) { m_util.error(ex, ref err); }
            }
        }
        #endregion

        /// <summary>
        /// Saves the same way as saveAndcloseExcelFile, but leaves the workbook open and makes
        /// Excel visible instead of quitting it. The running instance is left to the user.
        /// </summary>
        public void saveAndShowExcelFile(ref string err)
        {
            try
            {
                if (!File.Exists(m_file))
                    m_xlWorkBook.SaveAs(m_file, getFileFormat(m_file, ref err), m_misVal,
                                m_misVal, m_misVal, m_misVal, XlSaveAsAccessMode.xlExclusive,
                                m_misVal, m_misVal, m_misVal, m_misVal, m_misVal);
                else m_xlWorkBook.Save();
                m_xlApp.Visible = true;
            }
            catch (Exception ex)
            {
                m_util.error(ex, ref err);
            }
            finally
            {
            }
        }

        #region Sheet Read
        /// <summary>
        /// Tests the range against each table's full range with isRangeComposite and stops at the
        /// first table that contains it. A sheet without tables gives false.
        /// </summary>
        public bool isRangeInsideTable(Worksheet sheet, Microsoft.Office.Interop.Excel.Range range, Microsoft.Office.Interop.Excel.Range page_range, ref string err)
        {
            bool is_inside = false;
            try
            {
                foreach (ListObject listObject in sheet.ListObjects)
                {
                    if (isRangeComposite(listObject.Range, range, ref err)) { is_inside = true; break; }
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return is_inside;
        }

        /// <summary>
        /// Only the internal range's top-left point, in points, is tested against the boundary
        /// rectangle, with inclusive edges. The internal range may extend past the boundary and
        /// still count as inside. For example, with boundary Left 100 and Width 50, an internal
        /// Left of 150 passes because 150 &lt;= 150.
        /// </summary>
        public bool isRangeComposite(Microsoft.Office.Interop.Excel.Range boundary_range, Microsoft.Office.Interop.Excel.Range internal_range, ref string err)
        {
            bool is_inside = false;
            try
            {
                if ((float)internal_range.Left >= (float)boundary_range.Left && (float)internal_range.Top >= (float)boundary_range.Top)
                {
                    if ((float)internal_range.Left <= (float)boundary_range.Left + (float)boundary_range.Width
                        && (float)internal_range.Top <= (float)boundary_range.Top + (float)boundary_range.Height)
                    {
                        is_inside = true;
                    }
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return is_inside;
        }

        /// <summary>
        /// Point form of the same inclusive test. With boundary Top 20 and Height 15, y = 35 is
        /// inside and y = 35.5 is not.
        /// </summary>
        public bool isRangeComposite(Microsoft.Office.Interop.Excel.Range boundary_range, float x, float y, ref string err)
        {
            bool is_inside = false;
            try
            {
                if (x >= (float)boundary_range.Left && y >= (float)boundary_range.Top)
                {
                    if (x <= (float)boundary_range.Left + (float)boundary_range.Width
                        && y <= (float)boundary_range.Top + (float)boundary_range.Height)
                    {
                        is_inside = true;
                    }
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return is_inside;
        }

        /// <summary>
        /// Always starts at A1 and spans at least 45 rows by 30 columns, extended to the last used
        /// cell when that lies further out. For example, a last cell at row 60, column 10 gives
        /// rows 1–60 and columns 1–30. A sheet whose used range count is zero gets exactly 45 by
        /// 30.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Range getSheetContentRange(Worksheet sheet, ref string err)
        {
            Microsoft.Office.Interop.Excel.Range range = null;
            try
            {
                if (sheet.UsedRange.Count != 0)
                {
                    Microsoft.Office.Interop.Excel.Range last_cell = sheet.UsedRange.SpecialCells(XlCellType.xlCellTypeLastCell, Type.Missing);
                    range = sheet.Range[sheet.Cells[1, 1], sheet.Cells[last_cell.Row < 45 ? 45 : last_cell.Row, last_cell.Column < 30 ? 30 : last_cell.Column]];
                }
                else range = sheet.Range[sheet.Cells[1, 1], sheet.Cells[45, 30]];
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return range;
        }

        /// <summary>
        /// A sheet whose used range is a single cell counts as empty unless it has shapes or
        /// tables. So a sheet with only A1 filled returns false, while one with A1:A2 returns true.
        /// </summary>
        public bool isWorkSheetNonEmpty(Worksheet sheet, ref string err)
        {
            bool isnon_empty = false;
            try
            {
                isnon_empty = (sheet.UsedRange.Rows.Count > 1 || sheet.UsedRange.Columns.Count > 1 || sheet.Shapes.Count > 0) || (sheet.ListObjects.Count > 0);
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return isnon_empty;
        }

        #region Read Items
        /// <summary>
        /// Row and column are 1-based. A key with a row or column of zero or less marks no cell and
        /// yields null.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Range getValueRange(Worksheet report_sheet, MsoIOKey key, ref string err)
        {
            Microsoft.Office.Interop.Excel.Range range = null;
            try
            {
                int row = key.row();
                int col = key.column();
                if (row > 0 && col > 0)
                {
                    range = report_sheet.Cells[row, col];
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return range;
        }

        /// <summary>
        /// Scans shapes in sheet order and returns the first match. Callers can use the group
        /// output to tell whether the match is a member of a group shape.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Shape getShapeItem(Worksheet report_sheet, MsoIOKey key, ref Microsoft.Office.Interop.Excel.Shape group, ref string err)
        {
            Microsoft.Office.Interop.Excel.Shape item = null;
            try
            {
                foreach (Microsoft.Office.Interop.Excel.Shape shape in report_sheet.Shapes)
                {
                    // A shape whose alternative text is the prefixed key string matches first;
                    // otherwise groups are searched member by member and other shapes match on
                    // exact position and size.
                    if (shape.AlternativeText == s_ReferencePrefix + key.str()) item = shape;
                    else
                    {
                        item = (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup) ? getGroupShapeItem(shape, key, ref err) : matchShape(shape, key, ref err) ? shape : null;
                        // When the match came from inside a group, group receives that group
                        // shape; when the shape itself matched, group is null.
                        group = item != shape ? shape : null;
                    }
                    if (item != null) { break; }
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return item;
        }

        /// <summary>
        /// GroupItems is 1-based, so the loop runs from 1 through Count and returns the first
        /// member whose position and size match the key.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Shape getGroupShapeItem(Microsoft.Office.Interop.Excel.Shape group, MsoIOKey key, ref string err)
        {
            Microsoft.Office.Interop.Excel.Shape item = null;
            try
            {
                int count = group.GroupItems.Count;
                for (int index = 1; index <= count; index++)
                {
                    Microsoft.Office.Interop.Excel.Shape shape = group.GroupItems.Item(index);
                    if (matchShape(shape, key, ref err)) {item = shape; break; }
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return item;
        }

        /// <summary>
        /// Left, top, width and height must all equal the key's values exactly. A shape moved or
        /// resized by any fraction of a point no longer matches, and only the alternative-text
        /// match in getShapeItem can then find it.
        /// </summary>
        private bool matchShape(Microsoft.Office.Interop.Excel.Shape view, MsoIOKey key, ref string err)
        {
            bool is_match = false;
            try
            {
                is_match = (view.Left == key.left() && view.Top == key.top() && view.Width == key.width() && view.Height == key.height());
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return is_match;
        }

        /// <summary>
        /// Returns the first table whose range starts at the key's row and column or whose corner
        /// text equals the prefixed key string. Returns null when none matches.
        /// </summary>
        public ListObject getTableItem(Worksheet report_sheet, MsoIOKey key, ref string err)
        {
            ListObject item = null;
            try
            {
                foreach (ListObject listObject in report_sheet.ListObjects)
                {
                    // Read fresh for every table; null when the corner cell is empty.
                    string reference = getTableReference(listObject);
                    // A table matches either by its top-left cell position or by the prefixed
                    // reference text stored in that cell.
                    if ((listObject.Range.Row == key.row() && listObject.Range.Column == key.column()) || reference == s_ReferencePrefix + key.str())
                    {
                        item = listObject;
                        break;
                    }
                }

            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return item;
        }
        #endregion
        #endregion

        #region Sheet Write
        /// <summary>
        /// Applies the font to the range's Font object; a null range changes nothing.
        /// </summary>
        public void setRangeFont(Microsoft.Office.Interop.Excel.Range range, ref MsoIOFont font, ref string err)
        {
            try
            {
                if (range != null)
                {
                    this.setFont(range.Font, ref font, ref err);
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
        }

        /// <summary>
        /// A value of exactly two space-separated parts whose first part parses as a number is
        /// split. The number goes into the cell and the unit is moved into the number format. For
        /// example, "12.50 kg" writes "12.50" with the format 0.00 "kg"; -0.00 "kg". Anything else,
        /// such as "kg 5" or "1 2 kg", is written unchanged.
        /// </summary>
        public void setRangeValue(Microsoft.Office.Interop.Excel.Range range, string value, ref string err)
        {
            try
            {
                if (range != null)
                {
                    string data_str = value;
                    if (System.Text.RegularExpressions.Regex.IsMatch(value, @"\d") && value.Contains(" "))
                    {
                        string[] values = value.Split(new string[] { " " }, StringSplitOptions.None);

                        if (values.Count() == 2)
                        {
                            data_str = values[0];
                            double number;
                            if (double.TryParse(data_str, out number))
                            {
                                // Decimal places copy the count of digits after the point: "3"
                                // gives "0", and "3.125" gives "0.000".
                                string decimals = data_str.Contains(".") ? "0." + new string('0', data_str.Substring(data_str.IndexOf('.') + 1).Length) : "0";
                                string unit = " \"" + values[1] + "\"";
                                // Two sections, positive then negative, both showing the unit in
                                // quotes, so negative numbers also display with the unit.
                                string format = decimals + unit + "; -" + decimals + unit;
                                range.NumberFormat = format;
                            }
                            else data_str = value;
                        }
                    }
                    range.Value = data_str;
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
        }

        /// <summary>
        /// Acts only for VAL keys and overwrites the cell's content with the prefixed reference, or
        /// with "unmapped" when range_ref is empty. Returns the cell, or null for other key types
        /// or a non-positive row or column.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Range setRangeReference(Worksheet report_sheet, MsoIOKey key, string range_ref, ref string err)
        {
            Microsoft.Office.Interop.Excel.Range range = null;
            try
            {
                if (key.type() == MsoIOKey.Type.VAL)
                {
                    range = getValueRange(report_sheet, key, ref err);
                    if (range != null)
                    {
                        if (range_ref.Length > 0)
                        {
                            range.Value = s_ReferencePrefix + range_ref;
                        }
                        else
                        {
                            range.Value = s_ReferenceUnmapped;
                        }
                    }
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return range;
        }

        /// <summary>
        /// Acts only for TXT and IMG keys. The returned shape may be a member inside a group, whose
        /// alternative text is the one changed.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Shape setShapeReference(Worksheet report_sheet, MsoIOKey key, string shape_ref, ref string err)
        {
            Microsoft.Office.Interop.Excel.Shape shape = null;
            try
            {
                if (key.type() == MsoIOKey.Type.TXT || key.type() == MsoIOKey.Type.IMG)
                {
                    Microsoft.Office.Interop.Excel.Shape group = null;
                    shape = this.getShapeItem(report_sheet, key, ref group, ref err);
                    if (shape != null)
                    {
                        if (shape_ref.Length > 0)
                        {
                            shape.AlternativeText = s_ReferencePrefix + shape_ref;
                        }
                        else
                        {
                            shape.AlternativeText = s_ReferenceUnmapped;
                        }
                    }
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
            return shape;
        }

        /// <summary>
        /// Shapes get the reference in their alternative text and tables get it in their top-left
        /// cell, so getShapeItem and getTableItem can later find them by text. Other key types are
        /// ignored.
        /// </summary>
        public void setPlaceholderReference(Worksheet report_sheet, MsoIOKey key, string placeholder_ref, ref string err)
        {
            try
            {
                if (key.type() == MsoIOKey.Type.TXT || key.type() == MsoIOKey.Type.IMG)
                {
                    Microsoft.Office.Interop.Excel.Shape group = null;
                    Microsoft.Office.Interop.Excel.Shape shape = this.getShapeItem(report_sheet, key, ref group, ref err);
                    if (shape != null)
                    {
                        if (placeholder_ref.Length > 0)
                        {                        
                            shape.AlternativeText = s_ReferencePrefix + placeholder_ref;
                        }
                        else
                        {
                            shape.AlternativeText = s_ReferenceUnmapped;
                        }
                    }
                }
                else if (key.type() == MsoIOKey.Type.TAB)
                {
                    ListObject list_object = this.getTableItem(report_sheet, key, ref err);
                    if (list_object != null)
                    {
                        if (placeholder_ref.Length > 0)
                        {
                            setTableReference(list_object, s_ReferencePrefix + placeholder_ref);
                        }
                        else
                        {
                            // setTableReference adds the prefix to any non-empty text that lacks
                            // it, so the table's corner cell receives "AF unmapped" rather than
                            // "unmapped".
                            setTableReference(list_object, s_ReferenceUnmapped);
                        }
                    }
                }
            }
            catch (Exception ex) { m_util.error(ex, ref err); }
            finally { }
        }
        #endregion

        #region Table Reference Name
        /// <summary>
        /// Reads the first cell of the table's range, which is the header cell of its first column
        /// when a header row is shown. Returns null for an empty cell.
        /// </summary>
        public string getTableReference(ListObject table)
        {
            object name = table.Range[1, 1].Value;
            return (name != null) ? (string)name : null;
        }

        /// <summary>
        /// The prefix is added only when missing, so an already prefixed reference is not doubled.
        /// An empty reference is written unchanged.
        /// </summary>
        public void setTableReference(ListObject table, string reference)
        {
            if (reference.Length > 0 && !reference.StartsWith(s_ReferencePrefix))
            {
                reference = s_ReferencePrefix + reference;
            }
            Microsoft.Office.Interop.Excel.Range range = table.Range[1, 1] as Microsoft.Office.Interop.Excel.Range;
            range.Value = reference;
        }
        #endregion
    }
    #endregion
}
