/*
 * Rebuilds values from a byte array in the order they were written. Fixed-width numbers come
 * straight from BinaryReader. Strings, byte arrays and lists first read a four-byte length, where
 * a negative length means null, and objects first read a one-byte presence flag. The stream
 * carries no type tags, so reads must match the writer's calls one for one; one read out of step
 * shifts every later value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TalteRo {
    /// <summary>
    /// Reads back, in the same order, what MsoIOBinaryWriter wrote.
    /// </summary>
    public class MsoIOBinaryReader : IDisposable {
        BinaryReader m_reader;

        /// <summary>
        /// The MemoryStream reads the given array from position 0, and Dispose closes it along with
        /// the reader.
        /// </summary>
        public MsoIOBinaryReader(ref byte[] data) { m_reader = new BinaryReader(new MemoryStream(data)); }

        public int ReadInt() { return m_reader.ReadInt32(); }
        public bool ReadBool() { return m_reader.ReadBoolean(); }
        public float ReadFloat() { return m_reader.ReadSingle(); }
        public double ReadDouble() { return m_reader.ReadDouble(); }

        /// <summary>
        /// For the bytes 03 00 00 00 61 62 63, the length 3 is read and then "abc" is decoded as
        /// UTF-8; a length of 0 gives an empty string and -1 gives null.
        /// </summary>
        public string ReadString() {
            byte[] bytes = null;
            ReadBytes(ref bytes);
            return (bytes != null) ? Encoding.UTF8.GetString(bytes) : null;
        }

        public void ReadBytes(ref byte[] value) {
            int length = ReadInt();
            // BinaryReader.ReadBytes returns a shorter array when fewer than length bytes remain,
            // rather than throwing.
            value = (length >= 0) ? m_reader.ReadBytes(length) : null;
        }

        public List<string> ReadStringList() {
            int count = ReadInt();
            if (count < 0) { return null; }
            List<string> list = new List<string>();
            for (int i = 0; i < count; i++) { list.Add(ReadString()); }
            return list;
        }

        public T ReadObject<T>() where T : MsoIOSerializable, new() {
            // A false flag gives default(T), which is null for a class, and nothing more is read.
            // Otherwise the new T reads its own fields through this reader.
            if (!ReadBool()) { return default(T); }
            T value = new T();
            value.Deserialize(this);
            return value;
        }

        public List<T> ReadList<T>() where T : MsoIOSerializable, new() {
            int count = ReadInt();
            if (count < 0) { return null; }
            List<T> list = new List<T>();
            // Each element carries its own presence flag, so the returned list may hold nulls.
            for (int i = 0; i < count; i++) { list.Add(ReadObject<T>()); }
            return list;
        }

        public void Dispose() { m_reader.Dispose(); }
    }
}
