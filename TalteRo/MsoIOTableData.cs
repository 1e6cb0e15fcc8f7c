/*
 * Holds one table (a key, column headers, rows of cell strings, a title, a page name and a
 * reference) and writes or reads it in a fixed binary order. Deserialize must read the fields in
 * exactly the order Serialize writes them, or every later field is misread.
 */
using System;
using System.Collections.Generic;

namespace TalteRo {
    public class MsoIOTableData : MsoIOSerializable {
        private MsoIOKey m_key;
        private List<string> m_headers;
        private List<List<string>> m_values;
        private string m_title;
        private string m_page_name;
        private string m_ref;

        /// <summary>
        /// Starts with empty header and row lists; the key and the three strings stay null until
        /// Deserialize fills them.
        /// </summary>
        public MsoIOTableData() {
            m_headers = new List<string>();
            m_values = new List<List<string>>();
        }

        public MsoIOTableData(MsoIOKey key, List<string> headers, List<List<string>> values, string title, string page_name, string reference) {
            m_key = key;
            m_headers = headers;
            m_values = values;
            m_title = title;
            m_page_name = page_name;
            m_ref = reference;
        }
        public MsoIOKey key() { return m_key; }
        public List<string> headers() { return m_headers; }
        public List<List<string>> values() { return m_values; }
        public string title() { return m_title; }
        public string pageName() { return m_page_name; }
        public string reference() { return m_ref; }

        public void Serialize(MsoIOBinaryWriter writer) {
            writer.WriteObject<MsoIOKey>(m_key);
            writer.WriteStringList(m_headers);
            // Rows go out as a count followed by each row's string list, so rows may differ in
            // length; three rows of two cells give 3 and then three lists.
            writer.WriteInt(m_values.Count);
            for (int i = 0; i < m_values.Count; i++) {
                writer.WriteStringList(m_values[i]);
            }
            writer.WriteString(m_title);
            writer.WriteString(m_page_name);
            writer.WriteString(m_ref);
        }

        public void Deserialize(MsoIOBinaryReader reader) {
            m_key = reader.ReadObject<MsoIOKey>();
            m_headers = reader.ReadStringList();
            // A new row list is built instead of adding to the one in place, so rows left from an
            // earlier read are dropped.
            m_values = new List<List<string>>();
            int num_values = reader.ReadInt();
            for (int i = 0; i < num_values; i++) {
                m_values.Add(reader.ReadStringList());
            }
            m_title = reader.ReadString();
            m_page_name = reader.ReadString();
            m_ref = reader.ReadString();
        }
    }
}
