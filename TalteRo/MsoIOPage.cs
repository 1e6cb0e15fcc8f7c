using System.Collections.Generic;

namespace TalteRo {
	/*   page structure in Excel:
	 * A page will be mapped to either
	 * - one sheet or
	 * - two sheets: one for placeholder namings and one for the content
	 * 
	 *    page name: the name of the sheet, which will contain the the content, will also be the name of the Excel page
	 *    section name: the name of the other sheet, where the placeholder namings are defined
	 *            if no section name is defined, then the other fields will be located on the page sheet
	 *    vector of placeholders mapped to this page
	 * 
	 *    error: a non empty error value indicates a problem
	 * 
	 * 
	 *    page structure in PPT:
	 * A page will be mapped to a slide 
	 * 
	 *    page name: name of the ppt layout associated to the slide
	 *    section name: not used
	 *    vector of placeholders mapped to this page
	 * 
	 *    error: a non empty error value indicates a problem
	 * 
	*/
	public class MsoIOPage : MsoIOSerializable {
		/// <summary>
		/// Every constructor starts m_error as null, so hasErrors is false until addError is
		/// called. The placeholder list is never null unless a caller passes null.
		/// </summary>
		public MsoIOPage() {
			this.m_name = null;
			this.m_section = null;
			this.m_placeholders = new List<MsoIOPlaceholder>();
			this.m_error = null;
		}
		public MsoIOPage(string name) {
			this.m_name = name;
			this.m_section = null;
			this.m_placeholders = new List<MsoIOPlaceholder>();
			this.m_error = null;
		}
		public MsoIOPage(string name, string section_name) {
			this.m_name = name;
			this.m_section = section_name;
			this.m_placeholders = new List<MsoIOPlaceholder>();
			this.m_error = null;
		}
		public MsoIOPage(string name, List<MsoIOPlaceholder> placeholders) {
			this.m_name = name;
			this.m_section = null;
			this.m_placeholders = placeholders;
			this.m_error = null;
		}
		public MsoIOPage(string name, string section, List<MsoIOPlaceholder> placeholders) {
			this.m_name = name;
			this.m_section = section;
			this.m_placeholders = placeholders;
			this.m_error = null;
		}
		public void setPlaceholders(List<MsoIOPlaceholder> placeholders) {
			this.m_placeholders = placeholders;
		}
		public void addPlaceholder(MsoIOPlaceholder placeholder) {
			this.m_placeholders.Add(placeholder);
		}
		/// <summary>
		/// Messages are joined with one space, so "a" then "b" gives "a b". A null or empty current
		/// value is replaced instead.
		/// </summary>
		public void addError(string error) {
			if (this.m_error != null && this.m_error.Length > 0) {
				this.m_error += ' ';
				this.m_error += error;
			} else {
				this.m_error = error;
			}
		}
		public string name() {
			return this.m_name;
		}
		public string section() {
			return this.m_section;
		}
		public bool hasPlaceholder() {
			return this.m_placeholders.Count != 0;
		}
		public List<MsoIOPlaceholder> placeholders() {
			return this.m_placeholders;
		}
		/// <summary>
		/// This tests for null, not for length, so addError("") on a fresh page still makes this
		/// true.
		/// </summary>
		public bool hasErrors() {
			return this.m_error != null;
		}
		public string errors() {
			return this.m_error;
		}
		/// <summary>
		/// Field order (name, section, placeholders, error) must match Deserialize and the peer's
		/// reader exactly.
		/// </summary>
		public void Serialize(MsoIOBinaryWriter writer) {
			writer.WriteString(m_name);
			writer.WriteString(m_section);
			writer.WriteList(m_placeholders);
			writer.WriteString(m_error);
		}
		public void Deserialize(MsoIOBinaryReader reader) {
			this.m_name = reader.ReadString();
			this.m_section = reader.ReadString();
			// Reading the placeholders also rebuilds each child's parent link (see
			// MsoIOPlaceholder.Deserialize).
			this.m_placeholders = reader.ReadList<MsoIOPlaceholder>();
			this.m_error = reader.ReadString();
		}
		private string m_name;
		private string m_section;
		private List<MsoIOPlaceholder> m_placeholders;
		private string m_error;
	};

}
