namespace TalteRo
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Office.Interop.Excel;

    /// <summary>
    /// The table part of the report generator: a table is written into the template table its key
    /// names, or at the key's cell when the sheet has none.
    /// </summary>
    public partial class ExcelReportGenerator
    {
        /// <summary>
        /// Writes the title (one row merged across the columns), the header row and the value rows,
        /// and makes the header and value rows the table. A template table gives its place and its
        /// style, and the style is kept in table_style for the tables that follow without one.
        /// </summary>
        /// <param name="report_sheet">The worksheet of the table.</param>
        /// <param name="table_data">The table data.</param>
        /// <param name="table_style">The style carried from table to table.</param>
        /// <param name="error">The error info to update.</param>
        private bool insertTable(Worksheet report_sheet, MsoIOTableData table_data, ref object table_style, ref string error)
        {
            var ret_flag = false;
            try
            {
                MsoIOKey key = table_data.key();
                List<string> headers = table_data.headers();
                List<List<string>> values = table_data.values();
                MsoIOFont font = key.font();
                ListObject list_object = m_master.getTableItem(report_sheet, key, ref error);
                int row = list_object != null ? list_object.Range.Row : key.row();
                int col = list_object != null ? list_object.Range.Column : key.column();
                if (row > 0 && col > 0)
                {
                    int cols = headers.Count;
                    foreach (var v in values)
                        cols = Math.Max(cols, v.Count);
                    if (list_object != null)
                    {
                        if (list_object.TableStyle != null)
                            table_style = list_object.TableStyle;
                        // The template table's old content is cleared before it is refilled.
                        list_object.Range.Value = null;
                    }
                    if (table_data.title() != null)
                    {
                        Range title = report_sheet.Cells[row, col];
                        m_master.setRangeFont(title, ref font, ref error);
                        m_master.setRangeValue(title, table_data.title(), ref error);
                        if (cols > 1)
                            report_sheet.Range[title, report_sheet.Cells[row, col + cols - 1]].Merge();
                        row++;
                    }
                    int first_row = row;
                    // The header row, when there is one, goes first and is bold.
                    List<List<string>> rows = new List<List<string>>(values);
                    if (headers.Count > 0)
                        rows.Insert(0, headers);
                    for (int r = 0; r < rows.Count; r++, row++)
                    {
                        for (int c = 0; c < rows[r].Count; c++)
                        {
                            Range cell = report_sheet.Cells[row, col + c];
                            m_master.setRangeFont(cell, ref font, ref error);
                            if (r == 0 && headers.Count > 0)
                                cell.Font.Bold = true;
                            m_master.setRangeValue(cell, rows[r][c], ref error);
                        }
                    }
                    if (cols > 0 && row > first_row)
                    {
                        Range table_range = report_sheet.Range[report_sheet.Cells[first_row, col], report_sheet.Cells[row - 1, col + cols - 1]];
                        if (list_object != null)
                            list_object.Resize(table_range);
                        else
                            list_object = report_sheet.ListObjects.Add(table_range);
                        if (table_style != null)
                            list_object.TableStyle = table_style;
                    }
                    ret_flag = true;
                }
                if (list_object != null)
                    m_master.getUtil().releaseObject(list_object);
            }
            catch (Exception ex)
            {
                ret_flag = false;
                m_master.getUtil().error(ex, ref error);
            }
            return ret_flag;
        }
    }
}
