using System.Collections.Generic;
using System;

namespace TalteRo {

	public class MsoIOTableData : MsoIOSerializable {

		public MsoIOTableData() { this.m_headers = new List<string>(); this.m_values = new List<List<string>>(); }
		public MsoIOTableData(MsoIOKey key, List<string> headers, List<List<string>> values, string title, string page_name, string reference) {
			m_key = key; m_headers = headers; m_values = values; m_title = title; m_page_name = page_name; m_ref = reference;
		}
		public MsoIOKey key() { return this.m_key; }
		public List<string> headers() { return this.m_headers; }
		public List<List<string>> values() { return this.m_values; }
		public string title() { return this.m_title; }
		public string pageName() { return this.m_page_name; }
		public string reference() { return this.m_ref; }
		public void Serialize(MsoIOBinaryWriter writer) {
			writer.WriteObject(m_key);
			writer.WriteStringList(m_headers);
			writer.WriteInt(m_values.Count);
			for (int i = 0; i < m_values.Count; ++i) {
				writer.WriteStringList(m_values[i]);
			}
			writer.WriteString(m_title); writer.WriteString(m_page_name); writer.WriteString(m_ref);
		}
		public void Deserialize(MsoIOBinaryReader reader) {
			this.m_key = reader.ReadObject<MsoIOKey>();
			this.m_headers = reader.ReadStringList();
			this.m_values = new List<List<string>>();
			int tmp = reader.ReadInt();
			for (int i = 0; i < tmp; ++i) {
				this.m_values.Add(reader.ReadStringList());
			}
			this.m_title = reader.ReadString(); this.m_page_name = reader.ReadString(); this.m_ref = reader.ReadString();
		}
		private MsoIOKey m_key;
		private List<string> m_headers;
		private List<List<string>> m_values;
		private string m_title;
		private string m_page_name;
		private string m_ref;
	}
}
