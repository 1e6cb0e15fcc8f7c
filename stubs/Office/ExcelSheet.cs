// Stand-in for Excel's automation interface (Microsoft.Office.Interop.Excel): not Excel, and no
// renderer. The sheet model: cells (value, number format, font, alignment), hidden rows and
// columns, merge areas, default cell geometry in points, shapes (text boxes, pictures, groups),
// tables (ListObjects) and the sheet's window view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel {
    internal class Cell {
        internal object Value;
        internal object NumberFormat = "General";
        internal int HorizontalAlignment = 1;   // general
        internal Font Font;

        internal Cell Clone() {
            Cell cell = (Cell)MemberwiseClone();
            if (Font != null) cell.Font = Font.Clone();
            return cell;
        }
    }

    public class Worksheet {
        internal const int MaxRows = 1048576, MaxColumns = 16384;
        // Every row and column has the default size; a hidden one has none.
        internal const double ColumnWidth = 48, RowHeight = 15;

        internal Workbook Book;
        internal Dictionary<(int, int), Cell> CellMap = new Dictionary<(int, int), Cell>();
        internal SortedSet<int> HiddenRows = new SortedSet<int>(), HiddenColumns = new SortedSet<int>();
        internal List<int[]> Merges = new List<int[]>();
        internal List<Shape> ShapeList = new List<Shape>();
        internal List<ListObject> Tables = new List<ListObject>();
        internal XlWindowView View = XlWindowView.xlNormalView;
        internal int ShapeIds;

        internal Worksheet(Workbook book, string name) { Book = book; Name = name; }

        string m_name;

        /// <summary>Unique in the workbook, whatever the case.</summary>
        public string Name {
            get { return m_name; }
            // Only sheet names that differ solely in letter case count as taken here. Excel also
            // rejects an empty name, a name longer than 31 characters and the characters : \ / ? *
            // [ ], but this stub accepts them.
            set {
                if (Book.SheetList.Exists(s => s != this && string.Equals(s.Name, value, StringComparison.OrdinalIgnoreCase)))
                    throw new COMException("That name is already taken.", unchecked((int)0x800A03EC));
                m_name = value;
            }
        }
        public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;
        public int Index { get { return Book.SheetList.IndexOf(this) + 1; } }
        public Range Cells { get { return new Range(this, 1, 1, MaxRows, MaxColumns); } }
        /// <summary>Range[cell1, cell2] is the area spanned by the two cells.</summary>
        public Range Range { get { return Cells; } }
        public Shapes Shapes { get { return new Shapes(this, ShapeList); } }
        public ListObjects ListObjects { get { return new ListObjects(this); } }

        /// <summary>From the first to the last cell holding a value or a format; empty on an empty sheet.</summary>
        public Range UsedRange {
            get {
                // On a sheet with no cells this gives an area whose Count is 0. Excel instead
                // reports A1 as the used range of an empty sheet.
                if (CellMap.Count == 0) return new Range(this, 1, 1, 0, 0);
                return new Range(this, CellMap.Keys.Min(k => k.Item1), CellMap.Keys.Min(k => k.Item2),
                                 CellMap.Keys.Max(k => k.Item1), CellMap.Keys.Max(k => k.Item2));
            }
        }

        public void Select() {
            Book.ActiveSheet = this;
            Book.App.Active = Book;
        }

        /// <summary>A copy placed before Before or after After, named "Name (2)", "Name (3)"...</summary>
        public void Copy(object Before, object After) {
            Worksheet copy = new Worksheet(Book, Book.Worksheets.UniqueName(Name + " ({0})", 2));
            foreach (var pair in CellMap) copy.CellMap[pair.Key] = pair.Value.Clone();
            copy.HiddenRows.UnionWith(HiddenRows);
            copy.HiddenColumns.UnionWith(HiddenColumns);
            foreach (int[] merge in Merges) copy.Merges.Add((int[])merge.Clone());
            foreach (Shape shape in ShapeList) copy.ShapeList.Add(shape.Clone(copy, null));
            foreach (ListObject table in Tables) copy.Tables.Add(new ListObject(copy, table.R1, table.C1, table.R2, table.C2) { Name = table.Name, TableStyle = table.TableStyle });
            copy.View = View;
            copy.Visible = Visible;
            copy.ShapeIds = ShapeIds;
            // When neither Before nor After is a sheet, the copy goes in just before this sheet,
            // in the same workbook. Excel, called with both missing, puts the copy in a new
            // workbook instead.
            Worksheet anchor = (After as Worksheet) ?? (Before as Worksheet) ?? this;
            Book.SheetList.Insert(anchor.Index - (After is Worksheet ? 0 : 1), copy);
            copy.Select();
        }

        public void Delete() {
            // The sheet is removed even if it is the last one or the last visible one, and no
            // alert is shown. Excel refuses to delete the last visible sheet.
            Book.SheetList.Remove(this);
            // Names that point at the deleted sheet are dropped from the workbook. Excel keeps
            // such names and turns their reference into #REF!.
            Book.Names.List.RemoveAll(n => n.Sheet == this);
            if (Book.ActiveSheet == this) Book.ActiveSheet = Book.SheetList.FirstOrDefault();
        }

        internal double ColumnLeft(int column) {
            return (column - 1 - HiddenColumns.Count(c => c < column)) * ColumnWidth;
        }

        internal double RowTop(int row) {
            return (row - 1 - HiddenRows.Count(r => r < row)) * RowHeight;
        }

        // The cell under a point given in points.
        internal Range CellAt(double x, double y) {
            int column = 1, row = 1;
            while (column < MaxColumns && ColumnLeft(column + 1) <= x) column++;
            while (row < MaxRows && RowTop(row + 1) <= y) row++;
            return new Range(this, row, column, row, column);
        }

        internal Cell GetCell(int row, int column, bool create) {
            Cell cell;
            if (!CellMap.TryGetValue((row, column), out cell) && create) CellMap[(row, column)] = cell = new Cell();
            return cell;
        }
    }

    /// <summary>
    /// A rectangular area of a sheet (rows R1..R2, columns C1..C2), or the cells SpecialCells picked.
    /// </summary>
    public class Range : IEnumerable {
        internal Worksheet Sheet;
        internal int R1, C1, R2, C2;
        internal List<Range> Picked;
        int m_countBy;  // 0: cells, 1: rows, 2: columns

        internal Range(Worksheet sheet, int r1, int c1, int r2, int c2) {
            Sheet = sheet; R1 = r1; C1 = c1; R2 = r2; C2 = c2;
        }

        Range Area(int r1, int c1, int r2, int c2) { return new Range(Sheet, r1, c1, r2, c2); }

        IEnumerable<(int, int)> Positions() {
            for (int r = R1; r <= R2; r++)
                for (int c = C1; c <= C2; c++) yield return (r, c);
        }

        public int Row { get { return R1; } }
        public int Column { get { return C1; } }
        public int Count {
            get {
                if (Picked != null) return Picked.Count;
                long rows = Math.Max(0, R2 - R1 + 1), columns = Math.Max(0, C2 - C1 + 1);
                return (int)(m_countBy == 1 ? rows : m_countBy == 2 ? columns : rows * columns);
            }
        }
        public Range Rows { get { return new Range(Sheet, R1, C1, R2, C2) { m_countBy = 1 }; } }
        public Range Columns { get { return new Range(Sheet, R1, C1, R2, C2) { m_countBy = 2 }; } }
        public Range Cells { get { return Area(R1, C1, R2, C2); } }
        public Range EntireRow { get { return Area(R1, 1, R2, Worksheet.MaxColumns); } }
        public Range EntireColumn { get { return Area(1, C1, Worksheet.MaxRows, C2); } }

        /// <summary>[row, column] is the cell at that 1-based place in the area; [range, range] the area spanned by both.</summary>
        public Range this[object RowIndex, object ColumnIndex] {
            get {
                Range first = RowIndex as Range, last = ColumnIndex as Range;
                if (first != null && last != null)
                    return Area(Math.Min(first.R1, last.R1), Math.Min(first.C1, last.C1), Math.Max(first.R2, last.R2), Math.Max(first.C2, last.C2));
                int row = R1 + Convert.ToInt32(RowIndex) - 1, column = C1 + Convert.ToInt32(ColumnIndex) - 1;
                return Area(row, column, row, column);
            }
        }

        public object Value { get { return get_Value(null); } set { set_Value(null, value); } }

        public object get_Value(object RangeValueDataType) {
            // Only the top-left cell is read, whatever the area's size. Excel returns a
            // two-dimensional array for an area of more than one cell.
            Cell cell = Sheet.GetCell(R1, C1, false);
            return cell != null ? cell.Value : null;
        }

        /// <summary>Numbers, and text that reads as one, are kept as doubles; empty text clears the cell.</summary>
        public void set_Value(object RangeValueDataType, object value) {
            string text = value as string;
            double number;
            if (text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number)) value = number;
            else if (text != null && text.Length == 0) value = null;
            else if (value is int || value is long || value is float || value is decimal) value = Convert.ToDouble(value);
            // The one value goes into every cell of the area. An array is stored whole in each
            // cell, whereas Excel spreads a two-dimensional array over the cells. Text is never
            // turned into a date or a percentage here, as Excel may do.
            foreach (var p in Positions()) {
                Cell cell = Sheet.GetCell(p.Item1, p.Item2, value != null);
                if (cell != null) cell.Value = value;
            }
        }

        public object NumberFormat {
            // The top-left cell decides the result. Excel returns null when the cells of the area
            // have different formats.
            get { Cell cell = Sheet.GetCell(R1, C1, false); return cell != null ? cell.NumberFormat : "General"; }
            set { foreach (var p in Positions()) Sheet.GetCell(p.Item1, p.Item2, true).NumberFormat = value; }
        }

        public Font Font {
            get {
                // The font belongs to the top-left cell alone, so changes made through it reach
                // only that cell. Excel's Range.Font applies to every cell of the area. Reading it
                // also creates the cell if it is missing, which widens UsedRange.
                Cell cell = Sheet.GetCell(R1, C1, true);
                return cell.Font ?? (cell.Font = new Font());
            }
        }

        public int HorizontalAlignment {
            get { Cell cell = Sheet.GetCell(R1, C1, false); return cell != null ? cell.HorizontalAlignment : 1; }
            set { foreach (var p in Positions()) Sheet.GetCell(p.Item1, p.Item2, true).HorizontalAlignment = value; }
        }

        public double Left { get { return Sheet.ColumnLeft(C1); } }
        public double Top { get { return Sheet.RowTop(R1); } }
        public double Width { get { return Sheet.ColumnLeft(C2 + 1) - Sheet.ColumnLeft(C1); } }
        public double Height { get { return Sheet.RowTop(R2 + 1) - Sheet.RowTop(R1); } }

        /// <summary>Of an entire row or column: whether all its rows or columns are hidden.</summary>
        public bool Hidden {
            get {
                if (C1 == 1 && C2 == Worksheet.MaxColumns) return Enumerable.Range(R1, R2 - R1 + 1).All(Sheet.HiddenRows.Contains);
                if (R1 == 1 && R2 == Worksheet.MaxRows) return Enumerable.Range(C1, C2 - C1 + 1).All(Sheet.HiddenColumns.Contains);
                throw new COMException("Hidden applies to entire rows or columns.");
            }
            set {
                bool rows = C1 == 1 && C2 == Worksheet.MaxColumns;
                if (!rows && !(R1 == 1 && R2 == Worksheet.MaxRows)) throw new COMException("Hidden applies to entire rows or columns.");
                SortedSet<int> set = rows ? Sheet.HiddenRows : Sheet.HiddenColumns;
                for (int i = rows ? R1 : C1; i <= (rows ? R2 : C2); i++) { if (value) set.Add(i); else set.Remove(i); }
            }
        }

        public ListObject ListObject { get { return Sheet.Tables.FirstOrDefault(t => t.Contains(R1, C1)); } }

        int[] Merged() { return Sheet.Merges.FirstOrDefault(m => R1 >= m[0] && C1 >= m[1] && R1 <= m[2] && C1 <= m[3]); }

        public bool MergeCells { get { return Merged() != null; } }

        public Range MergeArea {
            get { int[] m = Merged(); return m != null ? Area(m[0], m[1], m[2], m[3]) : Area(R1, C1, R1, C1); }
        }

        /// <summary>Merges the area; only the top-left cell keeps its value.</summary>
        public void Merge() {
            foreach (var p in Positions())
                if (p != (R1, C1)) { Cell cell = Sheet.GetCell(p.Item1, p.Item2, false); if (cell != null) cell.Value = null; }
            Sheet.Merges.Add(new[] { R1, C1, R2, C2 });
        }

        /// <summary>The defined name referring to exactly this area; none is an error.</summary>
        public DefinedName Name {
            get {
                DefinedName name = Sheet.Book.Names.List.FirstOrDefault(n => n.Sheet == Sheet && n.R1 == R1 && n.C1 == C1 && n.R2 == R2 && n.C2 == C2);
                if (name == null) throw new COMException("No name refers to this range.", unchecked((int)0x800A03EC));
                return name;
            }
        }

        public Range SpecialCells(XlCellType Type, object Value) {
            if (Type == XlCellType.xlCellTypeLastCell) {
                Range used = Sheet.UsedRange;
                return used.Count == 0 ? Area(1, 1, 1, 1) : Area(used.R2, used.C2, used.R2, used.C2);
            }
            // Every type other than xlCellTypeLastCell picks the cells that hold a value, and the
            // Value argument is ignored. Excel tells formulas, constants, blanks, visible cells
            // and the rest apart. It also searches the whole used range when the Range is a single
            // cell, which this stub does not.
            List<Range> cells = Sheet.CellMap.Where(p => p.Value.Value != null && p.Key.Item1 >= R1 && p.Key.Item1 <= R2 && p.Key.Item2 >= C1 && p.Key.Item2 <= C2)
                                             .Select(p => p.Key).OrderBy(k => k.Item1).ThenBy(k => k.Item2)
                                             .Select(k => Area(k.Item1, k.Item2, k.Item1, k.Item2)).ToList();
            if (cells.Count == 0) throw new COMException("No cells were found.", unchecked((int)0x800A03EC));
            // Row and Column of the result come from the searched area. In Excel they give the
            // first cell that was found.
            return new Range(Sheet, R1, C1, R2, C2) { Picked = cells };
        }

        /// <summary>Puts a blank bitmap of the area's size (at 96 dpi) on the clipboard: nothing is drawn.</summary>
        public void CopyPicture(XlPictureAppearance Appearance, XlCopyPictureFormat Format) {
            int width = Math.Max(1, (int)Math.Ceiling(Width * 96 / 72)), height = Math.Max(1, (int)Math.Ceiling(Height * 96 / 72));
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height)) {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap)) g.Clear(System.Drawing.Color.White);
                System.Windows.Forms.Clipboard.SetImage(bitmap);
            }
        }

        public IEnumerator GetEnumerator() {
            return (Picked ?? Positions().Select(p => Area(p.Item1, p.Item2, p.Item1, p.Item2)).ToList()).GetEnumerator();
        }
    }

    public class Font {
        int m_underline = (int)XlUnderlineStyle.xlUnderlineStyleNone;

        public string Name { get; set; } = "Calibri";
        public double Size { get; set; } = 11;
        public double Color { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        /// <summary>Set from an XlUnderlineStyle, read back as its number.</summary>
        public dynamic Underline { get { return m_underline; } set { m_underline = Convert.ToInt32((object)value); } }
        public bool Shadow { get; set; }
        public bool Subscript { get; set; }
        public bool Superscript { get; set; }
        public bool Strikethrough { get; set; }

        internal Font Clone() { return (Font)MemberwiseClone(); }
    }

    public class Shapes : IEnumerable {
        Worksheet m_sheet;
        List<Shape> m_list;
        internal Shapes(Worksheet sheet, List<Shape> list) { m_sheet = sheet; m_list = list; }

        public int Count { get { return m_list.Count; } }

        Shape Add(Shape shape) { m_list.Add(shape); return shape; }

        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height) {
            Shape shape = new Shape(m_sheet, MsoShapeType.msoTextBox, "TextBox", Left, Top, Width, Height);
            shape.TextFrame.Orientation = Orientation;
            return Add(shape);
        }

        /// <summary>The picture file is embedded: the shape keeps its bytes.</summary>
        public Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height) {
            byte[] picture = File.ReadAllBytes(Workbook.LocalPath(Filename));
            // The Width and Height are taken as given. Excel reads -1 as the picture's own size,
            // but here -1 becomes the shape's size. LinkToFile and SaveWithDocument are ignored.
            return Add(new Shape(m_sheet, MsoShapeType.msoPicture, "Picture", Left, Top, Width, Height) { Picture = picture });
        }

        /// <summary>The top-level shapes of these names, e.g. to group them.</summary>
        public ShapeRange Range(params string[] Names) {
            // Only names are accepted here. A name that matches no top-level shape throws
            // InvalidOperationException from First, where Excel raises a COM error.
            return new ShapeRange(m_sheet, Names.Select(n => m_list.First(s => s.Name == n)).ToList());
        }

        public IEnumerator GetEnumerator() { return new List<Shape>(m_list).GetEnumerator(); }
    }

    public class ShapeRange {
        Worksheet m_sheet;
        List<Shape> m_list;
        internal ShapeRange(Worksheet sheet, List<Shape> list) { m_sheet = sheet; m_list = list; }

        public int Count { get { return m_list.Count; } }
        public Shape Item(object Index) { return m_list[Convert.ToInt32(Index) - 1]; }

        /// <summary>One group shape spanning the shapes, put where the first of them was.</summary>
        public Shape Group() {
            // A range of one shape still gets grouped, and an empty range throws
            // InvalidOperationException from Min. Excel needs at least two shapes to make a group.
            float left = m_list.Min(s => s.Left), top = m_list.Min(s => s.Top);
            Shape group = new Shape(m_sheet, MsoShapeType.msoGroup, "Group", left, top,
                                    m_list.Max(s => s.Left + s.Width) - left, m_list.Max(s => s.Top + s.Height) - top);
            int index = m_list.Min(s => m_sheet.ShapeList.IndexOf(s));
            foreach (Shape shape in m_list) { m_sheet.ShapeList.Remove(shape); shape.Parent = group; group.Children.Add(shape); }
            m_sheet.ShapeList.Insert(index, group);
            return group;
        }
    }

    public class GroupShapes {
        Shape m_group;
        internal GroupShapes(Shape group) { m_group = group; }
        public int Count { get { return m_group.Children.Count; } }
        public Shape Item(object Index) { return m_group.Children[Convert.ToInt32(Index) - 1]; }
    }

    /// <summary>A drawing on a sheet; geometry in points, absolute on the sheet also inside a group.</summary>
    public class Shape {
        internal Worksheet Sheet;
        internal Shape Parent;
        internal List<Shape> Children = new List<Shape>();
        internal byte[] Picture;

        internal Shape(Worksheet sheet, MsoShapeType type, string stem, float left, float top, float width, float height) {
            Sheet = sheet; Type = type; Left = left; Top = top; Width = width; Height = height;
            Name = stem + " " + ++sheet.ShapeIds;
            TextFrame = new TextFrame();
        }

        public string Name { get; set; }
        public MsoShapeType Type { get; private set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }
        public string AlternativeText { get; set; } = "";
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;
        public TextFrame TextFrame { get; private set; }

        public GroupShapes GroupItems {
            get {
                if (Type != MsoShapeType.msoGroup) throw new COMException("This shape is not a group.");
                return new GroupShapes(this);
            }
        }

        List<Shape> Owner { get { return Parent != null ? Parent.Children : Sheet.ShapeList; } }

        /// <summary>1-based drawing order among the sheet's shapes; group items count with their group.</summary>
        public int ZOrderPosition { get { return Parent != null ? Parent.ZOrderPosition : Sheet.ShapeList.IndexOf(this) + 1; } }
        public Range TopLeftCell { get { return Sheet.CellAt(Left, Top); } }
        public Range BottomRightCell { get { return Sheet.CellAt(Left + Width, Top + Height); } }

        public void ZOrder(MsoZOrderCmd ZOrderCmd) {
            List<Shape> owner = Owner;
            int index = owner.IndexOf(this), last = owner.Count - 1;
            int to = ZOrderCmd == MsoZOrderCmd.msoBringToFront ? last : ZOrderCmd == MsoZOrderCmd.msoSendToBack ? 0
                   : ZOrderCmd == MsoZOrderCmd.msoBringForward ? Math.Min(last, index + 1)
                   : ZOrderCmd == MsoZOrderCmd.msoSendBackward ? Math.Max(0, index - 1) : -1;
            if (to < 0) throw new ArgumentException("Unknown z-order command.", "ZOrderCmd");
            owner.RemoveAt(index);
            owner.Insert(to, this);
        }

        public void Delete() { Owner.Remove(this); }

        /// <summary>The group's items take its place among the sheet's shapes.</summary>
        public ShapeRange Ungroup() {
            if (Type != MsoShapeType.msoGroup) throw new COMException("This shape is not a group.");
            List<Shape> owner = Owner;
            int index = owner.IndexOf(this);
            owner.RemoveAt(index);
            foreach (Shape child in Children) child.Parent = Parent;
            owner.InsertRange(index, Children);
            return new ShapeRange(Sheet, new List<Shape>(Children));
        }

        internal Shape Clone(Worksheet sheet, Shape parent) {
            Shape shape = (Shape)MemberwiseClone();
            shape.Sheet = sheet;
            shape.Parent = parent;
            shape.TextFrame = TextFrame.Clone();
            shape.Children = Children.Select(c => c.Clone(sheet, shape)).ToList();
            return shape;
        }
    }

    public class TextFrame {
        internal string Text = "";
        internal Font Font = new Font();

        public MsoTextOrientation Orientation { get; set; } = MsoTextOrientation.msoTextOrientationHorizontal;
        public XlHAlign HorizontalAlignment { get; set; }

        /// <summary>The whole text; start and length are not used.</summary>
        public Characters Characters(object Start = null, object Length = null) { return new Characters(this); }

        internal TextFrame Clone() {
            TextFrame frame = (TextFrame)MemberwiseClone();
            frame.Font = Font.Clone();
            return frame;
        }
    }

    public class Characters {
        TextFrame m_frame;
        internal Characters(TextFrame frame) { m_frame = frame; }
        public string Text { get { return m_frame.Text; } set { m_frame.Text = value ?? ""; } }
        public Font Font { get { return m_frame.Font; } }
    }

    public class ListObjects : IEnumerable {
        Worksheet m_sheet;
        internal ListObjects(Worksheet sheet) { m_sheet = sheet; }

        public int Count { get { return m_sheet.Tables.Count; } }

        /// <summary>A table over the area; its first row is the header row.</summary>
        public ListObject Add(Range Source) {
            if (m_sheet.Tables.Any(t => t.Overlaps(Source.R1, Source.C1, Source.R2, Source.C2)))
                throw new COMException("A table cannot overlap another table.", unchecked((int)0x800A03EC));
            ListObject table = new ListObject(m_sheet, Source.R1, Source.C1, Source.R2, Source.C2) { Name = "Table" + ++m_sheet.ShapeIds };
            m_sheet.Tables.Add(table);
            return table;
        }

        public IEnumerator GetEnumerator() { return new List<ListObject>(m_sheet.Tables).GetEnumerator(); }
    }

    public class ListObject {
        internal Worksheet Sheet;
        internal int R1, C1, R2, C2;
        internal ListObject(Worksheet sheet, int r1, int c1, int r2, int c2) { Sheet = sheet; R1 = r1; C1 = c1; R2 = r2; C2 = c2; }

        public string Name { get; set; }
        public object TableStyle { get; set; }
        public Range Range { get { return new Range(Sheet, R1, C1, R2, C2); } }

        /// <summary>The table now covers this area (header row first).</summary>
        public void Resize(Range Range) {
            if (Sheet.Tables.Any(t => t != this && t.Overlaps(Range.R1, Range.C1, Range.R2, Range.C2)))
                throw new COMException("A table cannot overlap another table.", unchecked((int)0x800A03EC));
            // Any area that overlaps no other table is taken. Excel also requires the header row
            // to stay in the same row and the new area to overlap the old one.
            R1 = Range.R1; C1 = Range.C1; R2 = Range.R2; C2 = Range.C2;
        }

        internal bool Contains(int row, int column) { return Overlaps(row, column, row, column); }
        internal bool Overlaps(int r1, int c1, int r2, int c2) { return r1 <= R2 && r2 >= R1 && c1 <= C2 && c2 >= C1; }
    }
}
