/*
 * Holds a list of MsoIOPage objects plus one accumulated error string, and writes or reads them in
 * a fixed order, page list first and then error, so a reader consumes the fields in the same
 * sequence the writer produced them.
 */
using System.Collections.Generic;

namespace TalteRo {
	public class MsoIOPages : MsoIOSerializable {
		public MsoIOPages() {
			this.m_pages = new List<MsoIOPage>();
			this.m_error = null;
		}
		public MsoIOPages(List<MsoIOPage> pages) { 
			this.m_pages = pages;
			this.m_error = null;
		}
		public List<MsoIOPage> getPages() { return this.m_pages; }
		public void addPage(MsoIOPage page) { this.m_pages.Add(page); }
		public void addError(string error) {
			if (this.m_error != null && this.m_error.Length > 0) {
				this.m_error += ' ';
				this.m_error += error;
			} else {
				this.m_error = error;
			}
		}
		/// <summary>
		/// Any non-null error, even an empty string, counts as an error here.
		/// </summary>
		public bool hasErrors() {
			return (this.m_error != null);
		}
		public string errors() {
			return this.m_error;
		}
		public void Serialize(MsoIOBinaryWriter writer) {
			writer.WriteList(m_pages);
			writer.WriteString(m_error);
		}
		public void Deserialize(MsoIOBinaryReader reader) {
			this.m_pages = reader.ReadList<MsoIOPage>();
			this.m_error = reader.ReadString();
		}
		private List<MsoIOPage> m_pages;
		private string m_error;
	}
}
