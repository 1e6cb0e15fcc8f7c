/*
 * Carries one rendered image for a placeholder: the key of the placeholder it belongs to, the raw
 * bytes, the image size and a display size, an alpha value, and two strings naming the page and a
 * fallback reference. It is filled once by its constructor or by Deserialize, and read through
 * getters only. Serialize and Deserialize use the same field order, which is the stored layout.
 */
namespace TalteRo
{
    public class MsoIOImageData : MsoIOSerializable
    {

        MsoIOKey m_key = null;   // Placholder org
        /// <summary>
        /// Held by reference. The constructor keeps the caller's array and buffer() hands back that
        /// same array, not a copy.
        /// </summary>
        byte[] m_buff = null;   // view buffer
        /// <summary>
        /// All five sizes default to 0, which is what an instance made with the parameterless
        /// constructor reports.
        /// </summary>
        int m_width = 0, m_height = 0, m_alpha = 0, m_display_width = 0, m_display_height = 0; // m_width = actual width, m_height = actual height
        // m_alpha = in case of image 100 does not include alpha, in case of imagedata alpha will suggest image attained alpha. (100,255)
        // display_width = how big person can see
        // display_height = how big person can see

        string m_page_name;    // suggested view name against which this information should be used
        /// <summary>
        /// Kept alongside the key so the image can still be related to a view when the key does not
        /// identify it.
        /// </summary>
        string m_reference;    // In case of improper key this could be useful to query about the view
        //============================================================================ 
        public MsoIOImageData() { }
        //============================================================================
        public MsoIOImageData(MsoIOKey key, byte[] view_buff, int width, int height, int alpha, int display_width, int display_height, string page_name, string view_reference)
        {
            // Stores each argument unchanged. No size, alpha or null check is done here.
            m_key = key;
            m_buff = view_buff;
            m_width = width;
            m_height = height;
            m_alpha = alpha;
            m_display_width = display_width;
            m_display_height = display_height;
            m_page_name = page_name;
            m_reference = view_reference;
        }

        //============================================================================
        public MsoIOKey key() { return m_key; }
        //============================================================================
        public byte[] buffer() { return m_buff; }
        //============================================================================
        public int width() { return m_width; }
        //============================================================================
        public int height() { return m_height; }
        //============================================================================
        public int alpha() { return m_alpha; }
        //============================================================================
        public int displayWidth() { return m_display_width; }
        //============================================================================
        public int displayHeight() { return m_display_height; }
        //============================================================================
        public string pageName() { return m_page_name; }
        //============================================================================
        public string reference() { return m_reference; }
        //============================================================================ 
        public void Serialize(MsoIOBinaryWriter writer)
        {

            // Order is key as a nested object, then the bytes, then five ints (width, height,
            // alpha, display width, display height), then page name and reference. Deserialize
            // follows the same order.
            writer.WriteObject<MsoIOKey>(m_key);
            // Passed by ref to match ReadBytes, which takes the field by ref so the reader can
            // assign a new array to it.
            writer.WriteBytes(ref m_buff);
            writer.WriteInt(m_width);
            writer.WriteInt(m_height);
            writer.WriteInt(m_alpha);
            writer.WriteInt(m_display_width);
            writer.WriteInt(m_display_height);

            // The strings come after all fixed-size values. A missing or extra int above would
            // shift them.
            writer.WriteString(m_page_name);
            writer.WriteString(m_reference);
        }
        //=====================================================================================
        public void Deserialize(MsoIOBinaryReader reader)
        {
            // Reads mirror Serialize field by field, starting with the nested key.
            m_key = reader.ReadObject<MsoIOKey>();
            reader.ReadBytes(ref m_buff);
            m_width = reader.ReadInt();
            m_height = reader.ReadInt();
            m_alpha = reader.ReadInt();
            m_display_width = reader.ReadInt();
            m_display_height = reader.ReadInt();

            // Read after the five ints, in the same page-name-then-reference order they were
            // written.
            m_page_name = reader.ReadString();
            m_reference = reader.ReadString();
        }

    }
}
