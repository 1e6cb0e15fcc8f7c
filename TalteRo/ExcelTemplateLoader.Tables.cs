using System;

namespace TalteRo
{
    /// <summary>
    /// The table part of the template loader: Excel tables (ListObjects) become TAB placeholders.
    /// </summary>
    public partial class ExcelTemplateLoader
    {
        // collects tables: the reference is held in the table's first header cell as reference prefix + XXX
        // (written there by ExcelMaster.setTableReference)
        private void getExcelTableRanges(Microsoft.Office.Interop.Excel.Worksheet worksheet, ref Microsoft.Office.Interop.Excel.Range sheet_range, ref MsoIOPage page, string token, ref string error)
        {
            try
            {
                foreach (Microsoft.Office.Interop.Excel.ListObject list_object in worksheet.ListObjects)
                {
                    try
                    {
                        Microsoft.Office.Interop.Excel.Range table_range = list_object.Range;
                        Microsoft.Office.Interop.Excel.Range header_cell = table_range[1, 1];
                        string reference = "#NoName";
                        if (m_legacyMode)
                        {
                            // In legacy mode the table name becomes the reference, written back with
                            // the prefix like the shape names; loadTemplate saves it.
                            reference = list_object.Name;
                            m_master.setTableReference(list_object, reference);
                        }
                        else
                        {
                            string table_reference = m_master.getTableReference(list_object);
                            if (table_reference != null && table_reference.Length > ExcelMaster.s_ReferencePrefix.Length && table_reference.StartsWith(ExcelMaster.s_ReferencePrefix))
                                reference = table_reference.Substring(ExcelMaster.s_ReferencePrefix.Length);
                        }
                        bool is_value = !reference.Contains(token);
                        if (is_value)
                        {
                            // The key holds the table's geometry and its top-left cell, by which
                            // ExcelMaster.getTableItem finds the table again.
                            addRangeKey(ref page, new MsoIOPlaceholder(new MsoIOKey(MsoIOKey.Type.TAB, (float)table_range.Left, (float)table_range.Top, (float)table_range.Width, (float)table_range.Height, table_range.Row, table_range.Column, 0, reference, false, MsoIOKey.Origin.PREDEFINED, MsoIOKey.Orientation.HORIZONTAL, is_value, m_master.getFont(header_cell.Font, (int)header_cell.HorizontalAlignment, ref error)), reference), ref error);
                        }
                        m_master.getUtil().releaseObject(table_range);
                    }
                    catch (Exception e)
                    {
                        // A table whose header cell holds a value other than text is recorded and skipped.
                        m_master.getUtil().error(e, ref error);
                    }
                    m_master.getUtil().releaseObject(list_object);
                }
            }
            catch (Exception e)
            {
                m_master.getUtil().error(e, ref error);
            }
        }
    }
}
