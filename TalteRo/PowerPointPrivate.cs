/*
 * Drives one PowerPoint application instance and one presentation. The constructor resolves the
 * path, then opens the file or starts a new deck if none exists, and caches its section
 * properties. Callers then find shapes by an MsoIOKey, rename them, add, copy or delete slides,
 * move font settings between MsoIOFont and text frames, export slides as PNG, and trim sections.
 * Apart from the constructor and getUtil, each public method sends exceptions to m_utils.error
 * with the caller's ref string and returns null, false or a default. Work ends with
 * saveAndcloseFile or closePowerPoint, after which the presentation is closed.
 */
using System;
using System.Collections.Generic;


namespace TalteRo
{
    class PowerPointPrivate
    {
        #region member vars
     
        Microsoft.Office.Interop.PowerPoint.Application m_pptApp;
        Microsoft.Office.Interop.PowerPoint.Presentation m_ppt;
        Microsoft.Office.Interop.PowerPoint.Presentations m_ppts;
        /// <summary>
        /// Read once after the presentation is opened; null when no presentation could be opened or
        /// created.
        /// </summary>
        Microsoft.Office.Interop.PowerPoint.SectionProperties m_sectionProperty;
        string m_file;
        Utilities m_utils;
        /// <summary>
        /// Maps a lowercase extension without a dot to the SaveAs format; built only when a path is
        /// given.
        /// </summary>
        Dictionary<string, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType> m_formats;

        #endregion

        #region initialization

        /// <summary>
        /// With a null or empty path nothing beyond m_utils is set, so the file, format map,
        /// application and presentation all stay null and later calls end in their catch blocks.
        /// </summary>
        public PowerPointPrivate(string file_path, bool read_only, bool with_show_window)
        {
            m_utils = new Utilities();
            if (!String.IsNullOrEmpty(file_path))
            {
                // Made absolute here so later File.Exists checks and SaveAs calls do not depend on
                // the working directory at that moment.
                m_file = System.IO.Path.GetFullPath(file_path);

                // set type formats
                m_formats = new Dictionary<string, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType>();
                m_formats["ppt"] = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsPresentation;
                m_formats["pptx"] = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsOpenXMLPresentation;
                m_formats["pptm"] = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsOpenXMLPresentationMacroEnabled;
                m_formats["pot"] = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsTemplate;
                m_formats["potx"] = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsOpenXMLTemplate;
                m_formats["potm"] = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsOpenXMLTemplateMacroEnabled;

                initializePowerPoint(read_only, with_show_window);
                // If initializePowerPoint failed, m_ppt is null and sections stay unavailable, so
                // getSectionName returns null.
                m_sectionProperty = m_ppt != null ? m_ppt.SectionProperties : null;
            }
        }

        ~PowerPointPrivate()
        {
            m_utils = null;
        }

        #endregion

        #region public methods

        public void displayAlert(bool flag, ref string err)
        {
            try
            {
                // true turns on all alerts and false turns them all off; deleteSlide also turns
                // them off and leaves them off.
                m_pptApp.DisplayAlerts = flag ? Microsoft.Office.Interop.PowerPoint.PpAlertLevel.ppAlertsAll : Microsoft.Office.Interop.PowerPoint.PpAlertLevel.ppAlertsNone;
            }
            catch (Exception error) { m_utils.error(error, ref err); }
            finally { }
        }

        /// <summary>
        /// Only keys whose origin is PREDEFINED are searched; for any other origin, or a null
        /// slide, the result is null. group and belongs_to_layout are set as side results.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Shape getShape(Microsoft.Office.Interop.PowerPoint.Slide slide, MsoIOKey key, ref Microsoft.Office.Interop.PowerPoint.Shape group, 
                                                                  Boolean search_custom_layout, ref Boolean belongs_to_layout, ref string error)
        {
            Microsoft.Office.Interop.PowerPoint.Shape shape = null;

            try
            {
                if (slide != null)
                {
                    if (key.origin() == MsoIOKey.Origin.PREDEFINED)
                    {
                        // The layout is searched before the slide, so a layout shape wins when
                        // both match the key. belongs_to_layout becomes true only for a hit here;
                        // without this search it keeps the caller's value.
                        if (search_custom_layout)
                        {
                            List <Microsoft.Office.Interop.PowerPoint.Shape> shapes = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
                            Microsoft.Office.Interop.PowerPoint.CustomLayout custom_layout = slide.CustomLayout;
                            foreach (Microsoft.Office.Interop.PowerPoint.Shape sh in custom_layout.Shapes)
                                shapes.Add(sh);
                            shape = findShape(shapes, key, ref group, ref error);
                            belongs_to_layout = shape != null;
                        }

                        if (shape == null)
                        {
                            List<Microsoft.Office.Interop.PowerPoint.Shape> shapes = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
                            foreach (Microsoft.Office.Interop.PowerPoint.Shape sh in slide.Shapes)
                                shapes.Add(sh);
                            shape = findShape(shapes, key, ref group, ref error);
                        }
                    }
                }
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }

            return shape;
        }

