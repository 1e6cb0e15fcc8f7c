// Stand-in for PowerPoint's automation interface (Microsoft.Office.Interop.PowerPoint). Not PowerPoint
// and no renderer: it keeps the presentation model the project's code reads and writes (slides, layouts,
// sections, slide size, custom XML parts) and saves it to the given path as plain XML of its own.
// Shapes, text and tables are in PowerPointShapes.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint {
    public enum PpAlertLevel { ppAlertsNone = 1, ppAlertsAll = 2 }

    // Only recorded: every format is written in the stand-in's own XML, which names it.
    public enum PpSaveAsFileType {
        ppSaveAsDefault = 1, ppSaveAsOpenXMLPresentation, ppSaveAsOpenXMLPresentationMacroEnabled,
        ppSaveAsTemplate, ppSaveAsOpenXMLTemplate, ppSaveAsOpenXMLTemplateMacroEnabled, ppSaveAsPresentation
    }

    public class Application {
        public Presentations Presentations { get; } = new Presentations();
        public PpAlertLevel DisplayAlerts { get; set; } = PpAlertLevel.ppAlertsAll;
        // No window exists: Visible only records what was asked.
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
        // No process to end: the presentations still open are dropped.
        public void Quit() { Presentations.OpenList.Clear(); }
    }

    public class Presentations {
        internal List<Presentation> OpenList = new List<Presentation>();

        // The presentations added or opened here and not closed yet.
        public int Count { get { return OpenList.Count; } }

        public Presentation Add(MsoTriState WithWindow) { return Opened(new Presentation(null, MsoTriState.msoFalse)); }

        // A missing or unreadable file throws, as PowerPoint refuses to open it.
        public Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow) {
            string path = Excel.Workbook.LocalPath(FileName);
            Presentation ppt = new Presentation(path, ReadOnly);
            ppt.Load(XDocument.Load(path).Root);
            return Opened(ppt);
        }

        Presentation Opened(Presentation ppt) { ppt.m_owner = this; OpenList.Add(ppt); return ppt; }
    }

    public class Presentation {
        string m_path;
        int m_slideId;
        bool m_closed;
        MsoTriState m_readOnly;
        PpSaveAsFileType m_format = PpSaveAsFileType.ppSaveAsDefault;
        internal Presentations m_owner;
        internal List<Slide> SlideList = new List<Slide>();
        internal List<CustomLayout> Layouts = new List<CustomLayout>();

        internal Presentation(string path, MsoTriState readOnly) {
            m_path = path;
            m_readOnly = readOnly;
            Slides = new Slides(this);
            SectionProperties = new SectionProperties(this);
            SlideMaster = new Master(this);
        }

        public MsoTriState ReadOnly { get { Check(); return m_readOnly; } }
        public Slides Slides { get; private set; }
        public SectionProperties SectionProperties { get; private set; }
        public Master SlideMaster { get; private set; }
        public PageSetup PageSetup { get; } = new PageSetup();
        public CustomXMLParts CustomXMLParts { get; private set; } = new CustomXMLParts();

        // A presentation never saved has no path: Save fails and SaveAs is needed.
        public void Save() { Check(); Write(m_path); }
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat, MsoTriState EmbedTrueTypeFonts) { Check(); m_path = Excel.Workbook.LocalPath(FileName); m_format = FileFormat; Write(m_path); }
        // What was not saved is dropped; a closed presentation refuses to be read, saved or closed again.
        public void Close() { Check(); m_closed = true; m_owner.OpenList.Remove(this); }

        void Check() {
            if (m_closed) throw new COMException("The presentation is closed.");
        }

        internal string NewSlideName() {
            string name;
            do { name = "Slide" + ++m_slideId; } while (SlideList.Any(s => s.Name == name));
            return name;
        }

        // Inserts a slide at a 1-based position; it joins the section of the slide before it (the
        // first slide's section at position 1).
        internal void Place(Slide slide, int index) {
            Slide neighbour = index > 1 ? SlideList[index - 2] : SlideList.FirstOrDefault();
            slide.m_section = neighbour != null ? neighbour.m_section : SectionProperties.m_list.FirstOrDefault();
            SlideList.Insert(index - 1, slide);
        }

        void Write(string path) {
            List<Section> sections = SectionProperties.m_list;
            new XDocument(new XElement("presentation", new XAttribute("format", m_format),
                new XAttribute("width", PageSetup.SlideWidth), new XAttribute("height", PageSetup.SlideHeight),
                Layouts.Select(l => new XElement("layout", new XAttribute("name", l.Name), l.Shapes.Save())),
                sections.Select(s => new XElement("section", new XAttribute("name", s.Name))),
                SlideList.Select(s => new XElement("slide", new XAttribute("name", s.Name),
                    new XAttribute("layout", Layouts.IndexOf(s.CustomLayout)), new XAttribute("section", sections.IndexOf(s.m_section)),
                    new XAttribute("hidden", (int)s.SlideShowTransition.Hidden), s.Shapes.Save())),
                CustomXMLParts.Cast<CustomXMLPart>().Select(p => new XElement("customXml", p.XML)))).Save(path);
        }

        internal void Load(XElement root) {
            m_format = (PpSaveAsFileType)Enum.Parse(typeof(PpSaveAsFileType), (string)root.Attribute("format"));
            PageSetup.SlideWidth = (float)root.Attribute("width");
            PageSetup.SlideHeight = (float)root.Attribute("height");
            foreach (XElement e in root.Elements("layout")) {
                CustomLayout layout = SlideMaster.CustomLayouts.Add(Layouts.Count + 1);
                layout.Name = (string)e.Attribute("name");
                layout.Shapes.Load(e);
            }
            foreach (XElement e in root.Elements("section"))
                SectionProperties.m_list.Add(new Section { Name = (string)e.Attribute("name") });
            foreach (XElement e in root.Elements("slide")) {
                int layout = (int)e.Attribute("layout"), section = (int)e.Attribute("section");
                Slide slide = new Slide(this, layout < 0 ? null : Layouts[layout], (string)e.Attribute("name"));
                slide.m_section = section < 0 ? null : SectionProperties.m_list[section];
                slide.SlideShowTransition.Hidden = (MsoTriState)(int)e.Attribute("hidden");
                slide.Shapes.Load(e);
                SlideList.Add(slide);
            }
            foreach (XElement e in root.Elements("customXml"))
                CustomXMLParts.Add(e.Value, null);
        }
    }

    public class PageSetup {
        public float SlideWidth { get; set; } = 720;
        public float SlideHeight { get; set; } = 540;
    }

    public class Master {
        internal Master(Presentation ppt) { CustomLayouts = new CustomLayouts(ppt); }
        public CustomLayouts CustomLayouts { get; private set; }
    }

    public class CustomLayouts {
        Presentation m_ppt;
        internal CustomLayouts(Presentation ppt) { m_ppt = ppt; }

        public CustomLayout Add(int Index) {
            CustomLayout layout = new CustomLayout();
            m_ppt.Layouts.Insert(Index - 1, layout);
            return layout;
        }
    }

    public class CustomLayout {
        public string Name { get; set; } = "Custom Layout";
        public Shapes Shapes { get; } = new Shapes();
    }

    internal class Section { internal string Name; }

    /// <summary>
    /// Sections in order; each slide refers to the section it belongs to.
    /// </summary>
    public class SectionProperties {
        Presentation m_ppt;
        internal List<Section> m_list = new List<Section>();
        internal SectionProperties(Presentation ppt) { m_ppt = ppt; }

        public int Count { get { return m_list.Count; } }
        public string Name(int sectionIndex) { return m_list[sectionIndex - 1].Name; }

        // The new section starts at the given slide and takes the slides after it that shared that
        // slide's section. Slides in front of the first section added get a "Default Section".
        public int AddBeforeSlide(int SlideIndex, string sectionName) {
            List<Slide> slides = m_ppt.SlideList;
            if (m_list.Count == 0 && SlideIndex > 1) {
                m_list.Add(new Section { Name = "Default Section" });
                slides.ForEach(s => s.m_section = m_list[0]);
            }
            Section old = slides[SlideIndex - 1].m_section, added = new Section { Name = sectionName };
            int at = old == null ? m_list.Count : m_list.IndexOf(old) + (SlideIndex > 1 && slides[SlideIndex - 2].m_section == old ? 1 : 0);
            m_list.Insert(at, added);
            for (int i = SlideIndex - 1; i < slides.Count && slides[i].m_section == old; i++)
                slides[i].m_section = added;
            return at + 1;
        }

        // Without deleteSlides the section's slides join the section before it (or after it).
        public void Delete(int sectionIndex, bool deleteSlides) {
            Section gone = m_list[sectionIndex - 1];
            m_list.RemoveAt(sectionIndex - 1);
            Section heir = m_list.Count == 0 ? null : m_list[Math.Max(0, sectionIndex - 2)];
            foreach (Slide slide in m_ppt.SlideList.Where(s => s.m_section == gone).ToList())
                if (deleteSlides) slide.Delete(); else slide.m_section = heir;
        }
    }

    public class Slides : IEnumerable {
        Presentation m_ppt;
        internal Slides(Presentation ppt) { m_ppt = ppt; }

        public int Count { get { return m_ppt.SlideList.Count; } }
        public Slide this[int index] { get { return m_ppt.SlideList[index - 1]; } }
        public Slide this[string name] {
            get { return m_ppt.SlideList.FirstOrDefault(s => s.Name == name) ?? throw new ArgumentException("Item " + name + " not found in the Slides collection."); }
        }

        // The new slide is empty: the stand-in's layouts hold plain shapes, which stay on the layout.
        public Slide AddSlide(int Index, CustomLayout pCustomLayout) {
            Slide slide = new Slide(m_ppt, pCustomLayout, m_ppt.NewSlideName());
            m_ppt.Place(slide, Index);
            return slide;
        }

        // A copy is enumerated, so slides may be deleted or moved while they are walked.
        public IEnumerator GetEnumerator() { return new List<Slide>(m_ppt.SlideList).GetEnumerator(); }
    }

    public class Slide {
        Presentation m_ppt;
        internal Section m_section;

        internal Slide(Presentation ppt, CustomLayout layout, string name) { m_ppt = ppt; CustomLayout = layout; Name = name; }

        public string Name { get; set; }
        public CustomLayout CustomLayout { get; private set; }
        public Shapes Shapes { get; } = new Shapes();
        public SlideShowTransition SlideShowTransition { get; } = new SlideShowTransition();
        public int SlideIndex { get { return m_ppt.SlideList.IndexOf(this) + 1; } }
        // 0 while the presentation has no sections.
        public int sectionIndex { get { return m_ppt.SectionProperties.m_list.IndexOf(m_section) + 1; } }

        // The copy lands right after this slide, in its section, under a new name.
        public SlideRange Duplicate() {
            Slide copy = new Slide(m_ppt, CustomLayout, m_ppt.NewSlideName());
            copy.SlideShowTransition.Hidden = SlideShowTransition.Hidden;
            copy.Shapes.Load(new XElement("slide", Shapes.Save()));
            m_ppt.Place(copy, SlideIndex + 1);
            return new SlideRange(copy);
        }

        public void MoveTo(int toPos) { m_ppt.SlideList.Remove(this); m_ppt.Place(this, toPos); }
        public void Delete() { m_ppt.SlideList.Remove(this); }

        // No renderer: a blank PNG (the one filter the code asks for) of the requested size.
        public void Export(string FileName, string FilterName, int ScaleWidth, int ScaleHeight) {
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(ScaleWidth, ScaleHeight))
                image.Save(Excel.Workbook.LocalPath(FileName), System.Drawing.Imaging.ImageFormat.Png);
        }
    }

    public class SlideShowTransition {
        public MsoTriState Hidden { get; set; } = MsoTriState.msoFalse;
    }

    public class SlideRange {
        List<Slide> m_slides;
        internal SlideRange(params Slide[] slides) { m_slides = slides.ToList(); }
        public int Count { get { return m_slides.Count; } }
        public Slide _Index(int index) { return m_slides[index - 1]; }
    }
}
