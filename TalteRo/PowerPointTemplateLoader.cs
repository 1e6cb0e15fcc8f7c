/*
 * Opens a PowerPoint file through PowerPointPrivate and turns each visible slide into an MsoIOPage
 * holding a list of MsoIOPlaceholder trees, each node carrying an MsoIOKey. loadTemplate drives
 * the walk. loadSlide chooses shapes and builds group nodes. createPlaceholder maps each shape to
 * a key type. getKey reads geometry, orientation and font. getCellPlaceholders adds one child per
 * table cell. A caller-given name token marks shapes to leave out. Errors are not thrown: each
 * step appends them to a string passed by ref, and the string ends up on the page or the
 * collection. loadTemplate closes PowerPoint when it finishes.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace TalteRo
{

    /// <summary>
    /// Class used to load the template information for a PowerPoint file
    /// </summary>
    public class PowerPointTemplateLoader
    {
        private PowerPointPrivate m_private;

        //============================================================================
        public PowerPointTemplateLoader(string file_path)
        {
            // Opened with the second argument true and the third false. In PowerPointUtilities
            // those same positions are read_only and with_window.
            m_private = new PowerPointPrivate(file_path, true, false);
        }

        //============================================================================
        ~PowerPointTemplateLoader()
        {
            // Only drops the reference. PowerPoint itself is closed by loadTemplate, not here.
            m_private = null;
        }

        //============================================================================
        public MsoIOPages loadTemplate(string token)
        {
            MsoIOPages page_collection = new MsoIOPages();
            string error = null;
            try
            {
                // The whole slide walk sits in one try. An exception on one slide stops the
                // remaining slides, but the pages gathered so far are still returned.
                Slides slides = m_private.getSlides(ref error);
                // Records whether the previous visible slide had a header layout. Hidden slides
                // never reach loadSlide, so they leave this value unchanged.
                bool previous_had_header_layout = false;
                foreach (Slide slide in slides)
                {
                    // Hidden slides are skipped: no page and no exported image.
                    if (slide.SlideShowTransition.Hidden == MsoTriState.msoFalse)
                    {
                        MsoIOPage page = loadSlide(slide, token, ref previous_had_header_layout);
                        page_collection.addPage(page);
                        // Export errors go into the local error string, which is attached to the
                        // collection at the end and never to a page.
                        m_private.exportSlideAsImage(slide, ref error);
                    }
                    // Each slide object is handed to releaseObject after use, hidden or not. The
                    // slides collection is released after the loop.
                    m_private.getUtil().releaseObject(slide);
                }
                m_private.getUtil().releaseObject(slides);
            }
            catch (Exception e)
            {
                // Any exception becomes text in the same error string instead of escaping to the
                // caller.
                m_private.getUtil().error(e, ref error);
            }
            finally
            {

            }

            // Runs after the try on both the normal and the failure path. Errors from closing join
            // the same string.
            m_private.closePowerPoint(ref error);
            // The combined errors from reading, exporting and closing are attached once, to the
            // collection.
            page_collection.addError(error);
            return page_collection;
        }

        //============================================================================
        private MsoIOPage loadSlide(Slide slide, string token, ref bool previous_had_header_layout)
        {
            string error = null;
            // Name and section are read before the try. A failure here escapes loadSlide and is
            // caught by loadTemplate's handler, which then ends the slide walk.
            MsoIOPage mso_page = new MsoIOPage(slide.Name, m_private.getSectionName(slide, ref error));
            List<MsoIOPlaceholder> mso_placeholders = new List<MsoIOPlaceholder>();
            try
            {
                bool has_available_header_layout = m_private.containsHeaderLayout(slide, ref error);
                // The flag passed to getShapes is true only when this slide has a header layout
                // and the previous visible slide did not. For slides with layouts yes, yes, no, it
                // is true, false, false.
                List<Microsoft.Office.Interop.PowerPoint.Shape> shapes = m_private.getShapes(slide, !previous_had_header_layout ? has_available_header_layout : false, ref error);
                previous_had_header_layout = has_available_header_layout;

                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
                {
                    // Groups are kept whatever their name. The token check applies only to
                    // ungrouped shapes here, and to each group member inside createPlaceholder.
                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                    {
                        Microsoft.Office.Interop.PowerPoint.GroupShapes gpt = shape.GroupItems;
                        if (gpt != null)
                        {
                            // The group becomes a GPB placeholder, rotation included. It is added
                            // even when no member qualifies, so an empty group still yields one
                            // node.
                            MsoIOPlaceholder plh_group = new MsoIOPlaceholder(getKey(MsoIOKey.Type.GPB, shape, true, 0, 0, token, ref error), shape.Name);

                            // Start from 1 (MSO Interop limitation)
                            int gp_count = gpt.Count;
                            for (int gp_item = 1; gp_item <= gp_count; gp_item++)
                            {
                                // Members that createPlaceholder rejects come back null and are
                                // skipped.
                                MsoIOPlaceholder plh_gpitm = createPlaceholder(gpt[gp_item], token, ref error);
                                if (plh_gpitm != null)
                                {
                                    // Links go both ways: the child is added to the group, and the
                                    // group is set as the child's parent.
                                    plh_group.addChild(plh_gpitm);
                                    plh_gpitm.setParent(plh_group);
                                }
                            }

                            mso_placeholders.Add(plh_group);
                        }
                    }
                    else
                    {
                        // Non mapped placeholders should include Chapter Title
                        if (!shape.Name.Contains(token))
                        {
                            MsoIOPlaceholder mso_placeholder = createPlaceholder(shape, token, ref error);
                            if (mso_placeholder != null)
                                mso_placeholders.Add(mso_placeholder);
                        }

                    }
                }

                // Placeholders are attached only after the loop finishes. An exception midway
                // leaves the page with none, and the error is recorded instead.
                mso_page.setPlaceholders(mso_placeholders);
            }
            catch (Exception e)
            {
                m_private.getUtil().error(e, ref error);
            }
            finally
            {

            }
            // Page-level errors, including any from getSectionName, stay on this page and are not
            // copied to the collection.
            mso_page.addError(error);
            return mso_page;
        }

        //============================================================================
        private MsoIOPlaceholder createPlaceholder(Microsoft.Office.Interop.PowerPoint.Shape shape, string token, ref string error)
        {
            MsoIOPlaceholder placeholder = null;
            try
            {
                // CEL is the fallback. A shape still typed CEL after the checks below gets no
                // placeholder, and null is returned.
                MsoIOKey.Type shp_type = MsoIOKey.Type.CEL;
                // Shape details           
               if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoTextBox)
                    shp_type = MsoIOKey.Type.VAL;
                else if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoAutoShape ||
                            shape.Type == Microsoft.Office.Core.MsoShapeType.msoCallout ||
                            shape.Type == Microsoft.Office.Core.MsoShapeType.msoPicture ||
                            shape.Type == Microsoft.Office.Core.MsoShapeType.msoShapeTypeMixed ||
                            shape.Type == Microsoft.Office.Core.MsoShapeType.msoSmartArt ||
                            shape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedPicture ||
                            shape.Type == Microsoft.Office.Core.MsoShapeType.msoFreeform ||
                            shape.Type == Microsoft.Office.Core.MsoShapeType.msoDiagram ||
                            shape.Type == Microsoft.Office.Core.MsoShapeType.msoCanvas)
                    shp_type = MsoIOKey.Type.IMG;
                else if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoTable)
                    shp_type = MsoIOKey.Type.TAB;
                else if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoPlaceholder)
                {//MS Office 16 Placeholders             
                    // For layout placeholders the content decides the type. A table gives TAB,
                    // otherwise a text frame gives VAL, otherwise IMG when there is no chart. A
                    // chart placeholder stays CEL and is dropped.
                    if (shape.HasTable == MsoTriState.msoTrue)
                        shp_type = MsoIOKey.Type.TAB;
                    else if (shape.HasTextFrame == MsoTriState.msoTrue)
                        shp_type = MsoIOKey.Type.VAL;
                    else if (shape.HasChart == MsoTriState.msoFalse)
                        shp_type = MsoIOKey.Type.IMG;
                }

                // Non mapped shapes 
                if (!(shape.Name.Contains(token) || shp_type == MsoIOKey.Type.CEL))
                {
                    // Passing true makes getKey keep the shape's rotation. For TAB,
                    // getCellPlaceholders then adds a child for each cell to this placeholder
                    // through ref.
                    placeholder = new MsoIOPlaceholder(getKey(shp_type, shape, true, 0, 0, token, ref error), shape.Name);
                    // Continue digging cells
                    if (shp_type == MsoIOKey.Type.TAB)
                        getCellPlaceholders(shape, shape.Name, ref placeholder, token, ref error);   // Insert table cells
                }


            }
            catch (Exception e)
            {
                m_private.getUtil().error(e, ref error);
            }
            finally
            {

            }
            // Null when the shape was filtered out or an exception happened before the placeholder
            // was created. Both callers check for null.
            return placeholder;
        }

        //============================================================================
        private void getFillPlaceholders(MsoIOKey.Type type, ref List<Microsoft.Office.Interop.PowerPoint.Shape> shapes, ref List<MsoIOPlaceholder> placeholders, string token, ref string error)
        {
            // Makes one placeholder of the given type for each non-null shape, with no token or
            // type filtering. A failure stops the loop, keeping the entries already added.
            try
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
                    if (shape != null)
                        placeholders.Add(new MsoIOPlaceholder(getKey(type, shape, true, 0, 0, token, ref error), shape.Name));
            }
            catch (Exception e)
            {
                m_private.getUtil().error(e, ref error);
            }
            finally
            {

            }
        }

        //============================================================================
        private MsoIOKey getKey(MsoIOKey.Type type, Microsoft.Office.Interop.PowerPoint.Shape shape, bool rotation, int row, int col, string token, ref string error)
        {
            MsoIOKey key = null;
            try
            {
                // Orientation comes from the text frame when the shape has one. Shapes without
                // text are HORIZONTAL.
                MsoIOKey.Orientation orientation = shape.HasTextFrame == MsoTriState.msoTrue ? m_private.getUtil().getOrientation(shape.TextFrame.Orientation) : MsoIOKey.Orientation.HORIZONTAL;

                string reference = "Name";
                bool mappable = true;
                try
                {
                    // Cells get the literal reference "Name" and are always mappable. Other shapes
                    // use their own name and are mappable only when it lacks the token. The inner
                    // try keeps these defaults if reading the name throws.
                    reference = type == MsoIOKey.Type.CEL ? "Name" : shape.Name;
                    // A shape is mappable only when its name does not contain the token.
                    mappable = type == MsoIOKey.Type.CEL ? true : !shape.Name.Contains(token);
                }
                catch (Exception)
                {
                }


                MsoIOFont font = null;
                // Font source is the shape's own text frame first. For a table it is cell (2,1)
                // when there are at least two rows, otherwise cell (1,1). For anything else there
                // is no font. A five-row table takes its font from row 2; a one-row table takes it
                // from row 1.
                TextFrame tf = shape.HasTextFrame == MsoTriState.msoTrue ? shape.TextFrame
                                                     : shape.HasTable == MsoTriState.msoTrue ? shape.Table.Rows.Count > 1 ? shape.Table.Cell(2, 1).Shape.TextFrame
                                                                                                              : shape.Table.Cell(1, 1).Shape.TextFrame
                                                     : null;
                if (tf != null)
                    font = m_private.getFont(tf.TextRange.Font, (int)tf.TextRange.ParagraphFormat.Alignment, ref error);

                // Cells pass rotation false and so get 0. Pixel is always false and origin always
                // PREDEFINED. An exception before this line leaves key null, and the caller still
                // wraps that null in a placeholder.
                key = new MsoIOKey(type, shape.Left, shape.Top, shape.Width, shape.Height, rotation ? shape.Rotation : 0, row, col, getZorderPosition(shape), reference, false, MsoIOKey.Origin.PREDEFINED, orientation, mappable, font);
            }
            catch (Exception e)
            {
                m_private.getUtil().error(e, ref error);
            }
            finally
            {
            }
            return key;
        }

        //============================================================================
        private void getCellPlaceholders(Microsoft.Office.Interop.PowerPoint.Shape table_shape, string table_name, ref MsoIOPlaceholder table_placeholder, string token, ref string error)
        {
            try
            {
                // Shapes without a table give null here, and the method then adds nothing.
                Microsoft.Office.Interop.PowerPoint.Table table = table_shape.HasTable == MsoTriState.msoTrue ? table_shape.Table : null;

                if (table != null)
                {
                    int row_count = table.Rows.Count;
                    int col_count = table.Columns.Count;

                    // Start from 1 (MSO Interop limitation)
                    for (int row = 1; row <= row_count; row++)
                        for (int col = 1; col <= col_count; col++)
                        {
                            // Indices are 1-based and go straight into the key, so the top-left
                            // cell is stored as row 1, column 1. A 2 by 3 table yields six
                            // children in row order.
                            Microsoft.Office.Interop.PowerPoint.Shape cell_shape = table.Cell(row, col).Shape;
                            if (cell_shape != null)
                            {
                                // Every cell placeholder carries the table's name, not a name of
                                // its own.
                                MsoIOPlaceholder cell_placeholder = new MsoIOPlaceholder(getKey(MsoIOKey.Type.CEL, cell_shape, false, row, col, token, ref error), table_name);
                                table_placeholder.addChild(cell_placeholder);
                                // Cells become direct children of the table placeholder. The
                                // nested call below also attaches to the same table placeholder.
                                cell_placeholder.setParent(table_placeholder);

                                // Check cell consists of Table/Group
                                getCellPlaceholders(cell_shape, table_name, ref table_placeholder, token, ref error);
                            }
                        }
                }
            }
            catch (Exception e)
            {
                // An exception stops the scan, keeping the cells already added.
                m_private.getUtil().error(e, ref error);
            }
            finally
            {

            }
        }
        //============================================================================
        private int getZorderPosition(Microsoft.Office.Interop.PowerPoint.Shape placeholder)
        {
            // Stays 0 when ZOrderPosition cannot be read, so such shapes report position 0.
            int zorder = 0;

            try
            {
                zorder = placeholder.ZOrderPosition;
            }
            catch (Exception)
            {
            }
            finally
            {
            }

            return zorder;
        }
    }
}