        /// <summary>
        /// Checks shapes in list order and stops at the first hit. A shape matches by name; a
        /// group's members are matched only by position and size; any other shape is matched by
        /// position and size.
        /// </summary>
        Microsoft.Office.Interop.PowerPoint.Shape findShape(List<Microsoft.Office.Interop.PowerPoint.Shape> shapes, MsoIOKey key, ref Microsoft.Office.Interop.PowerPoint.Shape group, ref string error)
        {
            Microsoft.Office.Interop.PowerPoint.Shape found = null;

            try
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
                {
                    if (shape.Name == key.str())
                    {
                        found = shape;
                    }
                    else if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                    {
                        found = getGroupShapeItem(shape, key, ref error);
                        // group ends up as the containing group when the match is a group member.
                        // A group without a match resets it to null, so an earlier caller value
                        // does not survive.
                        group = found != null ? shape : null;
                    }
                    else if (matchShape(shape, key, ref error))
                        found = shape;

                    if (found != null)
                        break;
                }
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }

            return found;
        }

        /// <summary>
        /// GroupItems is 1-based. Only the group's direct items are checked, by geometry alone, and
        /// the first match wins.
        /// </summary>
        Microsoft.Office.Interop.PowerPoint.Shape getGroupShapeItem(Microsoft.Office.Interop.PowerPoint.Shape group, MsoIOKey key, ref string err)
        {
            Microsoft.Office.Interop.PowerPoint.Shape found = null;
            try
            {
                int count = group.GroupItems.Count;
                Microsoft.Office.Interop.PowerPoint.GroupShapes items = group.GroupItems;
                for (int i = 1; i <= count; i++)
                {
                    Microsoft.Office.Interop.PowerPoint.Shape shape = items[i];
                    if (matchShape(shape, key, ref err))
                    {
                        found = shape;
                        break;
                    }
                }
            }
            catch (Exception error) { m_utils.error(error, ref err); }
            finally { }
            return found;
        }

        bool matchShape(Microsoft.Office.Interop.PowerPoint.Shape shape, MsoIOKey key, ref string err)
        {
            bool ret = false;
            try
            {
                // Exact float equality on all four values, so a shape moved or resized by any
                // fraction of a point no longer matches its key.
                ret = shape.Left == key.left() && shape.Top == key.top()
                    && shape.Width == key.width() && shape.Height == key.height();
            }
            catch (Exception er) { m_utils.error(er, ref err); }
            finally { }
            return ret;
        }

        /// <summary>
        /// Renames whatever shape getShape returns. With search_custom_layout the renamed shape may
        /// be the layout's own shape rather than one on the slide.
        /// </summary>
        public void setShapeReference(Microsoft.Office.Interop.PowerPoint.Slide slide, MsoIOKey key, string reference, 
                                      Boolean search_custom_layout, ref string error)
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Shape group = null;
                Boolean belongs_to_layout = false;
                Microsoft.Office.Interop.PowerPoint.Shape shape = getShape(slide, key, ref group, search_custom_layout, ref belongs_to_layout, ref error);
                if (shape != null)
                {
                    shape.Name = reference;
                }
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
        }

        /// <summary>
        /// The format map is matched with the default case-sensitive comparer, so an extension only
        /// hits when getFileExtention returns it lowercase and without a dot. Anything else,
        /// including null, falls back to ppSaveAsDefault.
        /// </summary>
        Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType getFileFormat(string file_path, ref string error)
        {
            Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType fileFormat = Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsDefault;

            try
            {
                string ext = m_utils.getFileExtention(file_path, ref error);
                if (ext != null && m_formats.ContainsKey(ext))
                    fileFormat = m_formats[ext];
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }

            return fileFormat;
        }

        public Utilities getUtil() { return m_utils; }

        public Boolean containsHeaderLayout(Microsoft.Office.Interop.PowerPoint.Slide slide, ref string error)
        {
            Boolean ret = false;
            try
            {
                Microsoft.Office.Interop.PowerPoint.CustomLayout custom_layout = slide.CustomLayout;
                // A case-sensitive substring test: a layout named "Title HEADER 2" matches,
                // "Header" does not.
                ret = custom_layout != null && custom_layout.Name.Contains("HEADER");
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
            return ret;
        }

        /// <summary>
        /// custom_layout_slide serves as a memo across calls. While it is null, the slide's layout
        /// is tested and a match stores the slide's name. Once set, only the slide with that same
        /// name returns true. For example, a first hit on "Slide3" stores it, and later calls are
        /// true only for Slide3.
        /// </summary>
        public Boolean hasCustomHeaderLayout(Microsoft.Office.Interop.PowerPoint.Slide slide, ref string custom_layout_slide, ref string error)
        {
            Boolean hasHeaderLayout = false;
            try
            {
                hasHeaderLayout = custom_layout_slide == null ? containsHeaderLayout(slide, ref error) : custom_layout_slide == slide.Name;
                if (hasHeaderLayout && custom_layout_slide == null)
                    custom_layout_slide = slide.Name;
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
            return hasHeaderLayout;
        }

        /// <summary>
        /// Layout shapes come first when included, then the slide's own shapes. On an exception the
        /// list holds whatever was gathered so far.
        /// </summary>
        public List<Microsoft.Office.Interop.PowerPoint.Shape> getShapes(Microsoft.Office.Interop.PowerPoint.Slide slide, Boolean including_customlayout, ref string error)
        {
            List<Microsoft.Office.Interop.PowerPoint.Shape> shapes = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
            try
            {
                if (including_customlayout)
                {
                    Microsoft.Office.Interop.PowerPoint.CustomLayout custom_layout = slide.CustomLayout;
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in custom_layout.Shapes)
                        shapes.Add(shape);
                }

                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in slide.Shapes)
                    shapes.Add(shape);
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
            return shapes;
        }

        #region PowerPoint Object Initialization and Finalization

        /// <summary>
        /// An existing file is opened with the given read-only and window flags and Untitled off.
        /// Otherwise an empty presentation with no window is added; it gets a path only when
        /// saveAndcloseFile or saveAs calls SaveAs. Errors go to a local string, so the
        /// constructor's caller gets no message and only sees a null presentation.
        /// </summary>
        void initializePowerPoint(Boolean read_only, Boolean with_show_window)
        {
            try
            {
                // A new application instance is started for each object.
                m_pptApp = new Microsoft.Office.Interop.PowerPoint.Application();
                m_ppts = m_pptApp.Presentations;
                if (!System.IO.File.Exists(m_file))
                    m_ppt = m_ppts.Add(Microsoft.Office.Core.MsoTriState.msoFalse);
                else
                    m_ppt = m_ppts.Open(m_file, read_only ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse,
                        Microsoft.Office.Core.MsoTriState.msoFalse,
                        with_show_window ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse);
            }
            catch (Exception e) { string err = null; m_utils.error(e, ref err); }
            finally { }
        }

        #endregion

        /// <summary>
        /// Builds the key "name#index" from the slide's 1-based section index; a slide in section 2
        /// named "Intro" gives "Intro#2". removeAllChaptersExcept compares against this form. The
        /// result is null when there are no sections.
        /// </summary>
        public string getSectionName(Microsoft.Office.Interop.PowerPoint.Slide slide, ref string error)
        {
            string sectionName = null;
            try
            {
                if (m_sectionProperty != null && m_sectionProperty.Count > 0)
                {
                    sectionName = m_sectionProperty.Name(slide.sectionIndex) + "#" + slide.sectionIndex;
                }
            }
            catch (Exception err)
            {
                m_utils.error(err, ref error);
            }
            finally { }

            return sectionName;
        }

        public Microsoft.Office.Interop.PowerPoint.Slides getSlides(ref string error)
        {
            Microsoft.Office.Interop.PowerPoint.Slides slides = null;
            // Null when no presentation is open; getSlide and createNewSlide rely on this to skip
            // their lookups.
            try  { slides = m_ppt != null ? m_ppt.Slides : null; }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
            return slides;
        }

        public Microsoft.Office.Interop.PowerPoint.Slide getSlide(int index, ref string error)
        {
            Microsoft.Office.Interop.PowerPoint.Slide slide = null;
            try
            {
                Microsoft.Office.Interop.PowerPoint.Slides slides = getSlides(ref error);
                // Slide indexes are 1-based; an index above Count gives null instead of an
                // exception.
                slide = slides != null && index <= slides.Count ? slides[index] : null;
                m_utils.releaseObject(slides);
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
            return slide;
        }


        public Microsoft.Office.Interop.PowerPoint.Slide getSlide(string name, ref string error)
        {
            Microsoft.Office.Interop.PowerPoint.Slide slide = null;
            try
            {
                Microsoft.Office.Interop.PowerPoint.Slides slides = getSlides(ref error);
                // An unknown name makes the Slides lookup throw, which lands in the catch and
                // leaves the result null.
                slide = slides != null ? slides[name] : null;
                m_utils.releaseObject(slides);
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
            return slide;
        }

        public string exportSlideAsImage(Microsoft.Office.Interop.PowerPoint.Slide slide, ref string error)
        {
            string tempFilePath = null;
            try
            {
                if (slide != null)
                {
                    // The file is named after the slide in the temp folder, so exporting two
                    // slides of the same name writes to one file.
                    tempFilePath = System.IO.Path.GetTempPath() + slide.Name + ".png";
                    // The pixel size comes from the slide size in points through m_utils.toPixX
                    // and toPixY, so the image keeps the slide's aspect.
                    slide.Export(tempFilePath, "PNG", (int)m_utils.toPixX(m_ppt.PageSetup.SlideWidth, ref error), (int)m_utils.toPixY(m_ppt.PageSetup.SlideHeight, ref error));
                }
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
            return tempFilePath;
        }

        public void saveAndcloseFile(ref string error)
        {
            try
            {
                // A read-only presentation is never saved here, only closed.
                if (m_ppt.ReadOnly == Microsoft.Office.Core.MsoTriState.msoFalse)
                {
                    // A deck never written to disk has no path for Save, so SaveAs writes it to
                    // m_file in the format taken from its extension.
                    if (!System.IO.File.Exists(m_file))
                        m_ppt.SaveAs(m_file, getFileFormat(m_file, ref error), Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                    else
                    {
                        bool saved = false;
                        try { m_ppt.Save(); saved = true; }
                        catch { }
                        finally { }
                        // If Save throws for any reason, the deck is written once more with SaveAs
                        // to m_file; an error from that second attempt reaches the outer catch.
                        if (!saved)
                            m_ppt.SaveAs(m_file, getFileFormat(m_file, ref error), Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                    }
                }
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
            // The deck is closed even when saving failed.
            closePowerPoint(ref error);
        }

        /// <summary>
        /// m_ppt is not cleared, so every call that uses the presentation fails once this has run.
        /// </summary>
        public void closePowerPoint(ref string error)
        {
            try
            {
                m_ppt.Close();
                // PowerPoint serves every deck open on this machine, so it is quit only when none
                // is left.
                if (m_ppts.Count == 0) m_pptApp.Quit();
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
        }

        public void showPowerPointFile(ref string error)
        {
            try
            {
                // Only a hidden application is made visible; the call never hides it.
                if (m_pptApp != null && m_pptApp.Visible == Microsoft.Office.Core.MsoTriState.msoFalse)
                    m_pptApp.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
        }

        public Boolean saveAs(string file_name, ref string error)
        {
            Boolean ret = false;
            try
            {
                // Forward slashes become backslashes, so "out/deck.pptx" is saved as
                // "out\deck.pptx", and the format comes from the new name's extension. After
                // SaveAs the presentation belongs to the new path, while m_file still names the
                // original file.
                string path_name = file_name.Replace("/", "\\");
                if (file_name != null)
                    m_ppt.SaveAs(path_name, getFileFormat(path_name, ref error), Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
                ret = true;
            }
            catch (Exception err) { ret = false; m_utils.error(err, ref error); }
            finally { }
            return ret;
        }

        /// <summary>
        /// Strips mapping names from slide shapes; layout shapes are not touched.
        /// </summary>
        public void clearMappings(ref string error)
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Slides slides = getSlides(ref error);
                foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in slides)
                {
                    int i = 0;
                    // Each slide has its own try, so an error on one slide is recorded and the
                    // loop goes on with the next.
                    try
                    {
                        Microsoft.Office.Interop.PowerPoint.Shapes shapes = slide.Shapes;
                        foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
                        {
                            // Prefix tests are case-sensitive. The counter restarts on each slide
                            // and counts only renamed shapes: MPVAL_a, Title, MPIMG_b become
                            // Shape1, Title, Shape2.
                            if (shape.Name.StartsWith("MPIMG") || shape.Name.StartsWith("MPVAL") || shape.Name.StartsWith("MPTAB"))
                                shape.Name = "Shape" + ++i;
                            m_utils.releaseObject(shape);
                        }
                        m_utils.releaseObject(shapes);
                    }
                    catch (Exception err) { m_utils.error(err, ref error); }
                    finally { }
                    m_utils.releaseObject(slide);
                }
                m_utils.releaseObject(slides);
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
        }

        public Microsoft.Office.Core.CustomXMLParts getXmlParams(ref string error)
        {
            Microsoft.Office.Core.CustomXMLParts mappings = null;

            try {
                  // Null when no presentation is open.
                  mappings = m_ppt != null ? m_ppt.CustomXMLParts : null; 
            }
            catch (Exception err) { m_utils.error(err, ref error); }
            finally { }
            return mappings;
        }

        public void deleteSlide(string name, ref string err)
        {
            try
            {
                m_pptApp.DisplayAlerts = Microsoft.Office.Interop.PowerPoint.PpAlertLevel.ppAlertsNone;
                // An unknown name throws in the lookup, so nothing is deleted and the message goes
                // to err.
                m_ppt.Slides[name].Delete();
            }
            catch (Exception error) { m_utils.error(error, ref err); }
            finally { }
        }

        public Microsoft.Office.Interop.PowerPoint.Slide getCopiedSlide(Microsoft.Office.Interop.PowerPoint.Slide source_slide, ref string err)
        {
            Microsoft.Office.Interop.PowerPoint.Slide slide = null;
            try
            {
                if (source_slide != null)
                {
                    // The duplicate is placed right after the source. It is returned only when the
                    // range holds exactly one slide, read with the 1-based _Index.
                    Microsoft.Office.Interop.PowerPoint.SlideRange dupRange = source_slide.Duplicate();
                    if (dupRange.Count == 1)
                        slide = dupRange._Index(1);
                }
            }
            catch (Exception error) { m_utils.error(error, ref err); }
            finally { }
            return slide;
        }

        public Microsoft.Office.Interop.PowerPoint.Slide createNewSlide(int index, string base_slide_name, ref string err)
        {
            Microsoft.Office.Interop.PowerPoint.Slide slide = null;
            try
            {
                Microsoft.Office.Interop.PowerPoint.Slides slides = getSlides(ref err);
                Microsoft.Office.Interop.PowerPoint.Slide srcSlide = getSlide(base_slide_name, ref err);
                // An index of 0 appends: with 5 slides the new one goes to position 6. The layout
                // is taken from the named slide, or from the first slide when that name is not
                // found.
                slide = slides != null ? slides.AddSlide(index == 0 ? slides.Count + 1 : index, srcSlide != null ? srcSlide.CustomLayout : slides[1].CustomLayout) : null;
                // Delete all the shapes on the slide 
                if (slide != null)
                {
                    // The new slide keeps only its layout. The placeholders added from the layout
                    // are deleted so the slide starts empty, from the last one so none is skipped.
                    for (int i = slide.Shapes.Count; i > 0; i--)
                    {
                        Microsoft.Office.Interop.PowerPoint.Shape shape = slide.Shapes[i];
                        shape.Delete();
                        m_utils.releaseObject(shape);
                    }
                }
                // The source slide and the collection are passed to releaseObject only after
                // AddSlide has read the layout from them.
                m_utils.releaseObject(srcSlide);
                m_utils.releaseObject(slides);
            }
            catch (Exception error) { getUtil().error(error, ref err); }
            finally { }
            return slide;
        }

        /// <summary>
        /// Each setting applies to the whole text range. The alignment value is cast straight to
        /// PpParagraphAlignment, so textAlignment must return PowerPoint's numeric alignment
        /// values.
        /// </summary>
        public void setFont(Microsoft.Office.Interop.PowerPoint.TextFrame text_frame, MsoIOFont font, ref string err)
        {
            try
            {
                if (text_frame != null && font != null)
                {
                    text_frame.TextRange.Font.Name = font.name();
                    text_frame.TextRange.Font.Size = font.size();
                    text_frame.TextRange.Font.Color.RGB = (Int32)font.colorRGB();
                    text_frame.TextRange.Font.Bold = font.bold() ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                    text_frame.TextRange.Font.Italic = font.italic() ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                    text_frame.TextRange.Font.Underline = font.underline() ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                    text_frame.TextRange.Font.Shadow = font.shadow() ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                    text_frame.TextRange.Font.Subscript = font.subscript() ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                    text_frame.TextRange.Font.Superscript = font.superscript() ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                    text_frame.TextRange.ParagraphFormat.Alignment = (Microsoft.Office.Interop.PowerPoint.PpParagraphAlignment)font.textAlignment();
                }
                else if (text_frame != null)
                {
                    // Without a font, size is set to 9 and bold, italic, underline and shadow are
                    // turned off. Name, colour, sub- and superscript and alignment keep their
                    // current values.
                    text_frame.TextRange.Font.Size = 9;
                    text_frame.TextRange.Font.Bold = Microsoft.Office.Core.MsoTriState.msoFalse;
                    text_frame.TextRange.Font.Italic = Microsoft.Office.Core.MsoTriState.msoFalse;
                    text_frame.TextRange.Font.Underline = Microsoft.Office.Core.MsoTriState.msoFalse;
                    text_frame.TextRange.Font.Shadow = Microsoft.Office.Core.MsoTriState.msoFalse;
                }
            }
            catch (Exception error) { getUtil().error(error, ref err); }
            finally { }
        }
        /// <summary>
        /// Only msoTrue counts as on, so a range with mixed formatting reports that flag as off.
        /// The alignment is not read from the font; the caller's value is stored as given.
        /// </summary>
        public MsoIOFont getFont(Microsoft.Office.Interop.PowerPoint.Font font, int alignment, ref string err)
        {
            MsoIOFont ioFont = null;
            try
            {
                if (font != null)
                {
                    Microsoft.Office.Core.MsoTriState on = Microsoft.Office.Core.MsoTriState.msoTrue;
                    ioFont = new MsoIOFont(font.Name, font.Size, font.Color.RGB, font.Bold == on, font.Italic == on,
                        font.Underline == on, font.Shadow == on, font.Subscript == on, font.Superscript == on, alignment);
                }
            }
            catch (Exception error) { getUtil().error(error, ref err); }
            finally { }
            return ioFont;
        }

        /// <summary>
        /// Keeps one section, named in the "name#index" form from getSectionName, and deletes every
        /// other section together with its slides. An empty name, or one that matches no section,
        /// leaves the presentation unchanged.
        /// </summary>
        public void removeAllChaptersExcept(string chapterToKeep, ref string err)
        {
            try
            {
                if (chapterToKeep.Length == 0)
                {
                    //No chapter was specified, so not removing any chapters
                    return;
                }

                //Find the index of the chapter to keep
                int iChapterFound = -1;
                for (int index = 1; index <= m_sectionProperty.Count; index++)
                {
                    // The key is built from the positions before any deletion, so it matches what
                    // getSectionName returned earlier.
                    string sectionName = m_sectionProperty.Name(index) + "#" + index;
                    if (sectionName == chapterToKeep)
                    {
                        iChapterFound = index;
                        break;
                    }
                }
                if (iChapterFound < 0)
                {
                    return;
                }

                // Sections after the kept one go first, from the end, so the kept section's index
                // stays valid. With A, B, C, D and "B#2" kept, D and C are deleted here.
                while (m_sectionProperty.Count > iChapterFound)
                {
                    m_sectionProperty.Delete(m_sectionProperty.Count, true);
                }
                // Then the first section is deleted until one is left: A goes, and only B remains
                // at index 1.
                while (m_sectionProperty.Count > 1)
                {
                    m_sectionProperty.Delete(1, true);
                }
            }
            catch (Exception error) { m_utils.error(error, ref err); }
            finally { }
        }



        #endregion
    }
}
