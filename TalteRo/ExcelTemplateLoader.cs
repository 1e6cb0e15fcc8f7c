using System.Collections.Generic;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace TalteRo
{
    /// <summary>
    /// The class allows the user to load a page definition from an Excel template file.
    /// </summary>
    public partial class ExcelTemplateLoader
    {
        private ExcelMaster m_master;
        private List<MsoIOKey> m_keys;
        private bool m_legacyMode;   ///< set to true to allow for reading legacy templates. Templates without the new reference mechanism will be transformed into the new reference format

        /*
         * \brief
         *   The constructor takes a string with the file path.
         * \param[in] file_path
         *   The string containing the file path of the page definition file.
         * \param[in] legacyMode
         *   If true, the loader will recognize and transform legacy templates
         */
        public ExcelTemplateLoader(string file_path, bool legacyMode)
        {
            // The ExcelMaster is created from the path here and opened by it. Each public load
            // method closes it at the end.
            m_master = new ExcelMaster(file_path);
            m_keys = new List<MsoIOKey>();
            m_legacyMode = legacyMode;
        }

        /*
         * \brief
         *   The destructor releases the reference to the Excel master.
         */
        ~ExcelTemplateLoader()
        {
            m_master = null;                                               
        }

        /**
          * \brief
          *   The method returns the file path of the loaded page definition template.
          * \returns
          *   A string with the file path.
          */
        public string getTemplateFile()
        {
            return m_master.getFile();
        }

        /**
          * \brief
          *   The method returns a list of worksheets which have a placeholder defined
          *   for the content. The worksheets are checked in the order they appear within
          *   the excel file.
          * \returns
          *   A list of strings containing the worksheet names.
          */
        public List<string> getSheetNames()
        {
            List<string> sheets = new List<string>();
            string error = null; // no error
            try
            {
                m_master.displayAlert(false, ref error);
                foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in m_master.getWorkSheets(ref error))
                {
                    // Hidden and very hidden sheets are skipped entirely, so they produce no page
                    // and no sheet name.
                    if (worksheet.Visible == Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible)
                    {
                        try
                        {
                            Microsoft.Office.Interop.Excel.Range range = m_master.getSheetContentRange(worksheet, ref error);
                            if (range != null)
                            {
                                sheets.Add(worksheet.Name);
                            }
                            // Each COM object is released inside the loop so that the Excel
                            // process does not keep references to every cell or sheet.
                            m_master.getUtil().releaseObject(range);
                        }
                        catch (Exception ex)
                        {
                            // An error on one sheet is recorded and the loop moves on to the next
                            // sheet.
                            m_master.getUtil().error(ex, ref error);
                        }
                    }
                    m_master.getUtil().releaseObject(worksheet);
                }
                m_master.displayAlert(true, ref error);
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
            // The file is closed without saving, because only visibility and content ranges are
            // read here.
            m_master.closeExcelTemplateFile(ref error);
            return sheets;
        }

        /**
          * \brief
          *   The method loads the page definition from the excel file.
          * \param[in] token
          *   A literal string given and used to identify the placeholders.
          * \returns
          *   A MsoIOPages instance with the information from the excel file.
          */
        public MsoIOPages loadTemplate(string token)
        {
            MsoIOPages pages = new MsoIOPages();
            string error = null; // no error 
            try
            {
                m_master.displayAlert(false, ref error);
                foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in m_master.getWorkSheets(ref error))
                {
                    MsoIOPage page = null;
                    if (worksheet.Visible == Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible)
                    {
                        page = loadSheet(worksheet, token);
                        // A page is added even when its sheet has no content range. In that case
                        // it has no placeholders and only its recorded errors.
                        pages.addPage(page);
                    }
                    m_master.getUtil().releaseObject(worksheet);
                }
                m_master.displayAlert(true, ref error);
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
            // Saving is needed here because legacy mode may have rewritten cell values and shape
            // texts. getSheetNames closes without saving.
            m_master.saveAndcloseExcelFile(ref error);
            // Errors from all steps are collected in error and attached to the result, rather than
            // thrown. Each page also carries its own errors.
            pages.addError(error);
            return pages;
        }

        private MsoIOPage loadSheet(Microsoft.Office.Interop.Excel.Worksheet worksheet, string token)
        {
            MsoIOPage page = new MsoIOPage(worksheet.Name);
            string error = null; // no error
            try
            {
                // The sheet is switched to normal view before any data is read.
                m_master.switchToNormalMode(worksheet, ref error);    // should at least be switched to normal mode to avoid error when reading data

                Microsoft.Office.Interop.Excel.Range sheet_range = m_master.getSheetContentRange(worksheet, ref error);
                if (sheet_range != null)
                {
                    getExcelSheetValueRanges(worksheet, ref sheet_range, ref page, token, ref error);
                    // The image goes to the temp folder as the sheet name plus ".png", for example
                    // "Page1.png". A later load of a sheet with the same name overwrites it.
                    getExcelRangeAsImageFile(sheet_range, System.IO.Path.GetTempPath() + worksheet.Name.ToString() + ".png", ref error);
                    // The duplicate-key list is cleared once per sheet, so a key seen on one sheet
                    // never blocks an equal key on the next. It is cleared only when the sheet has
                    // a content range, and only after both the placeholder collection and the
                    // image export are done.
                    m_keys.Clear();
                }
                m_master.getUtil().releaseObject(sheet_range);
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
            page.addError(error);
            return page;
        }

        // exports texts, shapes and graphs
        //
        private void getExcelSheetValueRanges(Microsoft.Office.Interop.Excel.Worksheet worksheet, ref Microsoft.Office.Interop.Excel.Range sheet_range, ref MsoIOPage page, string token, ref string error)
        {
            try
            {
                // The order matters. getExcelViewRanges can widen sheet_range, which is passed by
                // ref, so that it also covers shapes. Only the steps that come after it, including
                // the image export in loadSheet, see the widened range.
                getExcelTextRanges(worksheet, ref sheet_range, ref page, token, ref error);
                getExcelViewRanges(worksheet, ref sheet_range, ref page, token, ref error);
                getExcelTableRanges(worksheet, ref sheet_range, ref page, token, ref error);
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
        }

        private void getExcelTextRanges(Microsoft.Office.Interop.Excel.Worksheet worksheet, ref Microsoft.Office.Interop.Excel.Range sheet_range, ref MsoIOPage page, string token, ref string error)
        {
            try
            {
                // collect texts
                foreach (Microsoft.Office.Interop.Excel.Range text_range in sheet_range.Cells.SpecialCells(Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeConstants, Type.Missing))
                {
                    // Empty cells, cells in hidden rows or columns, and cells inside an Excel
                    // table (ListObject) are skipped.
                    if (text_range.get_Value(Type.Missing) != null && !text_range.EntireColumn.Hidden && !text_range.EntireRow.Hidden && text_range.ListObject == null)
                    {
                        bool is_merged = (bool)text_range.MergeCells;
                        // For a merged cell, Width and Height are taken from the merge area, for
                        // example two merged 50-point columns give 100. Left and Top still come
                        // from the cell itself.
                        float width = is_merged ? (float)text_range.MergeArea.Width : (float)text_range.Width;     // merged cells use the size of the merge area
                        float height = is_merged ? (float)text_range.MergeArea.Height : (float)text_range.Height;
                        string text_range_reference = null;
                        if (m_legacyMode)
                        {
                            text_range_reference = legacyGetTextReferenceFromCellNames(worksheet, text_range, token, ref error);
                        }
                        else
                        {
                            text_range_reference = getTextRangeReference(worksheet, text_range, ref error);
                        }
                        bool is_value = !text_range_reference.Contains(token);
                        if (is_value)
                        {
                            // Text cells carry no rotation or z-order: position 0 is passed, so
                            // they sort with shapes whose z-order could not be read.
                            addRangeKey(ref page, new MsoIOPlaceholder(new MsoIOKey(MsoIOKey.Type.VAL, (float)text_range.Left, (float)text_range.Top, width, height, text_range.Row, text_range.Column, 0, text_range_reference, false, MsoIOKey.Origin.PREDEFINED, MsoIOKey.Orientation.HORIZONTAL, is_value, m_master.getFont(text_range.Font, (int)text_range.HorizontalAlignment, ref error)), text_range_reference), ref error);
                        }
                    }
                    m_master.getUtil().releaseObject(text_range);
                }
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
        }

        // works for new references:  shape.AlternativeText = reference prefix + XXX (prefix provided as constant of ExcelMaster class)
        private string getShapeReference(Microsoft.Office.Interop.Excel.Shape shape)
        {
            if (m_legacyMode)
            {
                // In legacy mode the shape name is written back into AlternativeText with the
                // reference prefix. This changes the workbook, and loadTemplate saves it on close.
                shape.AlternativeText = ExcelMaster.s_ReferencePrefix + shape.Name;
                return shape.Name;
            }
            else if (shape.AlternativeText != null && shape.AlternativeText.Length > ExcelMaster.s_ReferencePrefix.Length && shape.AlternativeText.StartsWith(ExcelMaster.s_ReferencePrefix))
            {
                // The length check ensures a non-empty reference remains after the prefix. For
                // example, with prefix "P_" and text "P_Logo" the result is "Logo", while the text
                // "P_" alone gives an empty reference.
                return shape.AlternativeText.Substring(ExcelMaster.s_ReferencePrefix.Length);
            }
            else    // shape reference has not yet been set yet and must be set by user
            {
                return "";
            }
        }

        // this function is necessary to be able to import the placeholders as displayed in the excelsheet per page
        private void getExcelViewRanges(Microsoft.Office.Interop.Excel.Worksheet worksheet, ref Microsoft.Office.Interop.Excel.Range sheet_range, ref MsoIOPage page, string token, ref string error)
        {
            try
            {
                Microsoft.Office.Interop.Excel.Range top_left_range = sheet_range.Cells[1, 1];
                Microsoft.Office.Interop.Excel.Range bottom_right_range = sheet_range.Cells[sheet_range.Rows.Count, sheet_range.Columns.Count];
                // collect graphs and shapes (except texts which inside a shape) 
                foreach (Microsoft.Office.Interop.Excel.Shape shape in worksheet.Shapes)
                {
                    // group shape
                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                    {
                        getExcelGroupViewRanges(worksheet, shape, ref page, token, ref error);
                    }
                    else
                    {
                        // placeholders have to be identified by the name given 
                        // in the reference file with the token string identifying placeholder shapes
                        if (!getShapeReference(shape).Contains(token))
                        {
                            MsoIOPlaceholder shape_placeholder = getShapePlaceholder(shape, token, ref error);
                            if (shape_placeholder != null) // ranges are added only once (check is done within the addRangeKey function
                            {
                                addRangeKey(ref page, shape_placeholder, ref error);
                            }
                        }
                    }

                    // BottomRightCell is read for every shape, group or not, so all drawings count
                    // towards the page extent.
                    Microsoft.Office.Interop.Excel.Range shape_range = shape.BottomRightCell;
                    // The row and the column are widened independently. A shape that is lower but
                    // not further right only moves the corner down, and the reverse.
                    if (shape_range.Row > bottom_right_range.Row)
                    {
                        bottom_right_range = worksheet.Cells[shape_range.Row, bottom_right_range.Column];
                    }
                    if (shape_range.Column > bottom_right_range.Column)
                    {
                        bottom_right_range = worksheet.Cells[bottom_right_range.Row, shape_range.Column];
                    }
                    m_master.getUtil().releaseObject(shape);
                }
                // This replaces the caller's range with one running from the original top-left
                // cell to a bottom-right corner that includes every shape. The sheet image then
                // also covers shapes placed beyond the last used cell.
                sheet_range = worksheet.Range[top_left_range, bottom_right_range];
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
        }

        private void getExcelGroupViewRanges(Microsoft.Office.Interop.Excel.Worksheet worksheet, Microsoft.Office.Interop.Excel.Shape group, ref MsoIOPage page, string token, ref string error)
        {
            try
            {
                // Children are examined only when the group itself yields a placeholder. A child
                // that yields none is left out of the group.
                MsoIOPlaceholder group_placeholder = getShapePlaceholder(group, token, ref error);
                if (group_placeholder != null)
                {
                    // GroupItems is a 1-based COM collection, so j runs from 1 to Count inclusive.
                    // The count is read once, before the loop.
                    for (int count = group.GroupItems.Count, j = 1; j <= count; j++)
                    {
                        MsoIOPlaceholder group_item_placeholder = getShapePlaceholder(group.GroupItems.Item(j), token, ref error);
                        if (group_item_placeholder != null)
                        {
                            group_placeholder.addChild(group_item_placeholder);
                            group_item_placeholder.setParent(group_placeholder);                            
                        }
                    }
                    // The group is added to the page after its children are attached. The children
                    // are not added to the page on their own.
                    addRangeKey(ref page, group_placeholder, ref error);
                }
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
        }

        //#NoName cannot be assigned to shapes as xlreferences
        MsoIOPlaceholder getShapePlaceholder(Microsoft.Office.Interop.Excel.Shape shape, string token, ref string error)
        {
            MsoIOPlaceholder placeholder = null;
            try
            {
                MsoIOKey.Type shape_type = MsoIOKey.Type.VAL;
                MsoIOKey.Orientation orientation = MsoIOKey.Orientation.HORIZONTAL;
                MsoIOFont font = null;
                // AutoShapes and diagrams are treated as images just like pictures. Any shape type
                // not listed yields no placeholder.
                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoAutoShape || shape.Type == Microsoft.Office.Core.MsoShapeType.msoDiagram || shape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedPicture ||
                    shape.Type == Microsoft.Office.Core.MsoShapeType.msoPicture)
                {
                    shape_type = MsoIOKey.Type.IMG;
                }
                else if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoTextBox)
                {
                    shape_type = MsoIOKey.Type.TXT;
                    orientation = m_master.getUtil().getOrientation(shape.TextFrame.Orientation);
                    // Only text boxes get an orientation and a font. Images and groups keep
                    // horizontal orientation and a null font.
                    font = m_master.getFont(shape.TextFrame.Characters().Font, (int)shape.TextFrame.HorizontalAlignment, ref error);
                }
                else if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    shape_type = MsoIOKey.Type.GPB;
                }
                
                if (shape_type == MsoIOKey.Type.GPB || shape_type == MsoIOKey.Type.IMG || shape_type == MsoIOKey.Type.TXT)
                {
                    string reference = getShapeReference(shape);
                    bool is_value = !reference.Contains(token);
                    if (is_value)
                    {
                        // Shape keys also store rotation and the top-left cell row and column. The
                        // z-order is used to sort placeholders by drawing order.
                        placeholder = new MsoIOPlaceholder(new MsoIOKey(shape_type, shape.Left, shape.Top, shape.Width, shape.Height, shape.Rotation, shape.TopLeftCell.Row, shape.TopLeftCell.Column, getZorderPosition(shape), reference, false, MsoIOKey.Origin.PREDEFINED, orientation, is_value, font), reference);
                    }
                }
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
            return placeholder;
        }

        // works for new references:  cell value = reference prefix + XXX (prefix provided as constant of ExcelMaster class)
        string getTextRangeReference(Microsoft.Office.Interop.Excel.Worksheet sheet, Microsoft.Office.Interop.Excel.Range text_range, ref string error)
        {
            string text_range_reference = "#NoName";
            try
            {
                string text_range_cell_value = (string)text_range.get_Value(Type.Missing);
                // The value is cast to string. A numeric cell makes the cast throw, and the catch
                // keeps "#NoName" as the reference.
                if (text_range_cell_value != null && text_range_cell_value.Length > ExcelMaster.s_ReferencePrefix.Length && text_range_cell_value.StartsWith(ExcelMaster.s_ReferencePrefix))
                {
                    text_range_reference = text_range_cell_value.Substring(ExcelMaster.s_ReferencePrefix.Length);
                }
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
            return text_range_reference;
        }

        // works for existing templates
        string legacyGetTextReferenceFromCellNames(Microsoft.Office.Interop.Excel.Worksheet sheet, Microsoft.Office.Interop.Excel.Range text_range, string token, ref string error)
        {
            string text_range_reference = "#NoName";
            try
            {
                string range_name = legacyGetRangeName(text_range);
                if (range_name != null)
                {
                    int index = range_name.LastIndexOf('!');
                    // Only the part after the last '!' is kept. For example "Sheet1!Total" gives
                    // "Total", and a name without '!' is kept whole.
                    text_range_reference = index >= 0 ? range_name.Substring(index + 1) : range_name;
                    if (!text_range_reference.Contains(token))
                    {
                        // In legacy mode the cell text is overwritten with prefix plus reference,
                        // turning the template into the prefixed format. This change is saved by
                        // loadTemplate. A reference that contains the token is left unchanged.
                        text_range.set_Value(Type.Missing, ExcelMaster.s_ReferencePrefix + text_range_reference);
                    }
                }
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
            return text_range_reference;
        }

        // exists for existing templates
        string legacyGetRangeName(Microsoft.Office.Interop.Excel.Range range)
        {
            string str = null;
            try
            {
                // Reading Name on a cell without a defined name throws a COM exception. It is
                // swallowed, so the method returns null and the caller keeps "#NoName".
                if (range != null && range.Name != null)
                    str = (string)range.Name.Name;
            }
            catch (Exception)
            {
                // no handling required
            }
            return str;
        }

        private bool getExcelRangeAsImageFile(Microsoft.Office.Interop.Excel.Range page_range, string file_path, ref string error)
        {
            try
            {
                bool copy_picture = false;
                int count = 0;
                // CopyPicture is tried up to 15 times. A failing attempt only records its error
                // and retries. If all attempts fail, the clipboard read below can throw, which is
                // caught and makes the method return false.
                do
                {
                    try
                    {
                        page_range.CopyPicture(Microsoft.Office.Interop.Excel.XlPictureAppearance.xlScreen, Microsoft.Office.Interop.Excel.XlCopyPictureFormat.xlBitmap);
                        copy_picture = true;
                    }
                    catch (Exception e)
                    {
                        m_master.getUtil().error(e, ref error);
                    }
                }
                while (!copy_picture && ++count < 15);
                // Clipboard access through Windows Forms requires the calling thread to be STA.
                // The image is copied into a new Bitmap before saving, both are disposed even if
                // saving throws, and the clipboard is cleared afterwards.
                using (Image clipboard_image = Clipboard.GetImage())
                using (Bitmap image = new Bitmap(clipboard_image))
                    image.Save(file_path, ImageFormat.Png);
                Clipboard.Clear();
                return true;
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
            return false;
        }

        private void addRangeKey(ref MsoIOPage page, MsoIOPlaceholder placeholder, ref string error)
        {
            try
            {
                if (placeholder != null)
                {
                    MsoIOKey key = placeholder.key();
                    // Keys are compared with Contains, so duplicate detection depends on how
                    // MsoIOKey defines equality. The first placeholder with a given key wins.
                    if (!m_keys.Contains(key))
                    {
                        page.addPlaceholder(placeholder);
                        m_keys.Add(key);
                    }
                }
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
        }

        private int getZorderPosition(Microsoft.Office.Interop.Excel.Shape placeholder) // used to sort placeholders according to drawing order
        {
            int position = 0;
            try
            {
                // If the z-order cannot be read, the position stays 0.
                position = placeholder.ZOrderPosition;
            }
            catch (Exception)
            {
            }
            return position;
        }
    }
}
