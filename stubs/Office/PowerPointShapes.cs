// Stand-in for PowerPoint's automation interface (Microsoft.Office.Interop.PowerPoint): shapes, text and
// tables of a slide or layout. Not PowerPoint and no renderer: it only keeps the model and its XML form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint {
    // Values are only carried: the code casts plain ints to it.
    public enum PpParagraphAlignment { }
    public enum PpBulletType { ppBulletNone = 0 }
    /// <summary>
    /// Only the four sides exist here. PowerPoint's PpBorderType also has ppBorderDiagonalDown and
    /// ppBorderDiagonalUp, so this stub cannot ask for those.
    /// </summary>
    public enum PpBorderType { ppBorderTop = 1, ppBorderLeft, ppBorderBottom, ppBorderRight }

    /// <summary>
    /// The shapes of a slide, a layout or a group, in z-order (back to front).
    /// </summary>
    public class Shapes : IEnumerable {
        internal List<Shape> List = new List<Shape>();
        int m_id;

        internal Shape Add(Shape shape, string kind) {
            if (kind != null)
                do { shape.Name = kind + " " + ++m_id; } while (List.Any(s => s.Name == shape.Name));
            shape.m_owner = this;
            List.Add(shape);
            return shape;
        }

        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height) {
            Shape shape = Add(new Shape(MsoShapeType.msoTextBox, Left, Top, Width, Height), "TextBox");
            shape.TextFrame = new TextFrame { Orientation = Orientation };
            return shape;
        }

        // The picture is embedded whatever LinkToFile says: the file may be deleted afterwards.
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height) {
            byte[] picture = File.ReadAllBytes(Excel.Workbook.LocalPath(FileName));
            Shape shape = Add(new Shape(MsoShapeType.msoPicture, Left, Top, Width, Height), "Picture");
            shape.m_picture = picture;
            return shape;
        }

        public Shape AddTable(int NumRows, int NumColumns, float Left, float Top, float Width, float Height) {
            Shape shape = Add(new Shape(MsoShapeType.msoTable, Left, Top, Width, Height), "Table");
            shape.Table = new Table(shape, NumRows, NumColumns);
            return shape;
        }

        public int Count { get { return List.Count; } }
        /// <summary>
        /// Only a 1-based number is taken here, while PowerPoint's Shapes.Item also accepts a shape
        /// name.
        /// </summary>
        public Shape this[int Index] { get { return List[Index - 1]; } }

        public ShapeRange Range(params string[] names) { return new ShapeRange(names.Select(n => List.First(s => s.Name == n))); }

        // A copy is enumerated, so shapes may be deleted or renamed while they are walked.
        public IEnumerator GetEnumerator() { return new List<Shape>(List).GetEnumerator(); }

        internal IEnumerable<XElement> Save() { return List.Select(s => s.Save()); }
        internal void Load(XElement parent) { foreach (XElement e in parent.Elements("shape")) Shape.Load(this, e); }
    }

    public class Shape {
        internal Shapes m_owner;        // null for a table cell
        internal Shapes m_items;        // a group's items
        internal byte[] m_picture;

        internal Shape(MsoShapeType type, float left, float top, float width, float height) {
            Type = type; Left = left; Top = top; Width = width; Height = height;
        }

        public string Name { get; set; }
        public MsoShapeType Type { get; private set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;
        public TextFrame TextFrame { get; internal set; }
        public Table Table { get; internal set; }
        public MsoTriState HasTextFrame { get { return TextFrame != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        public MsoTriState HasTable { get { return Table != null ? MsoTriState.msoTrue : MsoTriState.msoFalse; } }
        /// <summary>
        /// Always msoFalse in this stub, which has no way to add a chart. In PowerPoint it tells
        /// whether the shape holds a chart.
        /// </summary>
        public MsoTriState HasChart { get { return MsoTriState.msoFalse; } }

        public GroupShapes GroupItems {
            get { if (m_items == null) throw new InvalidOperationException("This member can only be accessed for a group."); return new GroupShapes(m_items); }
        }

        // 1-based position from the back; a table cell has none and throws.
        public int ZOrderPosition { get { return m_owner.List.IndexOf(this) + 1; } }

        public void ZOrder(MsoZOrderCmd ZOrderCmd) {
            List<Shape> list = m_owner.List;
            int at = list.IndexOf(this);
            switch (ZOrderCmd) {
                case MsoZOrderCmd.msoBringToFront: at = list.Count - 1; break;
                case MsoZOrderCmd.msoSendToBack: at = 0; break;
                case MsoZOrderCmd.msoBringForward: at = Math.Min(at + 1, list.Count - 1); break;
                case MsoZOrderCmd.msoSendBackward: at = Math.Max(at - 1, 0); break;
                default: throw new ArgumentException("The value is out of range.", "ZOrderCmd");
            }
            list.Remove(this);
            list.Insert(at, this);
        }

        public void Delete() { m_owner.List.Remove(this); }

        // The items take the group's place in its z-order.
        public ShapeRange Ungroup() {
            _ = GroupItems;     // throws unless this is a group
            m_owner.List.InsertRange(m_owner.List.IndexOf(this), m_items.List);
            m_items.List.ForEach(s => s.m_owner = m_owner);
            Delete();
            return new ShapeRange(m_items.List);
        }

        internal XElement Save() {
            return new XElement("shape", new XAttribute("name", Name), new XAttribute("type", (int)Type),
                new XAttribute("left", Left), new XAttribute("top", Top), new XAttribute("width", Width), new XAttribute("height", Height),
                new XAttribute("rotation", Rotation), new XAttribute("lock", (int)LockAspectRatio),
                TextFrame != null ? TextFrame.Save() : null, Table != null ? Table.Save() : null,
                m_picture != null ? new XElement("picture", Convert.ToBase64String(m_picture)) : null,
                m_items != null ? m_items.Save() : null);
        }

        internal static Shape Load(Shapes owner, XElement e) {
            Shape shape = owner.Add(new Shape((MsoShapeType)(int)e.Attribute("type"), (float)e.Attribute("left"), (float)e.Attribute("top"),
                                              (float)e.Attribute("width"), (float)e.Attribute("height")), null);
            shape.Name = (string)e.Attribute("name");
            shape.Rotation = (float)e.Attribute("rotation");
            shape.LockAspectRatio = (MsoTriState)(int)e.Attribute("lock");
            if (e.Element("text") != null) shape.TextFrame = TextFrame.Load(e.Element("text"));
            if (e.Element("table") != null) shape.Table = Table.Load(shape, e.Element("table"));
            if (e.Element("picture") != null) shape.m_picture = Convert.FromBase64String(e.Element("picture").Value);
            if (shape.Type == MsoShapeType.msoGroup) { shape.m_items = new Shapes(); shape.m_items.Load(e); }
            return shape;
        }
    }

    public class ShapeRange {
        List<Shape> m_shapes;
        internal ShapeRange(IEnumerable<Shape> shapes) { m_shapes = shapes.ToList(); }

        public int Count { get { return m_shapes.Count; } }
        public Shape this[int index] { get { return m_shapes[index - 1]; } }

        // The group takes the place of its backmost item and spans all of them.
        public Shape Group() {
            Shapes owner = m_shapes[0].m_owner;
            float left = m_shapes.Min(s => s.Left), top = m_shapes.Min(s => s.Top);
            Shape group = new Shape(MsoShapeType.msoGroup, left, top, m_shapes.Max(s => s.Left + s.Width) - left, m_shapes.Max(s => s.Top + s.Height) - top);
            int at = m_shapes.Min(s => owner.List.IndexOf(s));
            owner.Add(group, "Group");
            owner.List.Remove(group);
            owner.List.Insert(at, group);
            group.m_items = new Shapes();
            foreach (Shape shape in m_shapes) { owner.List.Remove(shape); group.m_items.Add(shape, null); }
            return group;
        }
    }

    public class GroupShapes {
        Shapes m_items;
        internal GroupShapes(Shapes items) { m_items = items; }
        public int Count { get { return m_items.List.Count; } }
        public Shape this[int index] { get { return m_items.List[index - 1]; } }
    }

    public class ColorFormat { public int RGB { get; set; } }

    public class Font {
        public string Name { get; set; } = "Arial";
        public float Size { get; set; } = 18;
        public ColorFormat Color { get; } = new ColorFormat();
        public MsoTriState Bold { get; set; } = MsoTriState.msoFalse;
        public MsoTriState Italic { get; set; } = MsoTriState.msoFalse;
        public MsoTriState Underline { get; set; } = MsoTriState.msoFalse;
        public MsoTriState Shadow { get; set; } = MsoTriState.msoFalse;
        public MsoTriState Subscript { get; set; } = MsoTriState.msoFalse;
        public MsoTriState Superscript { get; set; } = MsoTriState.msoFalse;
    }

    public class BulletFormat { public PpBulletType Type { get; set; } }

    public class ParagraphFormat {
        public PpParagraphAlignment Alignment { get; set; }
        public BulletFormat Bullet { get; } = new BulletFormat();
    }

    public class TextRange {
        public string Text { get; set; } = "";
        public Font Font { get; } = new Font();
        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
    }

    public class TextFrame {
        public MsoTextOrientation Orientation { get; set; } = MsoTextOrientation.msoTextOrientationHorizontal;
        public TextRange TextRange { get; } = new TextRange();

        internal XElement Save() {
            TextRange r = TextRange;
            Font f = r.Font;
            return new XElement("text", new XAttribute("orientation", (int)Orientation), new XAttribute("align", (int)r.ParagraphFormat.Alignment),
                new XAttribute("bullet", (int)r.ParagraphFormat.Bullet.Type), new XAttribute("font", f.Name), new XAttribute("size", f.Size),
                new XAttribute("color", f.Color.RGB), new XAttribute("style", string.Join(",", new[] { f.Bold, f.Italic, f.Underline, f.Shadow, f.Subscript, f.Superscript }.Select(t => (int)t))),
                r.Text);
        }

        internal static TextFrame Load(XElement e) {
            TextFrame frame = new TextFrame { Orientation = (MsoTextOrientation)(int)e.Attribute("orientation") };
            TextRange r = frame.TextRange;
            Font f = r.Font;
            r.Text = e.Value;
            r.ParagraphFormat.Alignment = (PpParagraphAlignment)(int)e.Attribute("align");
            r.ParagraphFormat.Bullet.Type = (PpBulletType)(int)e.Attribute("bullet");
            f.Name = (string)e.Attribute("font");
            f.Size = (float)e.Attribute("size");
            f.Color.RGB = (int)e.Attribute("color");
            MsoTriState[] style = ((string)e.Attribute("style")).Split(',').Select(s => (MsoTriState)int.Parse(s)).ToArray();
            f.Bold = style[0]; f.Italic = style[1]; f.Underline = style[2]; f.Shadow = style[3]; f.Subscript = style[4]; f.Superscript = style[5];
            return frame;
        }
    }

    public class TableStyle { public string Id { get; internal set; } = "Default"; }

    /// <summary>
    /// A grid of cells, 1-based; each cell holds a text shape laid out evenly over the table.
    /// </summary>
    public class Table {
        internal Cell[,] m_cells;

        internal Table(Shape shape, int rows, int columns) {
            m_cells = new Cell[rows, columns];
            float width = shape.Width / columns, height = shape.Height / rows;
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < columns; c++)
                    m_cells[r, c] = new Cell(new Shape(0, shape.Left + c * width, shape.Top + r * height, width, height) { Name = "Cell", TextFrame = new TextFrame() }, r, c);
        }

        public Rows Rows { get { return new Rows(this); } }
        public Columns Columns { get { return new Columns { Count = m_cells.GetLength(1) }; } }
        public TableStyle Style { get; } = new TableStyle();
        public Cell Cell(int Row, int Column) { return m_cells[Row - 1, Column - 1]; }
        /// <summary>
        /// Only records the style ID and ignores SaveFormatting. PowerPoint applies the style's
        /// formatting to the cells.
        /// </summary>
        public void ApplyStyle(string StyleID, bool SaveFormatting) { Style.Id = StyleID; }

        internal XElement Save() {
            return new XElement("table", new XAttribute("rows", m_cells.GetLength(0)), new XAttribute("columns", m_cells.GetLength(1)),
                new XAttribute("style", Style.Id), m_cells.Cast<Cell>().Select(c => c.Save()));
        }

        internal static Table Load(Shape shape, XElement e) {
            Table table = new Table(shape, (int)e.Attribute("rows"), (int)e.Attribute("columns"));
            table.Style.Id = (string)e.Attribute("style");
            Cell[] cells = table.m_cells.Cast<Cell>().ToArray();
            int i = 0;
            foreach (XElement c in e.Elements("cell")) cells[i++].Load(c, table);
            return table;
        }
    }

    public class Columns { public int Count { get; internal set; } }

    public class Rows {
        Table m_table;
        internal Rows(Table table) { m_table = table; }
        public int Count { get { return m_table.m_cells.GetLength(0); } }
        public Row this[int index] { get { return new Row(Enumerable.Range(0, m_table.m_cells.GetLength(1)).Select(c => m_table.m_cells[index - 1, c]).ToList()); } }
    }

    public class Row {
        internal Row(List<Cell> cells) { Cells = new CellRange(cells); }
        public CellRange Cells { get; private set; }
    }

    public class CellRange {
        List<Cell> m_cells;
        internal CellRange(List<Cell> cells) { m_cells = cells; }
        public int Count { get { return m_cells.Count; } }
        public Cell this[int index] { get { return m_cells[index - 1]; } }
    }

    public class LineFormat {
        public MsoLineDashStyle DashStyle { get; set; } = MsoLineDashStyle.msoLineSolid;
        public ColorFormat ForeColor { get; } = new ColorFormat();
        public float Weight { get; set; } = 1;
    }

    public class Borders {
        internal Dictionary<PpBorderType, LineFormat> m_sides = Enum.GetValues(typeof(PpBorderType)).Cast<PpBorderType>().ToDictionary(t => t, t => new LineFormat());
        public LineFormat this[PpBorderType BorderType] { get { return m_sides[BorderType]; } }
    }

    public class Cell {
        internal Cell m_mergedTo;       // the far corner of a merged area, kept on its first cell
        int m_row, m_column;            // 0-based

        internal Cell(Shape shape, int row, int column) { Shape = shape; m_row = row; m_column = column; }

        public Shape Shape { get; private set; }
        public Borders Borders { get; } = new Borders();

        /// <summary>
        /// Only records the far corner. In PowerPoint the cells become one merged cell, whereas
        /// here each cell keeps its own shape and text.
        /// </summary>
        public void Merge(Cell MergeTo) { m_mergedTo = MergeTo; }

        internal XElement Save() {
            return new XElement("cell", new XAttribute("borders", string.Join(";", Borders.m_sides.Values.Select(b => (int)b.DashStyle + "," + b.ForeColor.RGB + "," + b.Weight.ToString(CultureInfo.InvariantCulture)))),
                m_mergedTo != null ? new XAttribute("mergedTo", m_mergedTo.m_row + "," + m_mergedTo.m_column) : null, Shape.TextFrame.Save());
        }

        internal void Load(XElement e, Table table) {
            string[] sides = ((string)e.Attribute("borders")).Split(';');
            int i = 0;
            foreach (LineFormat b in Borders.m_sides.Values) {
                string[] v = sides[i++].Split(',');
                b.DashStyle = (MsoLineDashStyle)int.Parse(v[0]); b.ForeColor.RGB = int.Parse(v[1]); b.Weight = float.Parse(v[2], CultureInfo.InvariantCulture);
            }
            string[] merged = ((string)e.Attribute("mergedTo"))?.Split(',');
            if (merged != null) m_mergedTo = table.m_cells[int.Parse(merged[0]), int.Parse(merged[1])];
            Shape.TextFrame = TextFrame.Load(e.Element("text"));
        }
    }
}
