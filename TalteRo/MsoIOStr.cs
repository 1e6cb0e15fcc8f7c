/*
 * Pairs a string result with optional error text, serialized as the string followed by the error.
 */
namespace TalteRo {
	public class MsoIOStr : MsoIOSerializable {
		public MsoIOStr() {
			this.m_str = null;
			this.m_error = null;
		}
		public MsoIOStr(string str) {
			this.m_str = str;
			this.m_error = null;
		}
		public MsoIOStr(string str, string err) {
			this.m_str = str;
			this.m_error = err;
		}
		public void setString(string str) { this.m_str = str; }
		/// <summary>
		/// Errors join with one space, so adding "b" to "a" gives "a b"; a null or empty current
		/// error is replaced instead.
		/// </summary>
		public void addError(string err) { if (this.m_error != null && this.m_error.Length > 0) { this.m_error += ' ' + err; } else { this.m_error = err; } }
		public bool hasErrors() { return this.m_error != null;  }
		public string str() { return this.m_str; }
		public string error() { return this.m_error; }
		public void Serialize(MsoIOBinaryWriter writer) {
			writer.WriteString(m_str);
			writer.WriteString(m_error);
		}
		/// <summary>
		/// Must read fields in the order Serialize writes them.
		/// </summary>
		public void Deserialize(MsoIOBinaryReader reader) {
			this.m_str = reader.ReadString();
			this.m_error = reader.ReadString();
		}
		private string m_str;
		private string m_error;
	}
}
