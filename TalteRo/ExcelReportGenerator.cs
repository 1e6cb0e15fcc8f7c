namespace TalteRo
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Excel;
    using Shape = Microsoft.Office.Interop.Excel.Shape;
    using ShapeRange = Microsoft.Office.Interop.Excel.ShapeRange;

    /// <summary>
    /// Define the report generator instance.
    /// </summary>
    public partial class ExcelReportGenerator
    {
        #region Private data

        private ExcelMaster m_master;

        #endregion

        #region C'tor and D'tor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelReportGenerator" /> class.
        /// </summary>
        /// <param name="report_path">The full report path of excel file.</param>
        public ExcelReportGenerator(string report_path)
        {
            m_master = new ExcelMaster(report_path);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ExcelReportGenerator" /> class.
        /// </summary>
        ~ExcelReportGenerator()
        {
            m_master = null;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the report file in temporary location.
        /// </summary>
        /// <returns>The report file path.</returns>
        public string getReportFile()
        {
            return m_master.getFile();
        }

        /// <summary>
        /// Generates the requested sheets and saves the excel file.
        /// </summary>
        /// <param name="sheets">The list of sheets to be generated.</param>
        /// <returns>The error message if any.</returns>
        public string generateExcelSheets(List<KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>> sheets)
        {
            string error = null;
            try
            {
                var dup_sheets = new List<string>();
                Worksheet prev_sheet = null;
                m_master.displayAlert(false, ref error);
                foreach (var t in sheets)
                {
                    Worksheet report_sheet = m_master.getWorkSheet(t.Key, ref error);
                    if (report_sheet != null)
                    {
                        bool is_copied = false;
                        // Placeholder references are set only the first time a base sheet name
                        // appears. When a later entry reuses the same base sheet, its copy already
                        // holds them.
                        if (!dup_sheets.Contains(t.Key))
                            foreach (var r in t.Value.Value)
                                m_master.setPlaceholderReference(report_sheet, r, r.str(), ref error);
                        // A copy is made only when the target name differs from the base sheet
                        // name. An entry with equal names fills in the base sheet itself.
                        if (t.Key != t.Value.Key)
                        {
                            try
                            {
                                // Passing prev_sheet places each copy next to the sheet handled
                                // before it, so generated sheets keep the order of the list.
                                var worksheet_copy = m_master.getCopiedWorkSheet(report_sheet, prev_sheet, ref error);
                                if (worksheet_copy != null)
                                {
                                    worksheet_copy.Name = t.Value.Key;
                                    prev_sheet = worksheet_copy;
                                    is_copied = true;
                                    // Base sheets are recorded once each, even when they are
                                    // copied several times. Each one is deleted after the loop.
                                    if (!dup_sheets.Contains(t.Key))
                                        dup_sheets.Add(t.Key);
                                }
                            }
                            catch (Exception ex)
                            {
                                error += "Base Sheet Name: " + report_sheet.Name + " Generated Sheet Name: " + t.Value.Key;
                                m_master.getUtil().error(ex, ref error);
                            }
                        }
                        // When no copy was made, the base sheet becomes the anchor for the next
                        // copy.
                        if (!is_copied)
                            prev_sheet = report_sheet;
                    }
                    // The anchor is kept alive for the next copy.
                    if (report_sheet != prev_sheet)
                        m_master.getUtil().releaseObject(report_sheet);
                }
                // Alerts are turned back on before the base sheets are deleted; deleteWorkSheet
                // turns them off for each delete.
                m_master.displayAlert(true, ref error);
                foreach (var d in dup_sheets)
                    m_master.deleteWorkSheet(d, ref error);
            }
            catch (Exception ex)
            {
                m_master.getUtil().error(ex, ref error);
            }
            // Runs whether or not an exception happened, so the workbook is always saved and
            // closed and any errors are returned together.
            m_master.saveAndcloseExcelFile(ref error);
            return error;
        }

        /// <summary>
        /// Writes the report data including placeholders, images, tables etc. and saves the excel file.
        /// </summary>
        /// <param name="values">The values to be written.</param>
        /// <param name="images">The images to be rendered.</param>
        /// <param name="tables">The tables to be written.</param>
        /// <returns>Error error info if any.</returns>
        public MsoIOBool writeReportData(MsoIOPages values, List<MsoIOImageData> images,
            List<MsoIOTableData> tables)
        {
            var ret_val = new MsoIOBool();
            string error = null;
            try
            {
                m_master.displayAlert(false, ref error);
                writeValues(values, ref error);
                writeViewsInReportFile(images, ref error);
                writeTablesInReportFile(tables, ref error);
                ret_val.setFlag(true);
                m_master.displayAlert(true, ref error);
            }
            catch (Exception ex)
            {
                ret_val.setFlag(false);
                m_master.getUtil().error(ex, ref error);
            }
            m_master.saveAndcloseExcelFile(ref error);
            ret_val.addError(error);
            return ret_val;
        }
        
        /// <summary>
        /// Writes the generated report values in excel file and saves it.
        /// </summary>
        /// <param name="values">The report values to be written.</param>
        /// <returns>Error error info if any.</returns>
        public MsoIOBool writeGeneratedReportValuesInExcelFile(MsoIOPages values)
        {
            var ret_val = new MsoIOBool();
            string error = null;
            try
            {
                writeValues(values, ref error);
                ret_val.setFlag(true);
            }
            catch (Exception ex)
            {
                ret_val.setFlag(false);
                m_master.getUtil().error(ex, ref error);
            }
            m_master.saveAndcloseExcelFile(ref error);
            ret_val.addError(error);
            return ret_val;
        }

        /// <summary>
        /// Writes the list of images based on the existing excel format and saves the excel file.
        /// </summary>
        /// <param name="images">The list of images to be rendered.</param>
        /// <returns>Error info if any.</returns>
        public MsoIOBool writeViews(List<MsoIOImageData> images)
        {
            var ret_val = new MsoIOBool();
            string error = null;
            try
            {
                writeViewsInReportFile(images, ref error);
                ret_val.setFlag(true);
            }
            catch (Exception ex)
            {
                ret_val.setFlag(false);
                m_master.getUtil().error(ex, ref error);
            }
            m_master.saveAndcloseExcelFile(ref error);
            ret_val.addError(error);
            return ret_val;
        }

        /// <summary>
        /// Writes an image in generated excel file and saves it.
        /// </summary>
        /// <param name="image_data">The image to be written.</param>
        /// <returns>Error error info if any.</returns>
        public MsoIOBool writeGeneratedReportViewInExcelFile(MsoIOImageData image_data)
        {
            var ret_val = new MsoIOBool();
            string error = null;
            try
            {
                writeImage(image_data, ref error);
                ret_val.setFlag(true);
            }
            catch (Exception ex)
            {
                ret_val.setFlag(false);
                m_master.getUtil().error(ex, ref error);
            }
            m_master.saveAndcloseExcelFile(ref error);
            ret_val.addError(error);
            return ret_val;
        }

        /// <summary>
        /// Writes a list of tables in excel file and saves it.
        /// </summary>
        /// <param name="tables">The list of tables to be written.</param>
        /// <returns>Error error info if any.</returns>
        public MsoIOBool writeTables(List<MsoIOTableData> tables)
        {
            var ret_val = new MsoIOBool();
            string error = null;
            try
            {
                writeTablesInReportFile(tables, ref error);
                ret_val.setFlag(true);
            }
            catch (Exception ex)
            {
                ret_val.setFlag(false);
                m_master.getUtil().error(ex, ref error);
            }
            m_master.saveAndcloseExcelFile(ref error);
            ret_val.addError(error);
            return ret_val;
        }

        /// <summary>
        /// Writes a table in generated excel file and saves it.
        /// </summary>
        /// <param name="table_data">The table to be written.</param>
        /// <returns>Error error info if any.</returns>
        public MsoIOBool writeGeneratedReportTableInExcelFile(MsoIOTableData table_data)
        {
            var ret_val = new MsoIOBool();
            string error = null;
            try
            {
                object table_style = null;
                // A new style holder is used for each call, so a single table never inherits a
                // style from an earlier call.
                ret_val.setFlag(writeTable(table_data, ref table_style, ref error));
            }
            catch (Exception ex)
            {
                ret_val.setFlag(false);
                m_master.getUtil().error(ex, ref error);
            }
            m_master.saveAndcloseExcelFile(ref error);
            ret_val.addError(error);
            return ret_val;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes the report values including text placeholders.
        /// </summary>
        /// <param name="pages">The sheet and the placeholders.</param>
        /// <param name="error">To update the error.</param>
        private void writeValues(MsoIOPages pages, ref string error)
        {
            try
            {
                foreach (var i in pages.getPages())
                {
                    Worksheet report_sheet = m_master.getWorkSheet(i.name(), ref error);
                    if (report_sheet != null)
                    {
                        var sheet_view = m_master.getSheetViewMode(report_sheet, ref error);
                        // Placeholders are written in normal view, and the sheet's own view is put
                        // back afterwards. Any view other than normal is switched and then
                        // restored.
                        if (sheet_view != XlWindowView.xlNormalView)
                            m_master.switchToNormalMode(report_sheet, ref error);
                        foreach (var p in i.placeholders())
                        {
                            MsoIOKey k = p.key();
                            string pr = p.reference();
                            string val = p.value();
                            MsoIOFont ofont = k.font();
                            if (k.type() == MsoIOKey.Type.VAL)
                            {
                                Range placeholder = m_master.setRangeReference(report_sheet, k, pr, ref error);
                                if (placeholder != null)
                                {
                                    m_master.setRangeFont(placeholder, ref ofont, ref error);
                                    m_master.setRangeValue(placeholder, val, ref error);
                                }
                            }
                            else if (k.type() == MsoIOKey.Type.TXT)
                            {
                                Shape holder = null;
                                if (k.origin() == MsoIOKey.Origin.PREDEFINED)
                                    holder = m_master.setShapeReference(report_sheet, k, pr, ref error);
                                else
                                {
                                    // The key's left, top, width and height are converted to
                                    // points for AddTextbox. X values use toPointX and Y values
                                    // use toPointY.
                                    var left = m_master.getUtil().toPointX(k.left(), ref error);
                                    var top = m_master.getUtil().toPointY(k.top(), ref error);
                                    var width = m_master.getUtil().toPointX(k.width(), ref error);
                                    var height = m_master.getUtil().toPointY(k.height(), ref error);
                                    holder = report_sheet.Shapes.AddTextbox(
                                        m_master.getUtil().getOrientation(k.orientation()),
                                        left, top, width, height);
                                    holder.Rotation = k.rotation();
                                    // Stores the reference in AlternativeText, which is where the
                                    // new text box keeps it.
                                    holder.AlternativeText = pr;
                                    m_master.setFont(holder.TextFrame.Characters(Type.Missing, Type.Missing).Font,
                                        ref ofont, ref error);
                                    holder.TextFrame.HorizontalAlignment = (XlHAlign) ofont.textAlignment();
                                    setZorderPosition(holder, k.zorder());
                                }
                                // A predefined key whose shape is not found leaves holder null,
                                // and its value is then skipped without writing anything.
                                if (holder != null)
                                    holder.TextFrame.Characters(Type.Missing, Type.Missing).Text = val;
                            }
                        }
                        if (sheet_view != XlWindowView.xlNormalView)
                            m_master.setSheetViewMode(report_sheet, sheet_view, ref error);
                    }
                    m_master.getUtil().releaseObject(report_sheet);
                }
            }
            catch (Exception ex)
            {
                m_master.getUtil().error(ex, ref error);
            }
        }

        /// <summary>
        /// Writes the list of images based on the existing excel format.
        /// </summary>
        /// <param name="images">The image and its reference.</param>
        /// <param name="error">The error info to update.</param>
        private void writeViewsInReportFile(List<MsoIOImageData> images, ref string error)
        {
            try
            {
                foreach (var i in images)
                   writeImage(i, ref error);
            }
            catch (Exception ex)
            {
                m_master.getUtil().error(ex, ref error);
            }
        }

        /// <summary>
        /// Writes the list of tables based on the existing excel format.
        /// </summary>
        /// <param name="tables">The table and its reference.</param>
        /// <param name="error">The error info to update.</param>
        private void writeTablesInReportFile(List<MsoIOTableData> tables, ref string error)
        {
            try
            {
                // One style object is shared by reference across all tables, so insertTable can
                // carry a style from one table to the next.
                object table_style = null;
                foreach (var t in tables)
                    writeTable(t, ref table_style, ref error);
            }
            catch (Exception ex)
            {
                m_master.getUtil().error(ex, ref error);
            }
        }

        /// <summary>
        /// Writes a table in existig excel file.
        /// </summary>
        /// <param name="table_data">The table data.</param>
        /// <param name="error">The error info to update.</param>
        private bool writeTable(MsoIOTableData table_data, ref object table_style, ref string error)
        {
            var ret_flag = false;
            try
            {
                Worksheet report_sheet = m_master.getWorkSheet(table_data.pageName(), ref error);
                if (report_sheet != null)
                    ret_flag = insertTable(report_sheet, table_data, ref table_style, ref error);
                m_master.getUtil().releaseObject(report_sheet);
            }
            catch (Exception ex)
            {
                ret_flag = false;
                m_master.getUtil().error(ex, ref error);
            }
            return ret_flag;
        }

        /// <summary>
        /// Writes an image in the existing excel file format.
        /// </summary>
        /// <param name="image_data">The image to be rendered.</param>
        /// <param name="error">The error info to update.</param>
        private void writeImage(MsoIOImageData image_data, ref string error)
        {
            try
            {
                Worksheet report_sheet = m_master.getWorkSheet(image_data.pageName(), ref error);
                if (report_sheet != null)
                {
                    var sheet_view = m_master.getSheetViewMode(report_sheet, ref error);
                    if (sheet_view != XlWindowView.xlNormalView)
                        m_master.switchToNormalMode(report_sheet, ref error);
                    insertView(report_sheet, image_data, ref error);
                    if (sheet_view != XlWindowView.xlNormalView)
                        m_master.setSheetViewMode(report_sheet, sheet_view, ref error);
                }
                m_master.getUtil().releaseObject(report_sheet);
            }
            catch (Exception ex)
            {
                m_master.getUtil().error(ex, ref error);
            }
        }

        /// <summary>
        /// Inserts the view as inage in excel.
        /// </summary>
        /// <param name="report_sheet">The worksheet to insert the image.</param>
        /// <param name="image_data">The image data.</param>
        /// <param name="error">The error error message if any.</param>
        private void insertView(Worksheet report_sheet, MsoIOImageData image_data, ref string error)
        {
            string temp_file_path = null;
            try
            {
                var key = image_data.key();
                var is_predefined = key.origin() == MsoIOKey.Origin.PREDEFINED;
                Shape group = null;
                Shape holder = (is_predefined
                    ? m_master.getShapeItem(report_sheet, image_data.key(), ref group, ref error)
                    : null);
                // A predefined key needs a placeholder shape found on the sheet, and nothing is
                // drawn when it is missing. A key of any other origin is placed using its own left
                // and top.
                if ((is_predefined && (holder != null)) || !is_predefined)
                {
                    // Ungroups first so the placeholder can be deleted on its own and the new
                    // picture is not caught inside the group.
                    if (group != null)
                        unGroup(group);
                    // A predefined picture takes the placeholder's top-left corner. Width and
                    // height always come from the image's display size, never from the
                    // placeholder.
                    float left = (holder != null) ? holder.Left : m_master.getUtil().toPointX(image_data.key().left(), ref error);
                    float top = (holder != null) ? holder.Top : m_master.getUtil().toPointY(image_data.key().top(), ref error);
                    float width = m_master.getUtil().toPointX(image_data.displayWidth(), ref error);
                    float height = m_master.getUtil().toPointY(image_data.displayHeight(), ref error);
                    temp_file_path = m_master.getUtil().saveBitmapToFile(image_data, ref error);
                    Shape first_picture = null;
                    // Adds the picture twice and keeps the first one in first_picture, which
                    // is deleted further down, so only the second picture stays on the sheet. If
                    // the loop ran once, no picture would remain.
                    for (int i = 0; i < 2; i++)
                    {
                        Shape picture = report_sheet.Shapes.AddPicture(temp_file_path, MsoTriState.msoFalse,
                            MsoTriState.msoTrue, left, top, width, height);
                        if (picture != null)
                        {
                            picture.AlternativeText = image_data.reference();
                            setZorderPosition(picture, key.zorder());
                            // Each of left, top, width and height is set again only where it
                            // differs from the requested value, so the final position and size are
                            // the computed ones.
                            if (picture.Left != left)
                                picture.Left = left;
                            if (picture.Top != top)
                                picture.Top = top;
                            if (picture.Width != width)
                                picture.Width = width;
                            if (picture.Height != height)
                                picture.Height = height;
                            // The aspect ratio is locked only after width and height are set.
                            // Locking it first could make Excel adjust one dimension when the
                            // other is changed.
                            picture.LockAspectRatio = MsoTriState.msoTrue;
                            picture.Rotation = image_data.key().rotation();
                        }
                        // Only the first pass is stored, so first_picture is always the
                        // picture from pass zero, or null if that AddPicture returned null.
                        if (i == 0)
                            first_picture = picture;
                    }
                    if (holder != null)
                    {
                        holder.Delete();
                        m_master.getUtil().releaseObject(holder);
                    }
                    // Removes the first of the two pictures added in the loop. The second picture
                    // is never held here and stays on the sheet.
                    if (first_picture != null)
                    {
                        first_picture.Delete();
                        m_master.getUtil().releaseObject(first_picture);
                    }
                    if (group != null)
                        m_master.getUtil().releaseObject(group);
                }
            }
            catch (Exception ex)
            {
                m_master.getUtil().error(ex, ref error);
            }
            finally
            {
                // The temporary bitmap is deleted also when adding the picture threw.
                if (temp_file_path != null)
                    File.Delete(temp_file_path);
            }
        }

        /// <summary>
        /// Ungroups the grouped shapes.
        /// </summary>
        /// <param name="group">The grouped shape.</param>
        private void unGroup(Shape group)
        {
            if (group != null)
            {
                try
                {
                    ShapeRange sr = group.Ungroup();
                    var count = sr.Count;
                    // ShapeRange items are indexed from 1 through Count. Nested groups are
                    // ungrouped recursively, and each COM item is released after use.
                    for (int i = 1; i <= count; i++)
                    {
                        Shape s = sr.Item(i);
                        if (s.Type == MsoShapeType.msoGroup)
                            unGroup(s);
                        m_master.getUtil().releaseObject(s);
                    }
                    m_master.getUtil().releaseObject(sr);
                }
                catch (Exception)
                {
                    //ignored
                }
            }
        }

        /// <summary>
        /// Sets the z-ordering position of the shape.
        /// </summary>
        /// <param name="placeholder">The shape to be z-ordered.</param>
        /// <param name="zorder">The z-ordering value.</param>
        private void setZorderPosition(Shape placeholder, int zorder)
        {
            try
            {
                if (placeholder != null)
                    placeholder.ZOrder((MsoZOrderCmd)zorder);
            }
            catch (Exception)
            {
                //ingored
            }
        }

        #endregion
    }
}
