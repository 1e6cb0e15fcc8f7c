/*
 * Describes one placeholder on a slide: its kind, its box and rotation, a row and column for table
 * cells, a stacking position, text orientation, origin, a reference string with a mappable flag,
 * and an optional font. Four constructors fill these fields. The fifteen-argument one, with
 * rotation and font, is the one the template loader in this program calls. Only the reference can
 * change afterwards, through setMappingReference. Serialize writes the fifteen fields in fixed
 * order, with enums as ints and the font as a nested object. Deserialize reads them back in that
 * order.
 */
using System;
//=============================================================================
namespace TalteRo
{
    public class MsoIOKey : MsoIOSerializable
    {
        /// <summary>
        /// Text orientation
        /// </summary>
        public enum Orientation
        {
            /// <summary>
            /// Values run from 300 to 305 and are stored as plain ints, so renumbering them changes
            /// what older stored data decodes to.
            /// </summary>
            HORIZONTAL = 300,
            VERTICAL = 301,
            UPWARD = 302,
            DOWNWARD = 303,
            VERTICAL_FAREAST = 304,
            HORIZONTAL_ROTATED_FAREAST = 305
        };
        /// <summary>
        /// Key Origin
        /// </summary>
        public enum Origin
        {
            /// <summary>
            /// Stored as 100 or 101. The loader sets PREDEFINED on every key it builds.
            /// </summary>
            PREDEFINED = 100,
            DYNAMIC = 101
        }

        /// <summary>
        /// Type of Placholder (where value will be go)
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// VAL is 1 and the rest count up from it: IMG 2, TAB 3, CEL 4, TXT 5, GPB 6. These
            /// numbers are what Serialize writes for the type.
            /// </summary>
            VAL = 1,    // gev_variant
            IMG,        // GEV_media
            TAB,        // GEV_table
            CEL,        // GEV_table cell
            TXT,        // GEV text
            GPB          // GEV group object
        }

        /// <summary>
        /// Defaults to VAL. A key made with the parameterless constructor and never deserialized
        /// therefore reports VAL.
        /// </summary>
        private MsoIOKey.Type m_type = MsoIOKey.Type.VAL;
        /// <summary>
        /// Box and rotation. The loader fills them from the shape's Left, Top, Width, Height and
        /// Rotation, and passes rotation 0 for table cells.
        /// </summary>
        private float m_left = 0.0f, m_top = 0.0f, m_width = 0.0f, m_height = 0.0f, m_rotation = 0.0f;
        /// <summary>
        /// For CEL keys built by the loader these hold the 1-based cell position. Every other key
        /// gets 0.
        /// </summary>
        private int m_row = 0, m_column = 0;
        private MsoIOKey.Origin m_origin;
        /// <summary>
        /// The loader always passes false here.
        /// </summary>
        private bool m_pixel;
        /// <summary>
        /// For CEL keys the loader stores the literal "Name" instead of the shape name.
        /// setMappingReference can replace it later.
        /// </summary>
        private string m_reference;
        private MsoIOKey.Orientation m_orientation;
        /// <summary>
        /// The loader sets this to true for every cell. For other shapes it is true only when the
        /// shape name does not contain the loader's token.
        /// </summary>
        private bool m_mappable;    // Special purpose reference @Title
        /// <summary>
        /// Null when built by the first or fourth constructor. Serialize still writes it through
        /// WriteObject.
        /// </summary>
        private MsoIOFont m_font;
        /// <summary>
        /// Taken from the shape's ZOrderPosition, or 0 when the loader cannot read that property.
        /// </summary>
        private int m_zorder;    // z-order position


