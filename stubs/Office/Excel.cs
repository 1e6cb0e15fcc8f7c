// Stand-in for Excel's automation interface (Microsoft.Office.Interop.Excel): not Excel, and no
// renderer. It keeps a workbook model (sheets, cells, shapes, tables, defined names, window view,
// custom XML parts) with the types, members and values the project's code names, and keeps it on
// disk in an XML format of its own (Save/SaveAs write it, Workbooks.Open reads it back).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel {
    public enum XlFileFormat {
        xlOpenXMLWorkbook, xlOpenXMLWorkbookMacroEnabled, xlExcel8, xlTemplate, xlOpenXMLTemplate, xlOpenXMLTemplateMacroEnabled
    }
    public enum XlPlatform { xlWindows }
    public enum XlSaveAsAccessMode { xlExclusive }
    public enum XlWindowView { xlNormalView, xlPageBreakPreview }
    public enum XlSheetVisibility { xlSheetVisible, xlSheetHidden }
    public enum XlUnderlineStyle { xlUnderlineStyleNone, xlUnderlineStyleSingle }
    public enum XlCellType { xlCellTypeConstants, xlCellTypeLastCell }
    public enum XlPictureAppearance { xlScreen }
    public enum XlCopyPictureFormat { xlBitmap }
    public enum XlHAlign { }

    public class Application {
        internal Workbook Active;

        public Application() { Workbooks = new Workbooks(this); }

        public Workbooks Workbooks { get; private set; }
        public bool DisplayAlerts { get; set; } = true;
        // Only recorded: there is no window to show.
        public bool Visible { get; set; }

        public Window ActiveWindow {
            get {
                if (Active == null) throw new COMException("No workbook is open.");
                return new Window(Active);
            }
        }

        public void Quit() { Workbooks.List.Clear(); Active = null; }
    }

    /// <summary>
    /// The window of a workbook: its view is the view of the workbook's active sheet.
    /// </summary>
    public class Window {
        Workbook m_book;
        internal Window(Workbook book) { m_book = book; }
        public XlWindowView View { get { return m_book.ActiveSheet.View; } set { m_book.ActiveSheet.View = value; } }
    }

    public class Workbooks {
        Application m_app;
        internal List<Workbook> List = new List<Workbook>();
        internal Workbooks(Application app) { m_app = app; }

        /// <summary>A new workbook with one sheet, not yet saved anywhere.</summary>
        public Workbook Add(object Template) {
            Workbook book = new Workbook(m_app);
            book.Worksheets.Add();
            return Register(book);
        }

        /// <summary>Opens a workbook written by Save/SaveAs; the options after the file are ignored.</summary>
        public Workbook Open(string Filename, params object[] Options) {
            string path = Workbook.LocalPath(Filename);
            if (!File.Exists(path))
                throw new COMException("'" + Filename + "' could not be found.", unchecked((int)0x800A03EC));
            Workbook book = new Workbook(m_app);
            ExcelFile.Read(book, path);
            book.FullName = path;
            return Register(book);
        }

        Workbook Register(Workbook book) {
            List.Add(book);
            m_app.Active = book;
            return book;
        }
    }

    public class Workbook {
        internal Application App;
        internal List<Worksheet> SheetList = new List<Worksheet>();
        internal Worksheet ActiveSheet;

        internal Workbook(Application app) {
            App = app;
            Worksheets = new Sheets(this);
            Names = new Names(this);
            CustomXMLParts = new CustomXMLParts();
            FileFormat = XlFileFormat.xlOpenXMLWorkbook;
        }

        public Sheets Worksheets { get; private set; }
        public Sheets Sheets { get { return Worksheets; } }
        public Names Names { get; private set; }
        public CustomXMLParts CustomXMLParts { get; private set; }
        public XlFileFormat FileFormat { get; internal set; }
        internal string FullName;

        // Office takes Windows paths (PowerPoint.cs reuses this): on this machine backslashes stand for the separator.
        internal static string LocalPath(string file) {
            return Path.GetFullPath(Path.DirectorySeparatorChar == '/' ? file.Replace('\\', '/') : file);
        }

        public void Save() {
            if (FullName == null) throw new COMException("The workbook has no file name yet.");
            ExcelFile.Write(this, FullName);
        }

        public void SaveAs(string Filename, XlFileFormat FileFormat, params object[] Options) {
            string path = LocalPath(Filename);
            XlFileFormat previous = this.FileFormat;
            this.FileFormat = FileFormat;
            try { ExcelFile.Write(this, path); }
            catch (Exception) { this.FileFormat = previous; throw; }
            FullName = path;
        }

        public void Close(bool SaveChanges, params object[] Options) {
            if (SaveChanges && FullName != null) Save();
            App.Workbooks.List.Remove(this);
            if (App.Active == this) App.Active = App.Workbooks.List.Count > 0 ? App.Workbooks.List[0] : null;
        }
    }

    public class Sheets : IEnumerable {
        Workbook m_book;
        internal Sheets(Workbook book) { m_book = book; }

        public int Count { get { return m_book.SheetList.Count; } }

        /// <summary>By name, or by 1-based position.</summary>
        public Worksheet this[object Index] {
            get {
                string name = Index as string;
                if (name != null) {
                    foreach (Worksheet sheet in m_book.SheetList)
                        if (string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase)) return sheet;
                } else {
                    int i = Convert.ToInt32(Index);
                    if (i >= 1 && i <= m_book.SheetList.Count) return m_book.SheetList[i - 1];
                }
                throw new COMException("Invalid index.", unchecked((int)0x8002000B));
            }
        }

        /// <summary>Appends a new empty sheet named SheetN.</summary>
        public Worksheet Add() {
            Worksheet sheet = new Worksheet(m_book, UniqueName("Sheet{0}", Count + 1));
            m_book.SheetList.Add(sheet);
            if (m_book.ActiveSheet == null) m_book.ActiveSheet = sheet;
            return sheet;
        }

        // The first free name of the pattern, counting up from n.
        internal string UniqueName(string pattern, int n) {
            for (; ; n++) {
                string name = string.Format(pattern, n);
                if (!m_book.SheetList.Exists(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))) return name;
            }
        }

        public IEnumerator GetEnumerator() { return new List<Worksheet>(m_book.SheetList).GetEnumerator(); }
    }

    /// <summary>Defined names of the workbook, each referring to a cell area of a sheet.</summary>
    public class Names {
        Workbook m_book;
        internal List<DefinedName> List = new List<DefinedName>();
        internal Names(Workbook book) { m_book = book; }

        public DefinedName Add(string Name, Range RefersTo) {
            DefinedName name = new DefinedName(Name, RefersTo.Sheet, RefersTo.R1, RefersTo.C1, RefersTo.R2, RefersTo.C2);
            List.Add(name);
            return name;
        }
    }

    public class DefinedName {
        internal Worksheet Sheet;
        internal int R1, C1, R2, C2;
        internal DefinedName(string name, Worksheet sheet, int r1, int c1, int r2, int c2) {
            Name = name; Sheet = sheet; R1 = r1; C1 = c1; R2 = r2; C2 = c2;
        }
        public string Name { get; set; }
    }
}
