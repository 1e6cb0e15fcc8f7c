using System.Collections.Generic;


namespace TalteRo {
	/* placeholder structure in Excel:  a placeholder will be mapped to
	*  1. an absolute reference to a cell
	*  2. a relative cell reference with respect to its mapping page
	*  3. an Excel table defined as a named Excel range in the page or the section page
	*
	* place holder fields: 
	* KEY correspond to: 
	*  - non set key when a placeholder is not associated with another placeholder but with an absolute reference: absolute placeholder
	*  - key to another placeholder when it is associated with a reference relative to the other placeholder
	*  - key to another placeholder when it is associated to an excel table defined as a named excelrange
	*
	* REFERENCE 
	* A reference, can be:  empty (for a placeholder corresponding with page name), a cellname or a named excel table. When it is empty, it will have an key in the key field not set and a value in the VALUE field.
	*
	*
	* EXAMPLE: When a placeholder is associated with a relative reference, the reference field can contain a row/col reference as a string like: @{1,2}
	* In this example, the reference is relative to its parent field key and denotes that the start of the mapping corresponds to the
	* cell located just aside 1 column to the right and 2 rows below the cell associated with the parent key value.

	* VALUE
	* An optional value to be written when a page is generated
	*
	* PARENT/CHILDREN
	* When page sections contain multiple page instances, then a hierarchical structure is established for page sections.
	* Each parent place holder contain a vector of children placeholders. This way,
	*
	* 
	* Error handling:
	* When a placeholder is created to inform about a read error, the error message is written inside the VALUE field.
	*
	* MSOIO
	* serialization of a MsoIOKey object and of the placeholder parameters
	* 
	* 
	* PLACEHOLDER STRUCTURE IN PPT:
	* 
	* place holder fields:
	* 
	* KEY: (not used in Powerpoint)
	* 
	* REFERENCE
	* A reference defines the type of the placeholder using special char sequences:
	* 
	*  @@text -> this placeholder is to be replaced by a text value in the cell defined by the MsoIOKey
	*  @@image -> this placeholder is to be replaced by image replacement logic. The image copy the top left pixel of the cell and is resized according to the requested number of columns
	*  @@table@[x,y,w,h]@ -> element contains an optional (x, y) position offset, and optional table dimensions (w=.. col h=.. rows) to resize a table containing the mapped cell at its top left corner element
	*  
	* VALUE
	* An optional value to be written when a page is generated
	* 
	* PARENT/CHILDREN
	* not used in PPT.
	* 
	* 
	* REPLACING PLACEHOLDERS
	*  A placeholder is searched in the slides by its "@@" sequence at the starting position of a shape's name. 
	*  When identified, the data located at the position of the key is retrieved and the placeholder is replaced by it
	*  
	*   "text": placeholder shape transformed (size) into a textbox and its content are replaced by the value data at the given position
	*   "image": placeholder shape transformed (size and position) into a image with the value at the given position
	*   "table@[x,y,w,h]@": placeholder shape replaced by the data value in a table with col/row sizes read in the shape name
	*/
	public class MsoIOPlaceholder : MsoIOSerializable {
		/// <summary>
		/// Key, reference, value and parent stay null. Only the children list is created.
		/// </summary>
		public MsoIOPlaceholder() { this.m_children = new List<MsoIOPlaceholder>(); }
		/// <summary>
		/// This does not add the new node to parent's children, so the caller must do that to keep
		/// the tree consistent.
		/// </summary>
		public MsoIOPlaceholder(MsoIOKey key, string reference, string value, MsoIOPlaceholder parent) {
			this.m_key = key;
			this.m_reference = reference;
			this.m_value = value;
			this.m_parent = parent;
			this.m_children = new List<MsoIOPlaceholder>();
		}
		/// <summary>
		/// The given children keep whatever parent they had. Call setParent on each, or round-trip
		/// through Deserialize, to link them back.
		/// </summary>
		public MsoIOPlaceholder(MsoIOKey key, string reference, string value, List<MsoIOPlaceholder> children) {
			this.m_key = key;
			this.m_reference = reference;
			this.m_value = value;
			this.m_children = children;
			this.m_parent = null;
		}
		public MsoIOPlaceholder(MsoIOKey key, string reference, string value) {
			this.m_key = key;
			this.m_reference = reference;
			this.m_value = value;
			this.m_parent = null;
			this.m_children = new List<MsoIOPlaceholder>();
		}
		public MsoIOPlaceholder(MsoIOKey key, string reference) {
			this.m_key = key;
			this.m_reference = reference;
			this.m_value = null;
			this.m_parent = null;
			this.m_children = new List<MsoIOPlaceholder>();
		}
		public MsoIOKey key() { return this.m_key; }
		public string reference() { return this.m_reference; }
		public string value() { return this.m_value; }
		public MsoIOPlaceholder parent() { return this.m_parent; }
		public List<MsoIOPlaceholder> children() { return this.m_children; }
		public void setParent(MsoIOPlaceholder parent) { this.m_parent = parent; }
		/// <summary>
		/// Replaces the list without touching the children's parent links.
		/// </summary>
		public void setChildren(List<MsoIOPlaceholder> children) { this.m_children = children; }
		public void addChild(MsoIOPlaceholder child) { this.m_children.Add(child); }
		/// <summary>
		/// The parent is never written, which keeps the tree free of back-references on the wire.
		/// Children are written recursively through WriteList, depth first.
		/// </summary>
		public void Serialize(MsoIOBinaryWriter writer) {
			writer.WriteObject(m_key);
			writer.WriteString(m_reference);
			writer.WriteString(m_value);
			writer.WriteList(m_children);
		}
		public void Deserialize(MsoIOBinaryReader reader) {
			this.m_key = reader.ReadObject<MsoIOKey>();
			this.m_reference = reader.ReadString();
			this.m_value = reader.ReadString();
			this.m_children = reader.ReadList<MsoIOPlaceholder>();
			// Update parent references to this node' children
			foreach (MsoIOPlaceholder child in m_children) {
				// Restores the back-links that Serialize leaves out. Without this, parent()
				// returns null for every deserialized child.
				child.setParent(this);
			}
		}
		private MsoIOKey m_key;
		private string m_reference;
		private string m_value;
		private MsoIOPlaceholder m_parent;
		private List<MsoIOPlaceholder> m_children;
	}

}
