/*
 * Builds a small deck for each test with the PowerPointTestFiles helpers, runs one PowerPoint job
 * on it through PowerPointProxy, then reopens the saved file and checks shape names, geometry,
 * text and slide order. The later tests call PowerPointUtilities, PowerPointTemplateLoader and
 * PowerPointReportGenerator directly to pin the matching and addressing rules the jobs rely on.
 * Each test that needs a deck saves it into a new folder, so none depends on another's file.
 * Shapes are addressed by MsoIOKey, read from an existing shape with KeyOf or given as numbers
 * with Key; PREDEFINED keys are matched against template shapes, while DYNAMIC keys in these tests
 * place new shapes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using TalteRo;
using Xunit;
using static Tests.PowerPointTestFiles;

namespace Tests {
    /// <summary>
    /// Each PowerPoint job end to end: PowerPointProxy -> pipe -> AFReportMSOffice.exe -> handler ->
    /// the stand-in, then the saved file reopened; then the rules the jobs rest on.
    /// </summary>
    public class PowerPointJobsTests {
        /// <summary>
        /// Root element name of the parameter XML, shared by the writes and reads below.
        /// </summary>
        const string Marker = "AutoFormMappingParameters";

        // Slide "S" holding one shape made by add, saved as a deck in a fresh folder.
        static string OneSlide(System.Action<Shapes> add) {
            Presentation ppt = NewPresentation();
            add(AddSlide(ppt, "S", Layout(ppt, "Plain")).Shapes);
            return Save(ppt, NewFolder());
        }

        [Fact]
        public void IsPowerPointInstalledSaysNoOnThisMachine() {
            MsoIOBool answer = new PowerPointProxy("none.pptx").isPowerPointInstalled();
            Assert.False(answer.flag());
        }

        [Fact]
        public void GetUserTemporaryPath() {
            Assert.Equal(Path.GetTempPath(), new PowerPointProxy("none.pptx").getUserTemporaryPath().str());
        }

        [Fact]
        public void ShowPowerPointFile() {
            string file = OneSlide(s => Text(s, "T", 1, 2, 3, 4));
            // A null result means the job reported no error; the deck keeps its one slide.
            Assert.Null(new PowerPointProxy(file).showPowerPointFile());
            Assert.Equal(new[] { "S" }, SlideNames(Open(file)));
        }

        [Fact]
        public void LoadTemplate() {
            Presentation ppt = NewPresentation();
            // The layout whose name contains HEADER adds its Banner to the placeholders of the
            // first slide using it, ahead of the slide's own shapes.
            CustomLayout header = Layout(ppt, "HEADER Title"), plain = Layout(ppt, "Plain");
            Text(header.Shapes, "Banner", 0, 0, 720, 50);
            Slide cover = AddSlide(ppt, "LtCover", header);
            Shape title = Text(cover.Shapes, "Title", 10, 20, 300, 40, "Hello");
            title.TextFrame.TextRange.Font.Name = "Georgia";
            title.TextFrame.TextRange.Font.Bold = MsoTriState.msoTrue;
            Picture(cover.Shapes, "Logo", 400, 20, 60, 60);
            Table(cover.Shapes, "Grid", 2, 3, 10, 100, 300, 80);
            Group(cover.Shapes, "Badge", Text(cover.Shapes, "BadgeText", 500, 200, 50, 20), Picture(cover.Shapes, "BadgePic", 560, 200, 20, 20));
            // A shape whose name already starts with the prefix MP is not listed again as a
            // placeholder.
            Text(cover.Shapes, "MPVAL_done", 10, 300, 100, 20);
            // The hidden slide is left out of the pages.
            AddSlide(ppt, "LtHidden", plain).SlideShowTransition.Hidden = MsoTriState.msoTrue;
            Text(AddSlide(ppt, "LtBody", plain).Shapes, "Body", 10, 10, 100, 20);
            // Intro starts at slide 1 and Main at slide 3, so LtCover lies in section 1 and LtBody
            // in section 2, giving Intro#1 and Main#2.
            ppt.SectionProperties.AddBeforeSlide(1, "Intro");
            ppt.SectionProperties.AddBeforeSlide(3, "Main");
            string file = Save(ppt, NewFolder());

            MsoIOPages pages = new PowerPointProxy(file).loadTemplate("MP");

            Assert.Equal(new[] { "LtCover", "LtBody" }, pages.getPages().Select(p => p.name()));
            Assert.Equal(new[] { "Intro#1", "Main#2" }, pages.getPages().Select(p => p.section()));
            List<MsoIOPlaceholder> items = pages.getPages()[0].placeholders();
            Assert.Equal(new[] { "Banner", "Title", "Logo", "Grid", "Badge" }, items.Select(p => p.reference()));
            // Text maps to VAL, picture to IMG, table to TAB and group to GPB; the table's
            // children are CEL keys, one per cell, 2 × 3 = 6, and the group's children follow the
            // types of its members.
            Assert.Equal(new[] { "VAL", "VAL", "IMG", "TAB", "GPB" }, items.Select(p => p.key().type().ToString()));
            MsoIOKey key = items[1].key();
            // A shape read from the template keeps its geometry as set, with origin PREDEFINED and
            // its font name and bold.
            Assert.Equal(new[] { 10f, 20f, 300f, 40f }, new[] { key.left(), key.top(), key.width(), key.height() });
            Assert.Equal(MsoIOKey.Origin.PREDEFINED, key.origin());
            Assert.Equal("Georgia", key.font().name());
            Assert.True(key.font().bold());
            Assert.Equal(6, items[3].children().Count);
            Assert.All(items[3].children(), c => Assert.Equal(MsoIOKey.Type.CEL, c.key().type()));
            Assert.Equal(new[] { "VAL", "IMG" }, items[4].children().Select(c => c.key().type().ToString()));
            Assert.Equal(new[] { "Body" }, pages.getPages()[1].placeholders().Select(p => p.reference()));
            // Each kept slide is exported as a PNG named after the slide into the temp folder.
            Assert.Equal(new System.Drawing.Size(960, 720), ImageSize(Path.GetTempPath() + "LtCover.png"));
            Assert.True(File.Exists(Path.GetTempPath() + "LtBody.png"));
            Assert.Null(pages.errors());

            string notADeck = Path.Combine(Path.GetDirectoryName(file), "notes.pptx");
            File.WriteAllText(notADeck, "not a presentation");
            MsoIOPages none = new PowerPointProxy(notADeck).loadTemplate("MP");
            Assert.Empty(none.getPages());
            Assert.NotNull(none.errors());      // the failure is told, not an empty deck
        }

        [Fact]
        public void SaveAsPowerPointFileKeepsTheChosenChapter() {
            Presentation ppt = NewPresentation();
            CustomLayout plain = Layout(ppt, "Plain");
            foreach (string name in new[] { "A", "B", "C" }) AddSlide(ppt, name, plain);
            ppt.SectionProperties.AddBeforeSlide(1, "Intro");
            ppt.SectionProperties.AddBeforeSlide(3, "Body");
            string file = Save(ppt, NewFolder()), copy = Path.Combine(Path.GetDirectoryName(file), "copy.pptx");

            // Body#2 names the second section, which starts at slide 3, so only C is kept and the
            // copy's first section is Body; the source deck keeps all three slides.
            MsoIOBool answer = new PowerPointProxy(file).saveAsPowerPointFile(copy, "Body#2");

            Assert.True(answer.flag(), answer.error());
            Presentation saved = Open(copy);
            Assert.Equal(new[] { "C" }, SlideNames(saved));
            Assert.Equal("Body", saved.SectionProperties.Name(1));
            Assert.Equal(3, Open(file).Slides.Count);

            string legacy = Path.ChangeExtension(copy, "ppt");
            Assert.True(new PowerPointProxy(file).saveAsPowerPointFile(legacy, "Body#2").flag());
            // With the .ppt extension the save uses the ppSaveAsPresentation format, which the
            // saved file records in its format attribute.
            Assert.Equal(PpSaveAsFileType.ppSaveAsPresentation.ToString(), (string)System.Xml.Linq.XDocument.Load(legacy).Root.Attribute("format"));
        }

        [Fact]
        public void ExportMappingsRenamesShapesAndWritesTheXml() {
            Shape text = null, picture = null;
            // KeyOf reads the key from each existing shape, so both shapes are found and renamed
            // to their mapped names.
            string file = OneSlide(s => { text = Text(s, "TextBox 1", 10, 20, 100, 30); picture = Picture(s, "Picture 2", 200, 20, 50, 50); });
            var mappings = new Dictionary<string, Dictionary<MsoIOKey, string>> {
                { "S", new Dictionary<MsoIOKey, string> { { KeyOf(MsoIOKey.Type.VAL, text), "MPVAL_name" }, { KeyOf(MsoIOKey.Type.IMG, picture), "MPIMG_logo" } } }
            };
            // The XML is stored together with the mappings and read back unchanged through
            // getParameterXML.
            string xml = "<" + Marker + " audio=\"a.wav\"/>";

            MsoIOBool answer = new PowerPointProxy(file).exportMappings(mappings, xml);

            Assert.True(answer.flag(), answer.error());
            Assert.Null(answer.error());
            Assert.Equal(new[] { "MPVAL_name", "MPIMG_logo" }, NamesOf(Open(file).Slides["S"]));
            Assert.Equal(xml, new PowerPointProxy(file).getParameterXML().str());
        }

        [Fact]
        public void WriteParameterXmlReplacesTheFormerOneAndGetParameterXmlReadsIt() {
            Presentation ppt = NewPresentation();
            // An unrelated custom XML part is added first to show that only the part rooted at
            // Marker is replaced.
            ppt.CustomXMLParts.Add("<other/>", null);
            string file = Save(ppt, NewFolder());
            PowerPointProxy proxy = new PowerPointProxy(file);

            Assert.True(proxy.writeParameterXML("<" + Marker + " v=\"1\"/>").flag());
            Assert.True(proxy.writeParameterXML("<" + Marker + " v=\"2\"/>").flag());

            Assert.Equal("<" + Marker + " v=\"2\"/>", proxy.getParameterXML().str());
            // After two writes the deck holds one Marker part, the later one, and the unrelated
            // part stays in front of it.
            Assert.Equal(new[] { "<other/>", "<" + Marker + " v=\"2\"/>" }, Open(file).CustomXMLParts.Cast<CustomXMLPart>().Select(p => p.XML));
        }

        [Fact]
        public void ClearMappingReferencesRenamesMappedShapes() {
            Presentation ppt = NewPresentation();
            CustomLayout plain = Layout(ppt, "Plain");
            Slide one = AddSlide(ppt, "One", plain), two = AddSlide(ppt, "Two", plain);
            Text(one.Shapes, "MPVAL_a", 0, 0, 10, 10);
            Text(one.Shapes, "Keep", 0, 20, 10, 10);
            Picture(one.Shapes, "MPIMG_b", 0, 40, 10, 10);
            Table(two.Shapes, "MPTAB_c", 1, 1, 0, 0, 10, 10);
            string file = Save(ppt, NewFolder());

            Assert.Null(new PowerPointProxy(file).clearMappingReferences());

            Presentation saved = Open(file);
            // Mapped names become Shape plus a counter that starts at 1 on each slide and counts
            // only renamed shapes, so MPIMG_b becomes Shape2 and Keep is untouched.
            Assert.Equal(new[] { "Shape1", "Keep", "Shape2" }, NamesOf(saved.Slides["One"]));
            Assert.Equal(new[] { "Shape1" }, NamesOf(saved.Slides["Two"]));
        }

        [Fact]
        public void GenerateSlidesCopiesRenamesOrdersAndDropsTheTemplates() {
            Presentation ppt = NewPresentation();
            CustomLayout plain = Layout(ppt, "Plain");
            AddSlide(ppt, "Intro", plain);
            Shape field = Text(AddSlide(ppt, "Tpl", plain).Shapes, "Field", 10, 20, 100, 30);
            AddSlide(ppt, "End", plain);
            string file = Save(ppt, NewFolder());
            MsoIOKey key = KeyOf(MsoIOKey.Type.VAL, field);
            // Each entry is a template slide, then the new slide name and the keys to map; Tpl
            // used twice yields Page1 and Page2 in list order, and End maps onto itself.
            var slides = new List<KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>> {
                new KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>("Tpl", new KeyValuePair<string, List<MsoIOKey>>("Page1", new List<MsoIOKey> { key })),
                new KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>("Tpl", new KeyValuePair<string, List<MsoIOKey>>("Page2", new List<MsoIOKey> { key })),
                new KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>("End", new KeyValuePair<string, List<MsoIOKey>>("End", new List<MsoIOKey>())),
            };

            Assert.Null(new PowerPointProxy(file).generateSlides(slides));

            Presentation saved = Open(file);
            // Intro was not listed and stays first; the Tpl template is gone and the copied shape
            // is renamed to its key's string form.
            Assert.Equal(new[] { "Intro", "Page1", "Page2", "End" }, SlideNames(saved));
            Assert.Equal(new[] { key.str() }, NamesOf(saved.Slides["Page2"]));
        }

        [Fact]
        public void CreateNewSlidesAddsEmptySlidesOnTheTemplatesLayout() {
            Presentation ppt = NewPresentation();
            CustomLayout wide = Layout(ppt, "Wide");
            Text(wide.Shapes, "LayoutText", 0, 0, 10, 10);
            Text(AddSlide(ppt, "Tpl", wide).Shapes, "Field", 10, 20, 100, 30);
            AddSlide(ppt, "End", Layout(ppt, "Plain"));
            string file = Save(ppt, NewFolder());

            // Fresh is inserted right after Tpl on Tpl's layout, Wide; the layout's text stays on
            // the layout, so the new slide has no shapes of its own.
            Assert.Null(new PowerPointProxy(file).createNewSlides(new Dictionary<string, string> { { "Tpl", "Fresh" } }));

            Presentation saved = Open(file);
            Assert.Equal(new[] { "Tpl", "Fresh", "End" }, SlideNames(saved));
            Assert.Equal("Wide", saved.Slides["Fresh"].CustomLayout.Name);
            Assert.Empty(ShapesOf(saved.Slides["Fresh"]));
        }

        [Fact]
        public void GetNewSlideBackgroundExportsANewSlideAndLeavesTheFile() {
            string file = OneSlide(s => Text(s, "Field", 10, 20, 100, 30));

            MsoIOStr answer = new PowerPointProxy(file).getNewSlideBackground("S");

            Assert.Null(answer.error());
            Assert.StartsWith(Path.GetTempPath(), answer.str());
            Assert.Equal(new System.Drawing.Size(960, 720), ImageSize(answer.str()));
            // The new slide is only exported: the image path lies in the temp folder, and the
            // saved deck still has the one slide S.
            Assert.Equal(new[] { "S" }, SlideNames(Open(file)));
        }

        [Fact]
        public void WriteGeneratedReportValuesFillsFoundAndNewTextBoxes() {
            Shape old = null;
            string file = OneSlide(s => old = Text(s, "Old", 10, 20, 100, 30));
            MsoIOPage page = new MsoIOPage("S");
            page.addPlaceholder(new MsoIOPlaceholder(KeyOf(MsoIOKey.Type.VAL, old), "MPVAL_name", "Alice"));
            // A DYNAMIC key adds a new text box; the assertions show its numbers scaled by 0.75,
            // so 96, 96, 192, 48 becomes 72, 72, 144, 36.
            page.addPlaceholder(new MsoIOPlaceholder(Key(MsoIOKey.Type.VAL, 96, 96, 192, 48, MsoIOKey.Origin.DYNAMIC, Font("Courier", 20)), "MPVAL_new", "Bob"));

            MsoIOBool answer = new PowerPointProxy(file).writeGeneratedReportValues(new MsoIOPages(new List<MsoIOPage> { page }));

            Assert.True(answer.flag(), answer.error());
            Slide slide = Open(file).Slides["S"];
            // The shape found through its KeyOf key is renamed MPVAL_name and gets the text Alice.
            Assert.Equal("Alice", Find(slide, "MPVAL_name").TextFrame.TextRange.Text);
            Shape added = Find(slide, "MPVAL_new");
            Assert.Equal("Bob", added.TextFrame.TextRange.Text);
            Assert.Equal(new[] { 72f, 72f, 144f, 36f }, new[] { added.Left, added.Top, added.Width, added.Height });
            // The DYNAMIC key's font name is applied to the added box.
            Assert.Equal("Courier", added.TextFrame.TextRange.Font.Name);
        }

        [Fact]
        public void WriteImagesReplacesThePlaceholderAndAddsFreeImages() {
            Shape holder = null;
            string file = OneSlide(s => holder = Text(s, "Holder", 100, 50, 200, 100));
            // The placeholder gives the picture its left and top, 100 and 50, while the size comes
            // from the image, 96 × 48 scaled by 0.75 to 72 × 36; the free image takes its left,
            // 192 → 144, from its DYNAMIC key.
            var images = new List<MsoIOImageData> {
                Image(KeyOf(MsoIOKey.Type.IMG, holder), "S", "MPIMG_chart", 96, 48),
                Image(Key(MsoIOKey.Type.IMG, 192, 0, 0, 0, MsoIOKey.Origin.DYNAMIC), "S", "MPIMG_free", 48, 96),
            };

            MsoIOBool answer = new PowerPointProxy(file).writeImages(images);

            Assert.True(answer.flag(), answer.error());
            Slide slide = Open(file).Slides["S"];
            Assert.Equal(new[] { "MPIMG_chart", "MPIMG_free" }, NamesOf(slide).OrderBy(n => n));
            Shape chart = Find(slide, "MPIMG_chart"), free = Find(slide, "MPIMG_free");
            Assert.Equal(MsoShapeType.msoPicture, chart.Type);
            Assert.Equal(new[] { 100f, 50f, 72f, 36f }, new[] { chart.Left, chart.Top, chart.Width, chart.Height });
            Assert.Equal(new[] { 144f, 0f, 36f, 72f }, new[] { free.Left, free.Top, free.Width, free.Height });
            // The temporary image file written for the chart must not be left in the temp folder.
            Assert.False(File.Exists(Path.GetTempPath() + "MPIMG_chart.jpg"));
        }

        [Fact]
        public void WriteGeneratedImageReplacesAGroupedPlaceholder() {
            Shape item = null;
            string file = OneSlide(s => Group(s, "Pair", item = Text(s, "Left", 10, 10, 50, 50), Text(s, "Right", 70, 10, 50, 50)));

            MsoIOBool answer = new PowerPointProxy(file).writeGeneratedImage(Image(KeyOf(MsoIOKey.Type.IMG, item), "S", "MPIMG_one", 40, 40));

            Assert.True(answer.flag(), answer.error());
            Slide slide = Open(file).Slides["S"];
            // Pair no longer appears among the slide's names: its member Left is replaced by the
            // picture at Left's position 10, 10, sized 40 × 40 → 30 × 30, and Right stays.
            Assert.Equal(new[] { "MPIMG_one", "Right" }, NamesOf(slide).OrderBy(n => n));
            Assert.Equal(new[] { 10f, 10f, 30f, 30f }, new[] { Find(slide, "MPIMG_one").Left, Find(slide, "MPIMG_one").Top, Find(slide, "MPIMG_one").Width, Find(slide, "MPIMG_one").Height });
        }

        [Fact]
        public void WriteTablesReplacesThePlaceholderTableInItsStyle() {
            Shape holder = null;
            string file = OneSlide(s => {
                holder = Table(s, "PhTab", 2, 2, 50, 60, 400, 100);
                // A border colour and weight set on the placeholder's first cell, plus its table
                // style, must carry over to the new table.
                LineFormat border = holder.Table.Cell(1, 1).Borders[PpBorderType.ppBorderLeft];
                border.ForeColor.RGB = 0x0000FF;
                border.Weight = 2;
                holder.Table.ApplyStyle("Style-X", true);
            });
            // Two headers, two data rows and the title Totals give 4 rows: title in row 1, headers
            // bold in row 2, data not bold in rows 3 and 4.
            var data = new MsoIOTableData(KeyOf(MsoIOKey.Type.TAB, holder, Font()), new List<string> { "A", "B" },
                new List<List<string>> { new List<string> { "1", "2" }, new List<string> { "3", "4" } }, "Totals", "S", "MPTAB_t");

            MsoIOBool answer = new PowerPointProxy(file).writeTables(new List<MsoIOTableData> { data });

            Assert.True(answer.flag(), answer.error());
            Slide slide = Open(file).Slides["S"];
            // The new table is the slide's only shape and keeps the placeholder's left, top, width
            // and height.
            Shape table = Assert.Single(ShapesOf(slide));
            Assert.Equal("MPTAB_t", table.Name);
            Assert.Equal(new[] { 50f, 60f, 400f, 100f }, new[] { table.Left, table.Top, table.Width, table.Height });
            Assert.Equal(4, table.Table.Rows.Count);
            Assert.Equal(new[] { "Totals", "A", "B", "1", "2", "3", "4" }, new[] { CellText(table, 1, 1), CellText(table, 2, 1), CellText(table, 2, 2), CellText(table, 3, 1), CellText(table, 3, 2), CellText(table, 4, 1), CellText(table, 4, 2) });
            Assert.Equal(MsoTriState.msoTrue, table.Table.Cell(2, 1).Shape.TextFrame.TextRange.Font.Bold);
            Assert.Equal(MsoTriState.msoFalse, table.Table.Cell(3, 1).Shape.TextFrame.TextRange.Font.Bold);
            Assert.Equal(0x0000FF, table.Table.Cell(4, 2).Borders[PpBorderType.ppBorderTop].ForeColor.RGB);
            // The style id read back is the one applied to the placeholder.
            Assert.Equal("Style-X", table.Table.Style.Id);
        }

        [Fact]
        public void WriteGeneratedTableCellsFillsTheAddressedCells() {
            Shape grid = null;
            string file = OneSlide(s => grid = Table(s, "Grid", 3, 3, 10, 10, 300, 90));
            // Cells are addressed by row then column from 1; cell 2,3 is not addressed and stays
            // empty.
            var cells = new List<MsoIOPlaceholder> { Cell(1, 1, "a"), Cell(3, 2, "b") };

            MsoIOBool answer = new PowerPointProxy(file).writeGeneratedTableCells("S", KeyOf(MsoIOKey.Type.TAB, grid), cells, "MPTAB_grid");

            Assert.True(answer.flag(), answer.error());
            Shape table = Find(Open(file).Slides["S"], "MPTAB_grid");
            Assert.Equal(new[] { "a", "b", "" }, new[] { CellText(table, 1, 1), CellText(table, 3, 2), CellText(table, 2, 3) });
        }

        [Fact]
        public void WriteGeneratedTableAddsAFreeTable() {
            string file = OneSlide(s => { });
            // No headers and a null title leave just the one data row, whose two values give the
            // column count; the DYNAMIC geometry 96, 192, 384, 96 is scaled by 0.75 to 72, 144,
            // 288, 72.
            var data = new MsoIOTableData(Key(MsoIOKey.Type.TAB, 96, 192, 384, 96, MsoIOKey.Origin.DYNAMIC, Font()), new List<string>(),
                new List<List<string>> { new List<string> { "x", "y" } }, null, "S", "MPTAB_free");

            MsoIOBool answer = new PowerPointProxy(file).writeGeneratedTable(data);

            Assert.True(answer.flag(), answer.error());
            Shape table = Find(Open(file).Slides["S"], "MPTAB_free");
            Assert.Equal(new[] { 72f, 144f, 288f, 72f }, new[] { table.Left, table.Top, table.Width, table.Height });
            Assert.Equal(new[] { 1, 2 }, new[] { table.Table.Rows.Count, table.Table.Columns.Count });
            Assert.Equal(new[] { "x", "y" }, new[] { CellText(table, 1, 1), CellText(table, 1, 2) });
            Assert.Equal(0, table.Table.Rows[1].Cells[1].Borders[PpBorderType.ppBorderLeft].ForeColor.RGB);     // black
        }

        [Fact]
        public void WriteReportDataWritesValuesImagesAndTables() {
            Shape text = null, picture = null, grid = null;
            string file = OneSlide(s => { text = Text(s, "T", 0, 0, 100, 20); picture = Picture(s, "P", 0, 100, 50, 50); grid = Table(s, "G", 1, 2, 0, 200, 100, 20); });
            MsoIOPage page = new MsoIOPage("S");
            page.addPlaceholder(new MsoIOPlaceholder(KeyOf(MsoIOKey.Type.VAL, text), "MPVAL_v", "value"));
            var images = new List<MsoIOImageData> { Image(KeyOf(MsoIOKey.Type.IMG, picture), "S", "MPIMG_i", 96, 96) };
            var tables = new List<MsoIOTableData> { new MsoIOTableData(KeyOf(MsoIOKey.Type.TAB, grid, Font()), new List<string> { "h1", "h2" },
                new List<List<string>> { new List<string> { "c1", "c2" } }, null, "S", "MPTAB_t") };

            // One call writes the text value, the picture and the table, each renamed to its
            // mapped name.
            MsoIOBool answer = new PowerPointProxy(file).writeReportData(new MsoIOPages(new List<MsoIOPage> { page }), images, tables);

            Assert.True(answer.flag(), answer.error());
            Slide slide = Open(file).Slides["S"];
            Assert.Equal(new[] { "MPIMG_i", "MPTAB_t", "MPVAL_v" }, NamesOf(slide).OrderBy(n => n));
            Assert.Equal("value", Find(slide, "MPVAL_v").TextFrame.TextRange.Text);
            Assert.Equal(MsoShapeType.msoPicture, Find(slide, "MPIMG_i").Type);
            // With no title, the header row is row 1, so the one data row lands in row 2 and c2
            // sits at 2,2.
            Assert.Equal("c2", CellText(Find(slide, "MPTAB_t"), 2, 2));
        }

        // ---- the rules the jobs rest on (run in process, through the library's public classes) ----

        [Fact]
        public void ChapterIsKeptByNameAndIndex() {
            Presentation ppt = NewPresentation();
            CustomLayout plain = Layout(ppt, "Plain");
            foreach (string name in new[] { "A", "B", "C", "D" }) AddSlide(ppt, name, plain);
            ppt.SectionProperties.AddBeforeSlide(1, "Intro");
            // Sections now run Intro with A and B, Body with C, and a second Intro with D.
            ppt.SectionProperties.AddBeforeSlide(3, "Body");
            ppt.SectionProperties.AddBeforeSlide(4, "Intro");
            string file = Save(ppt, NewFolder());
            // An empty chapter keeps every slide, and Intro#2 keeps every slide too because
            // section 2 is named Body, so name and index must both match.
            foreach (var kept in new Dictionary<string, string[]> {
                { "Intro#1", new[] { "A", "B" } }, { "Intro#3", new[] { "D" } },     // same name, told apart by index
                { "", new[] { "A", "B", "C", "D" } }, { "Intro#2", new[] { "A", "B", "C", "D" } } }) {
                // Each chapter is saved to its own copy so the results do not overwrite each
                // other.
                string copy = Path.Combine(Path.GetDirectoryName(file), "copy" + kept.Key.Replace("#", "_") + ".pptx");
                Assert.True(new PowerPointUtilities(file, true).saveAsPowerPointFile(copy, kept.Key).flag());
                Assert.Equal(kept.Value, SlideNames(Open(copy)));
            }
        }

        [Fact]
        public void ShapeIsFoundByNameThenGeometry() {
            Presentation ppt = NewPresentation();
            CustomLayout header = Layout(ppt, "HEADER"), plain = Layout(ppt, "Plain");
            Shape banner = Text(header.Shapes, "Banner", 0, 0, 720, 50);
            Slide first = AddSlide(ppt, "First", header), second = AddSlide(ppt, "Second", header), third = AddSlide(ppt, "Third", plain);
            MsoIOKey byName = Key(MsoIOKey.Type.VAL, 1, 2, 3, 4);
            Text(first.Shapes, byName.str(), 500, 500, 10, 10);                         // found by its name alone
            Text(second.Shapes, "Under banner", 0, 0, 720, 50);                         // header layout searched only for the first header slide
            // Inner sits inside a group and is still found by its geometry 5, 6, 7, 8.
            Group(third.Shapes, "Grp", Text(third.Shapes, "Inner", 5, 6, 7, 8), Text(third.Shapes, "Other", 50, 6, 7, 8));
            Text(third.Shapes, "Moved", 100, 100, 10, 11);
            string file = Save(ppt, NewFolder());
            var map = new Dictionary<string, Dictionary<MsoIOKey, string>> {
                { "First", new Dictionary<MsoIOKey, string> { { byName, "MP_name" }, { KeyOf(MsoIOKey.Type.VAL, banner), "MP_layout" } } },
                { "Second", new Dictionary<MsoIOKey, string> { { KeyOf(MsoIOKey.Type.VAL, banner), "MP_slide" } } },
                { "Third", new Dictionary<MsoIOKey, string> { { Key(MsoIOKey.Type.VAL, 5, 6, 7, 8), "MP_item" }, { Key(MsoIOKey.Type.VAL, 100, 100, 10, 10), "MP_none" },
                                                              { Key(MsoIOKey.Type.VAL, 50, 6, 7, 8, MsoIOKey.Origin.DYNAMIC), "MP_dynamic" } } },
            };

            // A null parameter XML is accepted by exportMappings.
            Assert.True(new PowerPointUtilities(file, false).exportMappings(map, null).flag());

            Presentation saved = Open(file);
            Assert.Equal(new[] { "MP_name" }, NamesOf(saved.Slides["First"]));
            // On First the Banner key renames the layout's own shape, not a slide shape.
            Assert.Equal("MP_layout", saved.Slides["First"].CustomLayout.Shapes.Cast<Shape>().Single().Name);
            Assert.Equal(new[] { "MP_slide" }, NamesOf(saved.Slides["Second"]));
            Shape group = Find(saved.Slides["Third"], "Grp");
            Assert.Equal(new[] { "MP_item", "Other" }, new[] { group.GroupItems[1].Name, group.GroupItems[2].Name });
            Assert.Equal(new[] { "Grp", "Moved" }, NamesOf(saved.Slides["Third"]));   // off by a point, or not predefined: not found
        }

        [Fact]
        public void HeaderLayoutShapesAreReadOncePerRunOfHeaderSlides() {
            Presentation ppt = NewPresentation();
            // MY HEADER counts as a header layout while Header lower case does not, so the name
            // match is case-sensitive.
            CustomLayout header = Layout(ppt, "MY HEADER"), plain = Layout(ppt, "Plain"), lower = Layout(ppt, "Header lower case");
            Text(header.Shapes, "Banner", 0, 0, 720, 50);
            Text(lower.Shapes, "LowerBanner", 0, 0, 720, 50);
            foreach (var slide in new[] { ("H1", header), ("H2", header), ("P", plain), ("H3", header), ("L", lower) })
                Text(AddSlide(ppt, slide.Item1, slide.Item2).Shapes, "Own" + slide.Item1, 10, 100, 50, 20);
            string file = Save(ppt, NewFolder());

            MsoIOPages pages = new PowerPointTemplateLoader(file).loadTemplate("MP");

            // H1 and H2 form one run, so only H1 gets Banner; P ends the run, so H3 gets it again;
            // L's layout is not a header layout.
            Assert.Equal(new[] { "Banner OwnH1", "OwnH2", "OwnP", "Banner OwnH3", "OwnL" },
                pages.getPages().Select(p => string.Join(" ", p.placeholders().Select(x => x.reference()))));
        }

        [Fact]
        public void TableCellsAreAddressedOneBasedByRowAndColumn() {
            string file = OneSlide(s => Table(s, "Grid", 2, 3, 0, 0, 300, 60));

            MsoIOPlaceholder grid = new PowerPointTemplateLoader(file).loadTemplate("MP").getPages()[0].placeholders().Single();
            // Children come row by row, with row and column counted from 1.
            Assert.Equal(new[] { "1,1", "1,2", "1,3", "2,1", "2,2", "2,3" }, grid.children().Select(c => c.key().row() + "," + c.key().column()));
            // Cell 2,2 of a 300 × 60 table with 3 columns and 2 rows starts at 300 / 3 = 100
            // across and 60 / 2 = 30 down.
            Assert.Equal(new[] { 100f, 30f }, new[] { grid.children()[4].key().left(), grid.children()[4].key().top() });

            List<MsoIOPlaceholder> cells = grid.children().Select(c => Cell(c.key().row(), c.key().column(), "r" + c.key().row() + "c" + c.key().column())).ToList();
            // Cells 3,1 and 1,4 lie outside the 2 × 3 table; they are ignored and the table is not
            // grown.
            cells.Add(Cell(3, 1, "outside"));
            cells.Add(Cell(1, 4, "outside"));
            Assert.True(new PowerPointReportGenerator(file).writeGeneratedTableCells("S", grid.key(), cells, "MPTAB_g").flag());

            Shape table = Find(Open(file).Slides["S"], "MPTAB_g");
            Assert.Equal(new[] { 2, 3 }, new[] { table.Table.Rows.Count, table.Table.Columns.Count });
            Assert.Equal(new[] { "r1c1", "r1c2", "r1c3", "r2c1", "r2c2", "r2c3" }, new[] { CellText(table, 1, 1), CellText(table, 1, 2), CellText(table, 1, 3), CellText(table, 2, 1), CellText(table, 2, 2), CellText(table, 2, 3) });
        }
    }
}