        //============================================================================
        public MsoIOKey() { }
        //============================================================================
        public MsoIOKey(MsoIOKey.Type type, float left, float top, float width, float height, float rotation, int row, int column, int zorder, string reference, bool is_pixel, MsoIOKey.Origin origin, MsoIOKey.Orientation orin, bool mappable)
        {
            m_type = type;
            m_left = left;
            m_top = top;
            m_width = width;
            m_height = height;
            m_rotation = rotation;
            m_row = row;
            m_column = column;
            m_pixel = is_pixel;
            m_origin = origin;
            m_reference = reference;
            m_orientation = orin;
            m_mappable = mappable;
            // This form never carries a font. Use the next constructor to attach one.
            m_font = null;
            m_zorder = zorder;
        }
        //============================================================================  
        public MsoIOKey(MsoIOKey.Type type, float left, float top, float width, float height, float rotation, int row, int column, int zorder, string reference, bool is_pixel, MsoIOKey.Origin origin, MsoIOKey.Orientation orin, bool mappable, MsoIOFont font)
        {
            // Full form: every field comes from an argument.
            m_type = type;
            m_left = left;
            m_top = top;
            m_width = width;
            m_height = height;
            m_rotation = rotation;
            m_row = row;
            m_column = column;
            m_pixel = is_pixel;
            m_origin = origin;
            m_reference = reference;
            m_orientation = orin;
            m_mappable = mappable;
            m_font = font;
            m_zorder = zorder;
        }
        //============================================================================  
        public MsoIOKey(MsoIOKey.Type type, float left, float top, float width, float height, int row, int column, int zorder, string reference, bool is_pixel, MsoIOKey.Origin origin, MsoIOKey.Orientation orin, bool mappable, MsoIOFont font)
        {
            m_type = type;
            m_left = left;
            m_top = top;
            m_width = width;
            m_height = height;
            // Identical to the previous form except that rotation is fixed at 0.
            m_rotation = 0;
            m_row = row;
            m_column = column;
            m_pixel = is_pixel;
            m_origin = origin;
            m_reference = reference;
            m_orientation = orin;
            m_mappable = mappable;
            m_font = font;
            m_zorder = zorder;
        }
        //============================================================================
        public MsoIOKey(MsoIOKey.Type type, float left, float top, float width, float height, int zorder, bool is_pixel, MsoIOKey.Origin origin, MsoIOKey.Orientation orin, bool mappable)
        {
            m_type = type;
            m_left = left;
            m_top = top;
            m_width = width;
            m_height = height;
            m_rotation = 0;
            m_row = 0;
            m_column = 0;
            m_pixel = is_pixel;
            m_origin = origin;
            // Reference starts null, and row and column are 0. The font field is never assigned
            // here, so it keeps its default null.
            m_reference = null;
            m_orientation = orin;
            m_mappable = mappable;
            m_zorder = zorder;
        }

        //==============================================================================
        public MsoIOKey.Type type() { return m_type; }
        //============================================================================
        public float left() { return m_left; }
        //============================================================================
        public float top() { return m_top; }
        //============================================================================
        public float width() { return m_width; }
        //============================================================================
        public float height() { return m_height; }
        //============================================================================
        public float rotation() { return m_rotation; }
        //============================================================================
        public int row() { return m_row; }
        //============================================================================
        public int column() { return m_column; }
        //============================================================================
        public MsoIOKey.Origin origin() { return m_origin; }
        //============================================================================
        public MsoIOKey.Orientation orientation() { return m_orientation; }
        //============================================================================ 
        public bool isPixel() { return m_pixel; }
        //============================================================================ 
        public string str() { return m_type.ToString() + m_left.ToString() + m_top.ToString() + m_width.ToString() + m_height.ToString(); }
        //============================================================================ 
        public void setMappingReference(string reference) { m_reference = reference; }
        //============================================================================ 
        public string getReference() { return m_reference; }
        //============================================================================
        public bool isMappable() { return m_mappable; }
        //============================================================================ 
        public MsoIOFont font() { return m_font; }
        //============================================================================ 
        public int zorder() { return m_zorder; }
        //============================================================================ 
        public void Serialize(MsoIOBinaryWriter writer)
        {
            // Order is type, left, top, width, height, rotation, row, column, origin, pixel,
            // reference, orientation, mappable, font, zorder. Deserialize reads exactly this
            // sequence.
            writer.WriteInt((int)m_type);
            writer.WriteFloat(m_left);
            writer.WriteFloat(m_top);
            writer.WriteFloat(m_width);
            writer.WriteFloat(m_height);
            writer.WriteFloat(m_rotation);
            writer.WriteInt(m_row);
            writer.WriteInt(m_column);
            writer.WriteInt((int)m_origin);
            writer.WriteBool(m_pixel);
            writer.WriteString(m_reference);
            writer.WriteInt((int)m_orientation);
            writer.WriteBool(m_mappable);
            // The font is written as a nested object near the end, even when the field is null.
            writer.WriteObject<MsoIOFont>(m_font);
            writer.WriteInt(m_zorder);
        }

        //=====================================================================================
        public void Deserialize(MsoIOBinaryReader reader)
        {
            // Each enum is read as an int and cast directly, with no range check. A number outside
            // the declared values survives as an unnamed enum value.
            m_type = (MsoIOKey.Type)reader.ReadInt();
            m_left = reader.ReadFloat();
            m_top = reader.ReadFloat();
            m_width = reader.ReadFloat();
            m_height = reader.ReadFloat();
            m_rotation = reader.ReadFloat();
            m_row = reader.ReadInt();
            m_column = reader.ReadInt();
            m_origin = (MsoIOKey.Origin)reader.ReadInt();
            m_pixel = reader.ReadBool();
            m_reference = reader.ReadString();
            m_orientation = (MsoIOKey.Orientation)reader.ReadInt();
            m_mappable = reader.ReadBool();
            // The font is read back as a nested object before the final z-order int.
            m_font = reader.ReadObject<MsoIOFont>();
            m_zorder = reader.ReadInt();
        }
    }
}
