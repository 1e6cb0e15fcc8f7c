/*
 * Fills a PowerPoint report file, opened through a PowerPointPrivate helper, with text values,
 * pictures and tables, and can also copy, reorder and add slides. Every public method runs its
 * work inside a try block and collects messages in one error string, which is passed by ref
 * through every helper. Whatever happened before, each public method then calls saveAndcloseFile
 * and returns that string, either directly or inside an MsoIOBool with a success flag. The private
 * writers find target slides by name. They either reuse a predefined shape found by key, which
 * they fill, replace or delete, or they place a new shape at the key's coordinates converted to
 * points. Within one call, the writers share a custom_layout_slide string by ref and pass it to
 * hasCustomHeaderLayout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace TalteRo
{
    public class PowerPointReportGenerator
    {
        /// <summary>
        /// Helper that owns the opened presentation. All slide and shape lookups, font setting,
        /// error formatting and saving go through it.
        /// </summary>
        PowerPointPrivate m_private;

        /// <summary>
        /// Opens the report through PowerPointPrivate. The two false arguments are passed
        /// unchanged.
        /// </summary>
        public PowerPointReportGenerator(string report_path)
        {
            m_private = new PowerPointPrivate(report_path, false, false);
        }

        /// <summary>
        /// Only drops the helper reference; nothing is saved or closed here.
        /// </summary>
        ~PowerPointReportGenerator()
        {
            m_private = null;
        }

        /// <summary>
        /// Each entry maps a template slide name (Key) to a target slide name (Value.Key) and the
        /// shape keys to tag (Value.Value). Entries whose two names differ copy the template,
        /// rename the copy and place it right after the previously placed slide. Entries with equal
        /// names leave the slide in place and only move the insert point. Example: template A at
        /// index 2 with entries A-&gt;A1 and A-&gt;A2 sets the insert point to 3. A1 is moved to 3
        /// and A2 to 4, and deleting A afterwards leaves A1 and A2 at indexes 2 and 3.
        /// </summary>
        public string generateSlides(List<KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>> slides)
        {
            string error = null;
            try
            {
                List<string> template_slides_for_deletion_after_copy = new List<string>();
                // Zero means not set yet. The first slide that is found sets it to the index just
                // after that slide.
                int insert_at_slide_index = 0;
                string custom_layout_slide = null;
                foreach (KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>> pair in slides)
                {
                    // Names that are not found give null and the entry is skipped; getSlide may
                    // add to error.
                    Slide slide = m_private.getSlide(pair.Key, ref error);
                    if (slide != null)
                    {
                        if (insert_at_slide_index == 0)
                            insert_at_slide_index = slide.SlideIndex + 1;

                        if (pair.Key != pair.Value.Key)
                        {
                            // Shape references are set on the template only before its first copy.
                            // Later copies of the same template already carry them.
                            // hasCustomHeaderLayout is evaluated again for each key.
                            if (!template_slides_for_deletion_after_copy.Contains(pair.Key))
                            {
                                foreach (MsoIOKey msoio_key in pair.Value.Value)
                                    m_private.setShapeReference(slide, msoio_key, msoio_key.str(), m_private.hasCustomHeaderLayout(slide, ref custom_layout_slide, ref error), ref error);
                            }
                            // Inner try, so a failed copy is recorded and the remaining entries
                            // still run.
                            try
                            {
                                Slide copied_slide = m_private.getCopiedSlide(slide, ref error);
                                if (copied_slide != null)
                                {
                                    copied_slide.Name = pair.Value.Key;
                                    if (!template_slides_for_deletion_after_copy.Contains(pair.Key))
                                        template_slides_for_deletion_after_copy.Add(pair.Key);

                                    // Chains copies: each one lands right after the one placed
                                    // before it, keeping the order of the list.
                                    if (copied_slide.SlideIndex != insert_at_slide_index)
                                        copied_slide.MoveTo(insert_at_slide_index);

                                    insert_at_slide_index = copied_slide.SlideIndex + 1;
                                }
                            }
                            catch (Exception e) { m_private.getUtil().error(e, ref error); }
                        }
                        else
                            insert_at_slide_index = slide.SlideIndex + 1;
                    }
                }
                // Deletion waits until the loop ends because a later entry may still copy the same
                // template.
                foreach (string template_slide_for_deletion in template_slides_for_deletion_after_copy)
                    m_private.deleteSlide(template_slide_for_deletion, ref error); // delete all template slides after insertion of copied slides
            }
            catch (Exception e)
            {
                m_private.getUtil().error(e, ref error);
            }
            // Runs even after an exception, so the file is always saved and closed with whatever
            // was done.
            m_private.saveAndcloseFile(ref error);
            return error;
        }

        /// <summary>
        /// Key names the slide after which a new slide is created, and Value is the new slide's
        /// name. Slides are created in the dictionary's enumeration order. When the Key slide is
        /// not found, index 0 and an empty name are passed to createNewSlide instead.
        /// </summary>
        public string createNewSlides(Dictionary<string, string> slides)
        {
            string error = null;
            try
            {
                foreach (KeyValuePair<string, string> pair in slides)
                {
                    Slide template_slide = m_private.getSlide(pair.Key, ref error);
                    Slide created_slide = m_private.createNewSlide(template_slide == null ? 0 : template_slide.SlideIndex + 1, template_slide == null ? "" : template_slide.Name, ref error);
                    if (created_slide != null)
                        created_slide.Name = pair.Value;
                }
            }
            catch (Exception e) { m_private.getUtil().error(e, ref error); }
            m_private.saveAndcloseFile(ref error);

            return error;
        }

        /// <summary>
        /// Writes values, then images, then tables, sharing custom_layout_slide across the three.
        /// The helpers catch their own exceptions, so the flag can be true while error still holds
        /// messages.
        /// </summary>
        public MsoIOBool writeReportData(MsoIOPages values, List<MsoIOImageData> images, List<MsoIOTableData> tables)
        {
            MsoIOBool result = new MsoIOBool();
            string error = null;
            try
            {
                string custom_layout_slide = null;

                writeValues(values, ref custom_layout_slide, ref error);

                writeImagesIntoReportFile(images, ref custom_layout_slide, ref error);

                writeTablesIntoReportFile(tables, ref custom_layout_slide, ref error);

                result.setFlag(true);
            }
            catch (Exception e) { result.setFlag(false); m_private.getUtil().error(e, ref error); }
            m_private.saveAndcloseFile(ref error);
            result.addError(error);
            return result;
        }

        /// <summary>
        /// Same as writeReportData, but for text values only.
        /// </summary>
        public MsoIOBool writeGeneratedReportValues(MsoIOPages values)
        {
            MsoIOBool result = new MsoIOBool();
            string error = null;
            try
            {
                string custom_layout_slide = null;

                writeValues(values, ref custom_layout_slide, ref error);

                result.setFlag(true);
            }
            catch (Exception e) { result.setFlag(false); m_private.getUtil().error(e, ref error); }
            m_private.saveAndcloseFile(ref error);
            result.addError(error);
            return result;
        }

        /// <summary>
        /// Writes a list of images, with the same save-and-report pattern as writeReportData.
        /// </summary>
        public MsoIOBool writeImages(List<MsoIOImageData> images)
        {
            MsoIOBool result = new MsoIOBool();
            string error = null;
            try
            {
                string custom_layout_slide = null;
                writeImagesIntoReportFile(images, ref custom_layout_slide, ref error);

                result.setFlag(true);
            }
            catch (Exception e) { result.setFlag(false); m_private.getUtil().error(e, ref error); }
            m_private.saveAndcloseFile(ref error);
            result.addError(error);
            return result;
        }

        /// <summary>
        /// Writes one image through writeImage and then saves and closes the file.
        /// </summary>
        public MsoIOBool writeGeneratedImage(MsoIOImageData image_data)
        {
            MsoIOBool result = new MsoIOBool();
            string error = null;
            try
            {
                string custom_layout_slide = null;
                writeImage(image_data, ref custom_layout_slide, ref error);

                result.setFlag(true);
            }
            catch (Exception e) { result.setFlag(false); m_private.getUtil().error(e, ref error); }
            m_private.saveAndcloseFile(ref error);
            result.addError(error);
            return result;
        }

        /// <summary>
        /// Writes a list of tables, with the same save-and-report pattern as writeReportData.
        /// </summary>
        public MsoIOBool writeTables(List<MsoIOTableData> tables)
        {
            MsoIOBool result = new MsoIOBool();
            string error = null;
            try
            {
                string custom_layout_slide = null;
                writeTablesIntoReportFile(tables, ref custom_layout_slide, ref error);

                result.setFlag(true);
            }
            catch (Exception e) { result.setFlag(false); m_private.getUtil().error(e, ref error); }
            m_private.saveAndcloseFile(ref error);
            result.addError(error);
            return result;
        }

        /// <summary>
        /// Writes one table through writeTable and then saves and closes the file.
        /// </summary>
        public MsoIOBool writeGeneratedTable(MsoIOTableData table_data)
        {
            MsoIOBool result = new MsoIOBool();
            string error = null;
            try
            {
                string custom_layout_slide = null;
                writeTable(table_data, ref custom_layout_slide, ref error);

                result.setFlag(true);
            }
            catch (Exception e) { result.setFlag(false); m_private.getUtil().error(e, ref error); }
            m_private.saveAndcloseFile(ref error);
            result.addError(error);
            return result;
        }

        /// <summary>
        /// Writes values into the cells of an existing table on a named slide, addressed by each
        /// cell key's row and column. Example: for a 3x2 table, a key with row 4 is skipped and row
        /// 2, column 2 is written. The table shape is renamed only when both the slide and the
        /// table are found.
        /// </summary>
        public MsoIOBool writeGeneratedTableCells(string slide_name, MsoIOKey table_key, List<MsoIOPlaceholder> cells, string table_mapping_reference)
        {
            MsoIOBool result = new MsoIOBool();
            string error = null;
            try
            {
                Slide slide = m_private.getSlide(slide_name, ref error);
                if (slide != null)
                {
                    // Uses containsHeaderLayout here, where the other writers call
                    // hasCustomHeaderLayout with the shared custom_layout_slide.
                    bool has_custom_header_layout = m_private.containsHeaderLayout(slide, ref error);

                    bool is_containing_custom_layout = false;
                    Shape old_table_group = null;
                    Shape table_shape = m_private.getShape(slide, table_key, ref old_table_group, has_custom_header_layout, ref is_containing_custom_layout, ref error);
                    if (table_shape != null)
                    {
                        Table table = table_shape == null || table_shape.HasTable != MsoTriState.msoTrue ? null : table_shape.Table;
                        if (table != null)
                        {
                            foreach (MsoIOPlaceholder cell in cells)
                            {
                                int row = cell.key().row();
                                int col = cell.key().column();

                                // Cells outside the table's current size are skipped instead of
                                // growing the table.
                                if (table.Rows.Count < row || table.Columns.Count < col)
                                    continue;

                                Cell table_cell = table.Cell(row, col);
                                // The cell's left border is read before writing, and
                                // writeCellValue applies it to all four sides, so the table keeps
                                // its existing border look.
                                MsoLineDashStyle cellBorderStyle = table_cell.Borders[PpBorderType.ppBorderLeft].DashStyle;
                                int color = table_cell.Borders[PpBorderType.ppBorderLeft].ForeColor.RGB;
                                float weight = table_cell.Borders[PpBorderType.ppBorderLeft].Weight;
                                if (table_cell != null)
                                    writeCellValue(table_cell, cell.value(), cell.key().font(), cellBorderStyle, weight, color, ref error);
                            }
                            table_shape.Name = table_mapping_reference;
                        }
                    }
                }
                result.setFlag(true);
            }
            catch (Exception e) { result.setFlag(false); m_private.getUtil().error(e, ref error); }
            m_private.saveAndcloseFile(ref error);
            result.addError(error);
            return result;
        }

        /// <summary>
        /// For each page, finds its slide by name and handles each placeholder. Keys of PREDEFINED
        /// origin reuse an existing shape found by getShape. Any other origin creates a text box at
        /// the key's geometry, with rotation, no bullets, the key's font and z-order. The text and
        /// the shape name are then set only on shapes that have a text frame. Predefined shapes are
        /// not given the key's font, so they keep their own formatting. One try covers all pages,
        /// so an exception stops the pages that remain.
        /// </summary>
        private void writeValues(MsoIOPages values, ref string custom_layout_slide, ref string error)
        {
            try
            {
                foreach (MsoIOPage page in values.getPages())
                {
                    Slide slide = m_private.getSlide(page.name(), ref error);
                    if (slide != null)
                    {
                        foreach (MsoIOPlaceholder placeholder in page.placeholders())
                        {
                            MsoIOKey key = placeholder.key();
                            string reference = placeholder.reference();
                            string value = placeholder.value();

                            MsoIOFont values_font = key.font();
                            Shape old_text_placeholder_group = null;
                            Shape new_text_placeholder = null;
                            if (key.origin() == MsoIOKey.Origin.PREDEFINED)
                            {
                                bool is_containing_custom_layout = false;
                                new_text_placeholder = m_private.getShape(slide, key, ref old_text_placeholder_group, m_private.hasCustomHeaderLayout(slide, ref custom_layout_slide, ref error), ref is_containing_custom_layout, ref error);

                            }
                            else
                            {
                                // Horizontal values go through toPointX and vertical ones through
                                // toPointY.
                                float left = m_private.getUtil().toPointX(key.left(), ref error);
                                float top = m_private.getUtil().toPointY(key.top(), ref error);
                                float width = m_private.getUtil().toPointX(key.width(), ref error);
                                float height = m_private.getUtil().toPointY(key.height(), ref error);

                                new_text_placeholder = slide.Shapes.AddTextbox(m_private.getUtil().getOrientation(key.orientation()), left, top, width, height);
                                new_text_placeholder.Rotation = key.rotation();
                                new_text_placeholder.TextFrame.TextRange.ParagraphFormat.Bullet.Type = PpBulletType.ppBulletNone;
                                if (values_font != null)
                                    m_private.setFont(new_text_placeholder.TextFrame, values_font, ref error);
                                setZorderPosition(new_text_placeholder, key.zorder());
                            }

                            // A predefined key with no matching shape gives null here and is
                            // skipped without adding an error.
                            if (new_text_placeholder != null && new_text_placeholder.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                            {
                                new_text_placeholder.TextFrame.TextRange.Text = value;
                                new_text_placeholder.Name = reference;
                            }
                        }
                    }
                }
            }
            catch (Exception e) { m_private.getUtil().error(e, ref error); }
        }

        /// <summary>
        /// writeImage catches its own exceptions, so one failing image does not stop the loop.
        /// </summary>
        private void writeImagesIntoReportFile(List<MsoIOImageData> images, ref string custom_layout_slide, ref string error)
        {
            try
            {
                foreach (MsoIOImageData image_data in images)
                    writeImage(image_data, ref custom_layout_slide, ref error);

            }
            catch (Exception e) { m_private.getUtil().error(e, ref error); }
        }

        /// <summary>
        /// writeTable catches its own exceptions, so one failing table does not stop the loop.
        /// </summary>
        private void writeTablesIntoReportFile(List<MsoIOTableData> tables, ref string custom_layout_slide, ref string error)
        {
            try
            {
                foreach (MsoIOTableData table_data in tables)
                    writeTable(table_data, ref custom_layout_slide, ref error);

            }
            catch (Exception e) { m_private.getUtil().error(e, ref error); }
        }

        /// <summary>
        /// Adds a new table, either over a predefined placeholder or at the key's coordinates. Over
        /// a placeholder it takes that shape's box, its first cell's border and its table style,
        /// then deletes it. Rows are the value rows plus one for headers and one for a title.
        /// Example: a title, 3 headers and 4 value rows give a table of 6 rows and 3 columns.
        /// Without headers the table gets 2 columns.
        /// </summary>
        private void writeTable(MsoIOTableData table_data, ref string custom_layout_slide, ref string error)
        {
            try
            {
                Slide slide = m_private.getSlide(table_data.pageName(), ref error);
                bool predefinedPlaceholder = table_data.key().origin() == MsoIOKey.Origin.PREDEFINED;
                Shape placeholder = null;
                bool belongs_to_layout = false;

                if (predefinedPlaceholder)
                {
                    Shape table_group = null;
                    placeholder = slide != null ? m_private.getShape(slide, table_data.key(), ref table_group, m_private.hasCustomHeaderLayout(slide, ref custom_layout_slide, ref error), ref belongs_to_layout, ref error) : null;

                    // A group that contained the placeholder is dissolved into separate shapes
                    // before the placeholder is measured and deleted.
                    if (table_group != null)
                        unGroup(table_group);


                }
                // Continue when a placeholder was found, or when the key is not predefined. A
                // predefined key with no matching shape writes nothing.
                if (placeholder != null || !predefinedPlaceholder)
                {
                    // A found placeholder gives its own box in points. Otherwise the key's
                    // coordinates are converted.
                    float left = placeholder != null ? placeholder.Left : m_private.getUtil().toPointX(table_data.key().left(), ref error);
                    float top = placeholder != null ? placeholder.Top : m_private.getUtil().toPointY(table_data.key().top(), ref error);
                    float width = placeholder != null ? placeholder.Width : m_private.getUtil().toPointX(table_data.key().width(), ref error);
                    float height = placeholder != null ? placeholder.Height : m_private.getUtil().toPointY(table_data.key().height(), ref error);

                    List<string> headers = table_data.headers();
                    int cols = headers.Count > 0 ? headers.Count : 2;
                    List<List<string>> values = table_data.values();
                    int rows = values.Count + (headers.Count > 0 ? 1 : 0) + (table_data.title() != null ? 1 : 0);

                    // When the placeholder belongs to the slide's custom layout, the new table
                    // goes on that layout instead of the slide.
                    Microsoft.Office.Interop.PowerPoint.Shapes slide_shapes = belongs_to_layout ? slide.CustomLayout.Shapes : slide.Shapes;
                    Shape new_table_shape = slide_shapes.AddTable(rows, cols, left, top, width, height);

                    MsoLineDashStyle cellBorderStyle = MsoLineDashStyle.msoLineSolid;
                    // This default is used only when no template table exists. It is in the Interop
                    // RGB form, like the values read from a template.
                    int color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black);
                    float weight = 1.0f;

                    // Border style, color and weight come from the left border of the template
                    // table's first cell.
                    if (placeholder != null && placeholder.HasTable == MsoTriState.msoTrue) // take Border Style from existing table
                    {
                        Row row = placeholder.Table.Rows[1];
                        if (row != null)
                        {
                            Cell cell = row.Cells[1];
                            cellBorderStyle = cell.Borders[PpBorderType.ppBorderLeft].DashStyle;
                            color = cell.Borders[PpBorderType.ppBorderLeft].ForeColor.RGB;
                            weight = cell.Borders[PpBorderType.ppBorderLeft].Weight;
                        }
                    }

                    // With no value rows insertTable is not called. The table is then left with
                    // default cells, no title or header text and no reference name.
                    if (new_table_shape != null && table_data.values().Count > 0)
                        insertTable(slide, new_table_shape, table_data, (placeholder != null && placeholder.HasTable == MsoTriState.msoTrue) ? placeholder.Table.Style.Id : null, cellBorderStyle, weight, color, ref error);

                    // The placeholder is deleted only after its table style id has been read for
                    // insertTable.
                    if (placeholder != null)
                        placeholder.Delete();

                    setZorderPosition(new_table_shape, table_data.key().zorder());
                }
            }
            catch (Exception e) { m_private.getUtil().error(e, ref error); }
        }

        /// <summary>
        /// Fills the rows top to bottom with a running 1-based row index: an optional title row, an
        /// optional header row, then one row per value list. Example: without a title but with
        /// headers, the headers go in row 1 and the values start in row 2. Alerts are turned off
        /// through displayAlert before any cell is written.
        /// </summary>
        private void insertTable(Slide slide, Shape new_table_shape, MsoIOTableData table_data, string style_id, MsoLineDashStyle cell_border_style, float weight, int color_rgb, ref String error)
        {
            m_private.displayAlert(false, ref error);
            try
            {
                List<string> headers = table_data.headers();
                int cols = headers.Count > 0 ? headers.Count : 2;
                List<List<string>> values = table_data.values();

                if (new_table_shape != null)
                {
                    Table new_table = new_table_shape.Table;

                    MsoIOFont font = table_data.key().font();

                    int i = 0;
                    // The key's font object itself is switched to bold for the title and header
                    // and back to non-bold for the values, so it is left non-bold afterwards.
                    font.setBold(true);
                    // A separate try, so a failed title merge or write still lets the header and
                    // value rows be filled.
                    try
                    {
                        string title = table_data.title();
                        if (title != null)
                        {
                            Row title_row = new_table.Rows[++i];
                            Cell first_cell = title_row.Cells[1];
                            // Merges the first cell through the last cell of the row into one
                            // cell, so the title spans the full width.
                            first_cell.Merge(title_row.Cells[title_row.Cells.Count]);
                            writeCellValue(first_cell, title, font, cell_border_style, weight, color_rgb, ref error);
                        }
                    }
                    catch (Exception e) { m_private.getUtil().error(e, ref error); }

                    if (headers.Count > 0)
                    {
                        Row header = new_table.Rows[++i];
                        for (int col = 1; col <= cols; col++)
                            writeCellValue(header.Cells[col], headers[col - 1], font, cell_border_style, weight, color_rgb, ref error);

                    }

                    font.setBold(false);

                    // The row after the title and header, or row 1 when neither exists.
                    int row_indx = ++i;

                    foreach (List<string> row_values in values)
                    {
                        Row row = new_table.Rows[row_indx++];
                        if (row != null)
                        {
                            int col = 1;
                            // Columns are filled from 1 in the order of the row's values.
                            foreach (string value in row_values)
                                writeCellValue(row.Cells[col++], value, font, cell_border_style, weight, color_rgb, ref error);
                        }
                    }
                    // The name is set before the style is applied.
                    new_table_shape.Name = table_data.reference();
                    if (style_id != null)
                        new_table.ApplyStyle(style_id, true); // very slow operation which should be called after table value setting
                }


            }
            catch (Exception e) { m_private.getUtil().error(e, ref error); }
        }

        /// <summary>
        /// Writes the text and font, then sets all four borders of the cell to the same style,
        /// color and weight. Cells without a text frame are left unchanged.
        /// </summary>
        private void writeCellValue(Cell cell, string value, MsoIOFont table_font, MsoLineDashStyle cell_border_style, float border_weight, int border_color, ref String error)
        {
            try
            {
                if (cell != null && cell.Shape.HasTextFrame == MsoTriState.msoTrue)
                {
                    cell.Shape.TextFrame.TextRange.Text = value;
                    m_private.setFont(cell.Shape.TextFrame, table_font, ref error);

                    cell.Borders[PpBorderType.ppBorderBottom].DashStyle = cell_border_style;
                    cell.Borders[PpBorderType.ppBorderBottom].ForeColor.RGB = border_color;
                    cell.Borders[PpBorderType.ppBorderBottom].Weight = border_weight;
                    cell.Borders[PpBorderType.ppBorderLeft].DashStyle = cell_border_style;
                    cell.Borders[PpBorderType.ppBorderLeft].ForeColor.RGB = border_color;
                    cell.Borders[PpBorderType.ppBorderLeft].Weight = border_weight;
                    cell.Borders[PpBorderType.ppBorderRight].DashStyle = cell_border_style;
                    cell.Borders[PpBorderType.ppBorderRight].ForeColor.RGB = border_color;
                    cell.Borders[PpBorderType.ppBorderRight].Weight = border_weight;
                    cell.Borders[PpBorderType.ppBorderTop].DashStyle = cell_border_style;
                    cell.Borders[PpBorderType.ppBorderTop].ForeColor.RGB = border_color;
                    cell.Borders[PpBorderType.ppBorderTop].Weight = border_weight;
                }
            }
            catch (Exception e) { m_private.getUtil().error(e, ref error); }
        }

        /// <summary>
        /// Ungroups recursively. Ungroup returns a 1-based range of the released shapes, and any of
        /// them that is still a group is ungrouped in turn. Any exception is ignored and leaves the
        /// remaining shapes as they are.
        /// </summary>
        private void unGroup(Shape group)
        {
            if (group != null)
            {
                try
                {
                    var shapes = group.Ungroup();
                    var count = shapes.Count;
                    for (int i = 1; i <= count; i++)
                    {
                        Shape shape = shapes[i];
                        if (shape.Type == MsoShapeType.msoGroup) // Ungroup() function is not complete
                            unGroup(shape);
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Saves the image's bitmap to a file and inserts it on the named slide. Position comes
        /// from a found predefined placeholder or else from the key. Size always comes from
        /// displayWidth and displayHeight, not from the placeholder. A predefined key with no
        /// matching shape adds nothing.
        /// </summary>
        private void writeImage(MsoIOImageData image_data, ref string custom_layout_slide, ref string error)
        {
            string path = null;
            try
            {
                Slide slide = m_private.getSlide(image_data.pageName(), ref error);
                if (slide != null)
                {
                    bool predefinedPlaceholder = image_data.key().origin() == MsoIOKey.Origin.PREDEFINED;
                    Shape image_group = null;
                    bool belongs_to_layout = false;

                    Shape placeholder = predefinedPlaceholder ? m_private.getShape(slide, image_data.key(), ref image_group, m_private.hasCustomHeaderLayout(slide, ref custom_layout_slide, ref error), ref belongs_to_layout, ref error) : null;
                    // Continues when a predefined placeholder was found or when the key is not
                    // predefined.
                    if ((placeholder != null && predefinedPlaceholder) || !predefinedPlaceholder)
                    {
                        if (image_group != null)
                            unGroup(image_group);

                        float left = placeholder != null ? placeholder.Left : m_private.getUtil().toPointX(image_data.key().left(), ref error);
                        float top = placeholder != null ? placeholder.Top : m_private.getUtil().toPointY(image_data.key().top(), ref error);
                        float width = m_private.getUtil().toPointX(image_data.displayWidth(), ref error);
                        float height = m_private.getUtil().toPointY(image_data.displayHeight(), ref error);

                        // The saved file path is kept in path so the finally block can delete the
                        // file.
                        path = m_private.getUtil().saveBitmapToFile(image_data, ref error);

                        Shape first_picture = null;
                        // Two identical pictures are added on purpose. The first one is kept in
                        // first_picture and deleted afterwards, and the second one stays. Removing
                        // the loop would leave a picture whose rotation may not apply when the
                        // placeholder was rotated.
                        for (int i = 0; i < 2; i++) // workaround - set to predefined reference, to set rotation, if placeholder rotation is not 0 (bug in powerpoint api?)
                        {

                            Microsoft.Office.Interop.PowerPoint.Shapes slide_shapes = belongs_to_layout ? slide.CustomLayout.Shapes : slide.Shapes;
                            Shape new_picture = slide_shapes.AddPicture(path, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, left, top, width, height);

                            if (new_picture != null)
                            {
                                new_picture.Name = image_data.reference();
                                // Each of position and size is written back only when AddPicture
                                // returned a different value.
                                if (new_picture.Left != left)
                                    new_picture.Left = left;
                                if (new_picture.Top != top)
                                    new_picture.Top = top;
                                if (new_picture.Width != width)
                                    new_picture.Width = width;
                                if (new_picture.Height != height)
                                    new_picture.Height = height;

                                // The aspect ratio is locked only after width and height are both
                                // set, so both explicit values apply.
                                new_picture.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                                new_picture.Rotation = image_data.key().rotation();

                                setZorderPosition(new_picture, image_data.key().zorder());
                            }


                            if (i == 0)
                            {
                                first_picture = new_picture;
                            }
                        }

                        // The placeholder is deleted and its COM reference released once the
                        // picture has replaced it.
                        if (placeholder != null)
                        {
                            placeholder.Delete();
                            m_private.getUtil().releaseObject(placeholder);
                        }
                        if (first_picture != null) // workaround
                        {
                            first_picture.Delete();
                            m_private.getUtil().releaseObject(first_picture);// workaround
                        }
                    }
                    // The slide reference is released whether or not a picture was added.
                    m_private.getUtil().releaseObject(slide);
                }

            }
            catch (Exception e) { m_private.getUtil().error(e, ref error); }
            // The temporary bitmap file is removed once both pictures are embedded, or adding them
            // threw. AddPicture is called with LinkToFile false, so the slide does not need the
            // file.
            finally { if (path != null) File.Delete(path); }
        }

        /// <summary>
        /// Casts the key's integer to an MsoZOrderCmd. Any exception from ZOrder is ignored, and
        /// the shape then stays at the position where it was added.
        /// </summary>
        private void setZorderPosition(Shape placeholder, int zorder)
        {
            try
            {
                if (placeholder != null)
                    placeholder.ZOrder((MsoZOrderCmd)zorder);
            }
            catch (Exception) { }
        }

    }
}
