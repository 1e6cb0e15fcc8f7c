namespace TalteRo
{
    /// <summary>
    /// Class to manage boolean and string response
    /// </summary>
    public class MsoIOBool : MsoIOSerializable
    {
        /// <summary>
        /// Defaults to false, so a response whose flag was never set reports failure.
        /// </summary>
        private bool m_flag;           // Generic boolean variable to store response from 
        private string m_error;         // Store any message

        //=====================================================================================
        /// <summary>
        /// Default class constructor to managed values to invalid state
        /// </summary>
        public MsoIOBool()
        {
            m_flag = false;
            m_error = null;
        }

        //=====================================================================================
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="flag">boolean variable</param>
        public MsoIOBool(bool flag)
        {
            m_flag = flag;
            m_error = null;
        }

        //=====================================================================================
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="flag">boolean variable</param>
        /// <param name="err">error string message</param>
        public MsoIOBool(bool flag, string err)
        {
            m_flag = flag;
            m_error = err;
        }

        //=====================================================================================
        public void setFlag(bool flag)
        {
            m_flag = flag;
        }

        //=====================================================================================
        public void addError(string err)
        {
            // Joins messages with a space; adding null to an empty error leaves it null, and
            // adding null after text appends only a space.
            m_error = (m_error != null && m_error.Length > 0) ? (m_error + " " + err) : err;
        }

        //=====================================================================================
        public bool hasErrors()
        {
            // An empty string still counts as an error, since only null means none.
            return m_error != null;
        }
        //=====================================================================================
        /// <summary>
        /// To access boolean value
        /// </summary>
        /// <returns>returns boolean value</returns>
        public bool flag()
        {
            return m_flag;
        }

        //=====================================================================================
        /// <summary>
        /// To access error message
        /// </summary>
        /// <returns>string message value</returns>
        public string error()
        {
            return m_error;
        }

        //=====================================================================================
        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="writer"></param>
        public void Serialize(MsoIOBinaryWriter writer)
        {
            // The writer and reader must keep the same field order: the flag, then the error.
            writer.WriteBool(m_flag);
            writer.WriteString(m_error);

        }
        //=====================================================================================
        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="reader"></param>
        public void Deserialize(MsoIOBinaryReader reader)
        {
            m_flag = reader.ReadBool();
            m_error = reader.ReadString();
        }
    }
}
