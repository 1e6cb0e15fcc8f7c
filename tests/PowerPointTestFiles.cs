/*
 * Helpers for tests that build PowerPoint presentations through the interop API, save them into a
 * unique temporary folder, reopen them and read back slides, shapes and table text. They also
 * build the key, font, placeholder and image-data values that tests feed to or expect from the
 * code under test. A test usually creates a folder and a presentation, adds layouts, slides and
 * shapes by name, saves, then reopens the file to inspect it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using TalteRo;

namespace Tests {
    /// <summary>
    /// Builds input presentations through the PowerPoint stand-in's own API in a fresh temp folder,
    /// and reopens saved ones.
    /// </summary>
    static class PowerPointTestFiles {
        public static string NewFolder() {
            // The "N" format gives 32 hex digits with no dashes, so each call yields a new folder
            // name; nothing here deletes the folder afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "pp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static Presentation NewPresentation() { return new Application().Presentations.Add(MsoTriState.msoFalse); }

        public static Presentation Open(string file) {
            // Opens the file read-only and without a window, so inspecting a saved deck cannot
            // change it.
            return new Application().Presentations.Open(file, MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
        }

        public static string Save(Presentation ppt, string folder, string name = "deck.pptx") {
            string file = Path.Combine(folder, name);
            ppt.SaveAs(file, PpSaveAsFileType.ppSaveAsOpenXMLPresentation, MsoTriState.msoFalse);
            return file;
        }

        public static CustomLayout Layout(Presentation ppt, string name) {
            // Adding at index 1 puts each new layout first, ahead of any layouts added earlier.
            CustomLayout layout = ppt.SlideMaster.CustomLayouts.Add(1);
            layout.Name = name;
            return layout;
        }

        public static Slide AddSlide(Presentation ppt, string name, CustomLayout layout) {
            // Count + 1 appends at the end: with three slides, the new slide goes to index 4.
            Slide slide = ppt.Slides.AddSlide(ppt.Slides.Count + 1, layout);
            slide.Name = name;
            return slide;
        }

        public static Shape Text(Shapes shapes, string name, float left, float top, float width, float height, string text = "") {
            Shape shape = shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, left, top, width, height);
            shape.Name = name;
            shape.TextFrame.TextRange.Text = text;
            return shape;
        }

        public static Shape Picture(Shapes shapes, string name, float left, float top, float width, float height) {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            // AddPicture takes a file path, so a tiny bitmap is written to disk first; it is
            // embedded rather than linked, which lets the temp file be deleted right after
            // insertion.
            using (Bitmap image = new Bitmap(2, 2)) image.Save(file);
            Shape shape = shapes.AddPicture(file, MsoTriState.msoFalse, MsoTriState.msoTrue, left, top, width, height);
            File.Delete(file);
            shape.Name = name;
            return shape;
        }

        public static Shape Table(Shapes shapes, string name, int rows, int columns, float left, float top, float width, float height) {
            Shape shape = shapes.AddTable(rows, columns, left, top, width, height);
            shape.Name = name;
            return shape;
        }

        public static Shape Group(Shapes shapes, string name, params Shape[] items) {
            // Shapes are selected again by name, so each item's name must identify it on the
            // slide.
            Shape group = shapes.Range(items.Select(s => s.Name).ToArray()).Group();
            group.Name = name;
            return group;
        }

        public static List<Shape> ShapesOf(Slide slide) { return slide.Shapes.Cast<Shape>().ToList(); }
        public static List<string> NamesOf(Slide slide) { return ShapesOf(slide).Select(s => s.Name).ToList(); }
        public static List<string> SlideNames(Presentation ppt) { return ppt.Slides.Cast<Slide>().Select(s => s.Name).ToList(); }
        /// <summary>
        /// Single throws when no shape or more than one shape has the name.
        /// </summary>
        public static Shape Find(Slide slide, string name) { return ShapesOf(slide).Single(s => s.Name == name); }
        public static string CellText(Shape table, int row, int column) { return table.Table.Cell(row, column).Shape.TextFrame.TextRange.Text; }

        public static MsoIOFont Font(string name = "Verdana", float size = 12) { return new MsoIOFont(name, size, 255, false, false, false, false, false, false, 1); }

        public static MsoIOKey Key(MsoIOKey.Type type, float left, float top, float width, float height,
                                   MsoIOKey.Origin origin = MsoIOKey.Origin.PREDEFINED, MsoIOFont font = null, int zorder = 0) {
            // KeyOf passes its shape's position and size through here, with the Origin and z-order
            // defaults.
            return new MsoIOKey(type, left, top, width, height, 0, 0, 0, zorder, null, false, origin, MsoIOKey.Orientation.HORIZONTAL, true, font);
        }

        public static MsoIOKey KeyOf(MsoIOKey.Type type, Shape shape, MsoIOFont font = null) {
            return Key(type, shape.Left, shape.Top, shape.Width, shape.Height, MsoIOKey.Origin.PREDEFINED, font);
        }

        public static MsoIOPlaceholder Cell(int row, int column, string value) {
            // The cell key has zero geometry; only the row and column set where the value belongs.
            return new MsoIOPlaceholder(new MsoIOKey(MsoIOKey.Type.CEL, 0, 0, 0, 0, 0, row, column, 0, null, false, MsoIOKey.Origin.PREDEFINED, MsoIOKey.Orientation.HORIZONTAL, true, null), "Name", value);
        }

        // A 4 x 2 image, 4 bytes a pixel, shown at display_width x display_height pixels.
        public static MsoIOImageData Image(MsoIOKey key, string page, string reference, int display_width, int display_height) {
            // 4 * 2 * 4 = 32 bytes, all with the same value.
            byte[] pixels = Enumerable.Repeat((byte)0x80, 4 * 2 * 4).ToArray();
            return new MsoIOImageData(key, pixels, 4, 2, 4, display_width, display_height, page, reference);
        }

        public static Size ImageSize(string file) {
            // Disposing the image releases the file, which FromFile keeps locked; the Size struct
            // is returned before disposal.
            using (Image image = System.Drawing.Image.FromFile(file)) return image.Size;
        }
    }
}
