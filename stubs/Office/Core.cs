// Stand-in for Office's shared automation interface (Microsoft.Office.Core), used by the Excel and
// PowerPoint stand-ins beside it. Not Office: it only keeps the document model that the project's
// code reads and writes, with the types and values that code names.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core {
    public enum MsoTriState { msoTrue = -1, msoFalse = 0, msoTriStateMixed = -2 }

    public enum MsoShapeType {
        msoShapeTypeMixed = -2, msoAutoShape = 1, msoCallout = 2, msoFreeform = 5, msoGroup = 6,
        msoLinkedPicture = 11, msoPicture = 13, msoPlaceholder = 14, msoTextBox = 17, msoTable = 19,
        msoCanvas = 20, msoDiagram = 21, msoSmartArt = 24
    }

    public enum MsoTextOrientation {
        msoTextOrientationHorizontal = 1, msoTextOrientationUpward = 2, msoTextOrientationDownward = 3,
        msoTextOrientationVerticalFarEast = 4, msoTextOrientationVertical = 5,
        msoTextOrientationHorizontalRotatedFarEast = 6
    }

    public enum MsoLineDashStyle { msoLineSolid = 1 }

    public enum MsoZOrderCmd { msoBringToFront = 0, msoSendToBack = 1, msoBringForward = 2, msoSendBackward = 3 }

    /// <summary>
    /// The custom XML parts of a document, kept in the order they were added.
    /// </summary>
    public class CustomXMLParts : IEnumerable {
        internal List<CustomXMLPart> Parts = new List<CustomXMLPart>();

        public int Count { get { return Parts.Count; } }

        public CustomXMLPart Add(string XML, object SchemaCollection) {
            CustomXMLPart part = new CustomXMLPart(this, XML);
            Parts.Add(part);
            return part;
        }

        // A copy is enumerated, so a part may be deleted while the parts are walked.
        public IEnumerator GetEnumerator() { return new List<CustomXMLPart>(Parts).GetEnumerator(); }
    }

    public class CustomXMLPart {
        CustomXMLParts m_owner;

        internal CustomXMLPart(CustomXMLParts owner, string xml) { m_owner = owner; XML = xml; }

        public string XML { get; private set; }

        public void Delete() { m_owner.Parts.Remove(this); }
    }
}
