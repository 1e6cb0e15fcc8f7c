// Stand-in for Excel's automation interface (Microsoft.Office.Interop.Excel): not Excel. The
// stand-in's own file format: the workbook model as plain XML (not OpenXML), whatever the extension.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel {
    internal static class ExcelFile {
        static string Num(double value) { return value.ToString("R", CultureInfo.InvariantCulture); }
        static double Dbl(XElement e, string name) { return double.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture); }
        static float Flt(XElement e, string name) { return float.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture); }
        static int Int(XElement e, string name) { return int.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture); }
        static T Enum<T>(XElement e, string name) { return (T)System.Enum.Parse(typeof(T), (string)e.Attribute(name)); }
        static XAttribute[] Area(int r1, int c1, int r2, int c2) {
            return new[] { new XAttribute("r1", r1), new XAttribute("c1", c1), new XAttribute("r2", r2), new XAttribute("c2", c2) };
        }
        static int[] Area(XElement e) { return new[] { Int(e, "r1"), Int(e, "c1"), Int(e, "r2"), Int(e, "c2") }; }

        static XElement WriteFont(Font f) {
            return new XElement("font", new XAttribute("name", f.Name ?? ""), new XAttribute("size", Num(f.Size)), new XAttribute("color", Num(f.Color)),
                new XAttribute("bold", f.Bold), new XAttribute("italic", f.Italic), new XAttribute("underline", (int)(object)f.Underline),
                new XAttribute("shadow", f.Shadow), new XAttribute("subscript", f.Subscript), new XAttribute("superscript", f.Superscript),
                new XAttribute("strikethrough", f.Strikethrough));
        }

        static Font ReadFont(XElement e) {
            if (e == null) return null;
            return new Font {
                Name = (string)e.Attribute("name"), Size = Dbl(e, "size"), Color = Dbl(e, "color"), Bold = (bool)e.Attribute("bold"),
                Italic = (bool)e.Attribute("italic"), Underline = Int(e, "underline"), Shadow = (bool)e.Attribute("shadow"),
                Subscript = (bool)e.Attribute("subscript"), Superscript = (bool)e.Attribute("superscript"), Strikethrough = (bool)e.Attribute("strikethrough")
            };
        }

        static XElement WriteShape(Shape s) {
            XElement e = new XElement("shape", new XAttribute("name", s.Name), new XAttribute("type", s.Type),
                new XAttribute("left", Num(s.Left)), new XAttribute("top", Num(s.Top)), new XAttribute("width", Num(s.Width)),
                new XAttribute("height", Num(s.Height)), new XAttribute("rotation", Num(s.Rotation)), new XAttribute("alt", s.AlternativeText ?? ""),
                new XAttribute("lock", s.LockAspectRatio), new XAttribute("orientation", s.TextFrame.Orientation),
                new XAttribute("align", (int)s.TextFrame.HorizontalAlignment), new XElement("text", s.TextFrame.Text), WriteFont(s.TextFrame.Font));
            if (s.Picture != null) e.Add(new XElement("picture", Convert.ToBase64String(s.Picture)));
            foreach (Shape child in s.Children) e.Add(WriteShape(child));
            return e;
        }

        static Shape ReadShape(Worksheet sheet, Shape parent, XElement e) {
            Shape s = new Shape(sheet, Enum<MsoShapeType>(e, "type"), "", Flt(e, "left"), Flt(e, "top"), Flt(e, "width"), Flt(e, "height")) {
                Name = (string)e.Attribute("name"), Rotation = Flt(e, "rotation"), AlternativeText = (string)e.Attribute("alt"),
                LockAspectRatio = Enum<MsoTriState>(e, "lock"), Parent = parent
            };
            s.TextFrame.Orientation = Enum<MsoTextOrientation>(e, "orientation");
            s.TextFrame.HorizontalAlignment = (XlHAlign)Int(e, "align");
            s.TextFrame.Text = (string)e.Element("text");
            s.TextFrame.Font = ReadFont(e.Element("font"));
            if (e.Element("picture") != null) s.Picture = Convert.FromBase64String((string)e.Element("picture"));
            foreach (XElement child in e.Elements("shape")) s.Children.Add(ReadShape(sheet, s, child));
            return s;
        }

        internal static void Write(Workbook book, string path) {
            XElement root = new XElement("workbook", new XAttribute("format", book.FileFormat));
            foreach (Worksheet sheet in book.SheetList) {
                XElement s = new XElement("sheet", new XAttribute("name", sheet.Name), new XAttribute("visible", sheet.Visible),
                    new XAttribute("view", sheet.View), new XAttribute("active", sheet == book.ActiveSheet), new XAttribute("ids", sheet.ShapeIds));
                foreach (var pair in sheet.CellMap.OrderBy(p => p.Key.Item1).ThenBy(p => p.Key.Item2)) {
                    Cell cell = pair.Value;
                    XElement c = new XElement("cell", new XAttribute("r", pair.Key.Item1), new XAttribute("c", pair.Key.Item2),
                        new XAttribute("format", cell.NumberFormat ?? "General"), new XAttribute("align", cell.HorizontalAlignment));
                    if (cell.Value is double) c.Add(new XAttribute("number", Num((double)cell.Value)));
                    else if (cell.Value is bool) c.Add(new XAttribute("bool", cell.Value));
                    else if (cell.Value != null) c.Add(new XAttribute("text", Convert.ToString(cell.Value, CultureInfo.InvariantCulture)));
                    if (cell.Font != null) c.Add(WriteFont(cell.Font));
                    s.Add(c);
                }
                foreach (int row in sheet.HiddenRows) s.Add(new XElement("hiddenRow", new XAttribute("i", row)));
                foreach (int column in sheet.HiddenColumns) s.Add(new XElement("hiddenColumn", new XAttribute("i", column)));
                foreach (int[] m in sheet.Merges) s.Add(new XElement("merge", Area(m[0], m[1], m[2], m[3])));
                foreach (Shape shape in sheet.ShapeList) s.Add(WriteShape(shape));
                foreach (ListObject t in sheet.Tables)
                    s.Add(new XElement("table", new XAttribute("name", t.Name ?? ""), new XAttribute("style", t.TableStyle ?? ""), Area(t.R1, t.C1, t.R2, t.C2)));
                root.Add(s);
            }
            foreach (DefinedName n in book.Names.List)
                root.Add(new XElement("name", new XAttribute("name", n.Name), new XAttribute("sheet", n.Sheet.Name), Area(n.R1, n.C1, n.R2, n.C2)));
            foreach (CustomXMLPart part in book.CustomXMLParts.Parts) root.Add(new XElement("customXml", part.XML));
            new XDocument(root).Save(path);
        }

        internal static void Read(Workbook book, string path) {
            // A real workbook file from Excel is a zip package, not XML, so loading it fails here
            // with an XmlException. Excel would raise a COMException for a file it cannot open.
            // Only a well-formed XML file with a different root element reaches the COMException
            // below.
            XElement root = XDocument.Load(path).Root;
            if (root == null || root.Name != "workbook") throw new System.Runtime.InteropServices.COMException("The file format or extension is not valid.");
            book.FileFormat = Enum<XlFileFormat>(root, "format");
            foreach (XElement s in root.Elements("sheet")) {
                Worksheet sheet = new Worksheet(book, (string)s.Attribute("name")) {
                    Visible = Enum<XlSheetVisibility>(s, "visible"), View = Enum<XlWindowView>(s, "view")
                };
                foreach (XElement c in s.Elements("cell")) {
                    Cell cell = sheet.GetCell(Int(c, "r"), Int(c, "c"), true);
                    cell.NumberFormat = (string)c.Attribute("format");
                    cell.HorizontalAlignment = Int(c, "align");
                    cell.Value = c.Attribute("number") != null ? (object)Dbl(c, "number") : c.Attribute("bool") != null ? (object)(bool)c.Attribute("bool") : (string)c.Attribute("text");
                    cell.Font = ReadFont(c.Element("font"));
                }
                foreach (XElement h in s.Elements("hiddenRow")) sheet.HiddenRows.Add(Int(h, "i"));
                foreach (XElement h in s.Elements("hiddenColumn")) sheet.HiddenColumns.Add(Int(h, "i"));
                foreach (XElement m in s.Elements("merge")) sheet.Merges.Add(Area(m));
                foreach (XElement e in s.Elements("shape")) sheet.ShapeList.Add(ReadShape(sheet, null, e));
                foreach (XElement t in s.Elements("table")) {
                    int[] a = Area(t);
                    string style = (string)t.Attribute("style");
                    sheet.Tables.Add(new ListObject(sheet, a[0], a[1], a[2], a[3]) { Name = (string)t.Attribute("name"), TableStyle = style.Length > 0 ? style : null });
                }
                // Set after the shapes, whose making counts the ids up.
                sheet.ShapeIds = Int(s, "ids");
                book.SheetList.Add(sheet);
                if ((bool)s.Attribute("active")) book.ActiveSheet = sheet;
            }
            if (book.ActiveSheet == null) book.ActiveSheet = book.SheetList.FirstOrDefault();
            foreach (XElement n in root.Elements("name")) {
                int[] a = Area(n);
                book.Names.List.Add(new DefinedName((string)n.Attribute("name"), book.Worksheets[(string)n.Attribute("sheet")], a[0], a[1], a[2], a[3]));
            }
            foreach (XElement x in root.Elements("customXml")) book.CustomXMLParts.Add((string)x, null);
        }
    }
}
