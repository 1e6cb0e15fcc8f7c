using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TalteRo {
    /// <summary>
    /// Writes the wire format read back by MsoIOBinaryReader: ints are 4 bytes little-endian, a
    /// string, byte array or list is led by its length (-1 for null), an object by a presence flag.
    /// </summary>
    public class MsoIOBinaryWriter : IDisposable {
        MemoryStream m_stream = new MemoryStream();
        BinaryWriter m_writer;

        public MsoIOBinaryWriter() { m_writer = new BinaryWriter(m_stream); }

        public void WriteInt(int value) { m_writer.Write(value); }
        public void WriteBool(bool value) { m_writer.Write(value); }
        public void WriteFloat(float value) { m_writer.Write(value); }
        public void WriteDouble(double value) { m_writer.Write(value); }

        public void WriteString(string value) {
            byte[] bytes = (value != null) ? Encoding.UTF8.GetBytes(value) : null;
            WriteBytes(ref bytes);
        }

        public void WriteBytes(ref byte[] value) {
            WriteInt((value != null) ? value.Length : -1);
            if (value != null) { m_writer.Write(value); }
        }

        public void WriteStringList(List<string> list) {
            WriteInt((list != null) ? list.Count : -1);
            if (list != null) {
                foreach (string value in list) { WriteString(value); }
            }
        }

        public void WriteObject<T>(T value) where T : MsoIOSerializable {
            WriteBool(value != null);
            if (value != null) { value.Serialize(this); }
        }

        public void WriteList<T>(List<T> list) where T : MsoIOSerializable {
            WriteInt((list != null) ? list.Count : -1);
            if (list != null) {
                foreach (T value in list) { WriteObject<T>(value); }
            }
        }

        /// <summary>
        /// Returns every byte written so far.
        /// </summary>
        public byte[] Close() {
            m_writer.Flush();
            return m_stream.ToArray();
        }

        public void Dispose() { m_writer.Dispose(); }
    }
}
