/*
 * Holds one text style as plain values: face name, size, a colour number, seven on/off effects and
 * an alignment code. It moves through MsoIOBinaryWriter and MsoIOBinaryReader as part of other
 * records. Fields are fixed at construction, and setBold is the only setter. Serialize and
 * Deserialize walk the eleven fields in one fixed order, and that order is the stored layout, so
 * the two methods must always change together.
 */
namespace TalteRo
{
    public class MsoIOFont : MsoIOSerializable
    {
        /// <summary>
        /// Stays null after the parameterless constructor until Deserialize fills it. It is the
        /// first value in the stored record.
        /// </summary>
        private string m_name;
        private float m_size;
        /// <summary>
        /// Colour is one double, not separate channels. It is stored and written exactly as given,
        /// with no conversion.
        /// </summary>
        private double m_colorRGB;
        private bool m_bold;
        private bool m_italic;
        private bool m_underline;
        private bool m_shadow;
        private bool m_subscript;
        private bool m_superscript;
        private bool m_strikeThrough;
        /// <summary>
        /// Alignment is an integer code with no range check here. Any value passed in is kept and
        /// written as is.
        /// </summary>
        private int m_text_alignment;

        //============================================================================
        /// <summary>
        /// Class constructor 
        /// </summary>
        public MsoIOFont() { }

        //============================================================================
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="size"></param>
        /// <param name="colorRgb"></param>
        /// <param name="bold"></param>
        /// <param name="italics"></param>
        /// <param name="underline"></param>
        /// <param name="shadow"></param>
        /// <param name="subscript"></param>
        /// <param name="superscript"></param>
        /// <param name="strikeThrough"></param>
        public MsoIOFont(string name, float size, double colorRgb, bool bold, bool italics, bool underline, bool shadow, bool subscript, bool superscript, bool strikeThrough, int text_alignment)
        {
            // Every field comes from its argument, so only this form can produce a style with
            // strikethrough turned on.
            m_name = name;
            m_size = size;
            m_colorRGB = colorRgb;
            m_bold = bold;
            m_italic = italics;
            m_underline = underline;
            m_shadow = shadow;
            m_subscript = subscript;
            m_superscript = superscript;
            m_strikeThrough = strikeThrough;
            m_text_alignment = text_alignment;
        }
        //============================================================================
        public MsoIOFont(string name, float size, double color_rgb, bool bold, bool italics, bool underline, bool shadow, bool subscript, bool superscript, int text_alignment)
        {
            // Same as the eleven-argument form, except that strikethrough is always false.
            m_name = name;
            m_size = size;
            m_colorRGB = color_rgb;
            m_bold = bold;
            m_italic = italics;
            m_underline = underline;
            m_shadow = shadow;
            m_subscript = subscript;
            m_superscript = superscript;
            // Set explicitly so this form leaves no field to its default.
            m_strikeThrough = false;
            m_text_alignment = text_alignment;
        }

        //============================================================================
        public string name() { return m_name; }

        //============================================================================
        public float size() { return m_size; }

        //============================================================================
        public double colorRGB() { return m_colorRGB; }

        //============================================================================
        public bool bold() { return m_bold; }

        //============================================================================
        public void setBold(bool bold) { m_bold = bold; }

        //============================================================================
        public bool italic() { return m_italic; }

        //============================================================================
        public bool underline() { return m_underline; }
        //============================================================================
        public bool shadow() { return m_shadow; }
        //============================================================================
        public bool subscript() { return m_subscript; }
        //============================================================================
        public bool superscript() { return m_superscript; }
        //============================================================================
        public bool strikeThrough() { return m_strikeThrough; }
        //============================================================================
        public int textAlignment() { return m_text_alignment; }
        //============================================================================
        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="writer"></param>
        public void Serialize(MsoIOBinaryWriter writer)
        {
            // Write order is name, size, colour, then bold, italic, underline, shadow, subscript,
            // superscript and strikethrough, then alignment. Deserialize reads in exactly this
            // sequence.
            writer.WriteString(m_name);
            writer.WriteFloat(m_size);
            writer.WriteDouble(m_colorRGB);
            writer.WriteBool(m_bold);
            writer.WriteBool(m_italic);
            writer.WriteBool(m_underline);
            writer.WriteBool(m_shadow);
            writer.WriteBool(m_subscript);
            writer.WriteBool(m_superscript);
            // Strikethrough is always written, even when the constructor forced it to false. The
            // record therefore has the same shape however the object was built.
            writer.WriteBool(m_strikeThrough);         
            writer.WriteInt(m_text_alignment);
        }
        //=====================================================================================
        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="reader"></param>
        public void Deserialize(MsoIOBinaryReader reader)
        {
            // Each read mirrors the matching write. The seven flags share one type, so reordering
            // any two bool reads would not fail; it would quietly move each value to the wrong
            // effect.
            m_name = reader.ReadString();
            m_size = reader.ReadFloat();
            m_colorRGB = reader.ReadDouble();
            m_bold = reader.ReadBool();
            m_italic = reader.ReadBool();
            m_underline = reader.ReadBool();
            m_shadow = reader.ReadBool();
            m_subscript = reader.ReadBool();
            m_superscript = reader.ReadBool();
            m_strikeThrough = reader.ReadBool();
            // Alignment is read last. Adding a field after it here also needs the matching write
            // at the end of Serialize.
            m_text_alignment = reader.ReadInt();
        }
    }
}
