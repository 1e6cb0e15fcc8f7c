using System.Collections.Generic;
using System.Linq;

namespace OfficeProxy {
	using TalteRo;
	/// <summary>
	/// Handles the Excel requests. Each handler reads its parameters from m_parameterReader in
	/// exactly the order the peer wrote them, then writes one result to m_outputWriter. The order
	/// of the reads is the wire contract.
	/// </summary>
	class ExcelRequestHandler : RequestHandler {

		public ExcelRequestHandler(string file) : base(file) { }

		// Switches among all requests coming from the C#service application
		// Read and send the proper parameters as request are handled
		protected override void ProcessRequest(OfficeProxyCommunicator.eRequest request) {
			// A request value with no case here reads nothing and writes nothing, so the output
			// stays empty.
			switch (request) {
				case OfficeProxyCommunicator.eRequest.Excel_getSheetNames:
					GetSheetNames();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_loadTemplate:
					LoadTemplate();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_generateExcelSheets:
					GenerateExcelSheets();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_writeGeneratedReportValuesInExcelFile:
					WriteGeneratedReportValuesInExcelFile();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_writeViews:
					WriteViews();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_writeGeneratedReportViewInExcelFile:
					WriteGeneratedReportViewInExcelFile();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_writeTables:
					WriteTables();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_writeGeneratedReportTableInExcelFile:
					WriteGeneratedReportTableInExcelFile();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_writeReportData:
					WriteReportData();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_writeExcelRangeParameterXML:
					WriteExcelRangeParameterXML();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_getExcelRangeParameterXML:
					GetExcelRangeParameterXML();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_exportExcelMappings:
					ExportExcelMappings();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_showExcelFile:
					ShowExcelFile();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_saveAsExcelFile:
					SaveAsExcelFile();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_isExcelInstalled:
					IsExcelInstalled();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_getUserTemporaryPath:
					GetUserTemporaryPath();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_getCellDimension:
					GetCellDimension();
					break;
				case OfficeProxyCommunicator.eRequest.Excel_getMergedCellRowsColumns:
					GetMergedCellRowsColumns();
					break;
			}
		}



		private void GetSheetNames() {
			// Read the parameter from the input stream : bool legacyMode
			bool legacyMode = m_parameterReader.ReadBool();

			// Execute the resquested function
			List<string> result = (new ExcelTemplateLoader(m_file, legacyMode)).getSheetNames();

			// Write the result to the output stream: List<string>
			m_outputWriter.WriteStringList(result);
		}

		/// <summary>
		/// The peer sends the prefix before legacyMode, so the reads must stay in this order.
		/// </summary>
		private void LoadTemplate() {
			// Read the parameters from the input stream : TAString prefix, bool legacyMode
			string prefix = m_parameterReader.ReadString();
			bool legacyMode = m_parameterReader.ReadBool();

			// Execute the resquested function
			MsoIOPages result = (new ExcelTemplateLoader(m_file, legacyMode)).loadTemplate(prefix);

			// Write the result to the output stream: MsoIOPages
			m_outputWriter.WriteObject(result);
		}

		private void GenerateExcelSheets() {
			// Read the parameter from the input stream : vector<KeyValue<TAString,pair<TAString, vector<MsoIOKey>>>
			List<KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>> pairsList = new List<KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>>();

			// Wire layout is an int count followed by that many (name, generated sheet name, key
			// list) triples. A count of zero or less skips the loop and passes an empty list on.
			for (
				int pairsListSize = m_parameterReader.ReadInt(),
				pairIndex = 0;
				pairIndex < pairsListSize;
				pairIndex++
				) {
				string name = m_parameterReader.ReadString();
				string generatedSheetName = m_parameterReader.ReadString();
				List<MsoIOKey> keysList = m_parameterReader.ReadList<MsoIOKey>();

				// A List of pairs keeps the sender's order and, unlike a Dictionary, accepts
				// repeated names. Each entry maps name to (generatedSheetName, keys).
				pairsList.Add(new KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>(name, new KeyValuePair<string, List<MsoIOKey>>(generatedSheetName, keysList)));
			}

			// Execute the resquested function
			string result = (new ExcelReportGenerator(m_file)).generateExcelSheets(pairsList);

			// Write the result to the output stream: TAString
			m_outputWriter.WriteString(result);
		}

		private void WriteGeneratedReportValuesInExcelFile() {
			// Read the parameter from the input stream : TAMsoIOPages
			MsoIOPages pages = m_parameterReader.ReadObject<MsoIOPages>();

			// Execute the resquested function
			MsoIOBool result = (new ExcelReportGenerator(m_file)).writeGeneratedReportValuesInExcelFile(pages);

			// Write the result to the output stream: MsoIOBool
			m_outputWriter.WriteObject(result);
		}

		private void WriteViews() {
			// Read the parameter from the input stream : MsoIOImageData::TAList
			List<MsoIOImageData> imageDataList = m_parameterReader.ReadList<MsoIOImageData>();

			// Execute the resquested function
			MsoIOBool result = (new ExcelReportGenerator(m_file)).writeViews(imageDataList);

			// Write the result to the output stream: MsoIOBool
			m_outputWriter.WriteObject(result);
		}

		private void WriteGeneratedReportViewInExcelFile() {
			// Read the parameter from the input stream : MsoIOImageData
			MsoIOImageData imageData = m_parameterReader.ReadObject<MsoIOImageData>();

			// Execute the resquested function
			MsoIOBool result = (new ExcelReportGenerator(m_file)).writeGeneratedReportViewInExcelFile(imageData);

			// Write the result to the output stream: MsoIOBool
			m_outputWriter.WriteObject(result);
		}

		private void WriteTables() {
			// Read the parameter from the input stream : MsoIOTableData::TAList
			List<MsoIOTableData> tableDataList = m_parameterReader.ReadList<MsoIOTableData>();

			// Execute the resquested function
			MsoIOBool result = (new ExcelReportGenerator(m_file)).writeTables(tableDataList);

			// Write the result to the output stream: MsoIOBool
			m_outputWriter.WriteObject(result);
		}

		private void WriteGeneratedReportTableInExcelFile() {
			// Read the parameter from the input stream : MsoIOTableData
			MsoIOTableData tableData = m_parameterReader.ReadObject<MsoIOTableData>();

			// Execute the resquested function
			MsoIOBool result = (new ExcelReportGenerator(m_file)).writeGeneratedReportTableInExcelFile(tableData);

			// Write the result to the output stream: MsoIOBool
			m_outputWriter.WriteObject(result);
		}

		/// <summary>
		/// The three parts arrive back to back in the order pages, image list, table list.
		/// </summary>
		private void WriteReportData() {
			// Read the parameters from the input stream : MsoIOPages, MsoIOImageData::TAList, MsoIOTableData::TAList
			MsoIOPages pages = m_parameterReader.ReadObject<MsoIOPages>();
			List<MsoIOImageData> imageDataList = m_parameterReader.ReadList<MsoIOImageData>();
			List<MsoIOTableData> tableDataList = m_parameterReader.ReadList<MsoIOTableData>();

			// Execute the resquested function
			MsoIOBool result = (new ExcelReportGenerator(m_file)).writeReportData(pages, imageDataList, tableDataList);

			// Write the result to the output stream: MsoIOBool
			m_outputWriter.WriteObject(result);
		}

		private void WriteExcelRangeParameterXML() {
			// Read the parameters from the input stream : TAString
			string xmlString = m_parameterReader.ReadString();

			// Execute the resquested function
			MsoIOBool result = (new ExcelUtilities(m_file)).writeExcelRangeParameterXML(xmlString);

			// Write the result to the output stream: MsoIOBool
			m_outputWriter.WriteObject(result);
		}

		/// <summary>
		/// This request carries no parameters. Only the file named in the request header is used.
		/// </summary>
		private void GetExcelRangeParameterXML() {
			// Execute the resquested function
			MsoIOStr result = (new ExcelUtilities(m_file)).getExcelRangeParameterXML();
			// Write the result to the output stream: MsoIOStr
			m_outputWriter.WriteObject(result);
		}


		private void ExportExcelMappings() {
			//TASortedMap<MsoIOKey, MsoIOString>::TAPtr is map to a c# objets, we need to decode it and build the corresponding c# object
			// C# object: Dictionary<MsoIOKey, string> 

			// receive a sorted map from C++ with:  lstring --> sorted map <MsoIOKey, string>  where string is a reference to the excel file
			Dictionary<string, Dictionary<MsoIOKey, string>> keyToExcelReferenceMaps = new Dictionary<string, Dictionary<MsoIOKey, string>>();

			// Read the parameters from the input stream : size+((TAString, TASortedMap<MsoIOKey, MsoIOString>::TAPtr)*)*
			int size = m_parameterReader.ReadInt();
			// Wire layout is an int page count. For each page come its name, an int entry count,
			// and then that many (MsoIOKey, string) pairs. One XML string follows after all pages.
			for (int outerMapsIndex = 0; outerMapsIndex < size; outerMapsIndex++) {
				string page_name = m_parameterReader.ReadString();

				Dictionary<MsoIOKey, string> keyToExcelReferenceMap = new Dictionary<MsoIOKey, string>();

				// Uncompress the TASortedMap<MsoIOKey, MsoIOString>::TAPtr map<int, map<int, string>> : cpp_container encoding is 
				// on size of the arrays : size+((MsoIOKey, string)*)*
				for (
					int innerMapSize = m_parameterReader.ReadInt(),
					mapKeyValueIndex = 0;
					mapKeyValueIndex < innerMapSize;
					mapKeyValueIndex++
				) {
					MsoIOKey key = m_parameterReader.ReadObject<MsoIOKey>();
					string value = m_parameterReader.ReadString();
					// Dictionary.Add throws if two keys within one page compare equal. The
					// exception leaves ProcessRequest and the response is never written.
					keyToExcelReferenceMap.Add(key, value);
				}

				// A repeated page name throws here in the same way.
				keyToExcelReferenceMaps.Add(page_name, keyToExcelReferenceMap);
			}
			// The XML string comes after every map, so it can only be read once the loops have
			// consumed them.
			string xmlString = m_parameterReader.ReadString();

			// Execute the resquested function
			MsoIOBool result = (new ExcelUtilities(m_file)).exportExcelMappings(keyToExcelReferenceMaps, xmlString);

			// Write the result to the output stream: MsoIOBool
			m_outputWriter.WriteObject(result);
		}

		/// <summary>
		/// No parameters are read. The returned error text is sent back as a plain string.
		/// </summary>
		private void ShowExcelFile() {
			// receive the error text
			string error = (new ExcelUtilities(m_file)).showExcelFile();

			// Write the result to the output stream: string error
			m_outputWriter.WriteString(error);
		}

		private void SaveAsExcelFile() {
			// receive a filepath
			string fileName = m_parameterReader.ReadString();
			MsoIOBool result = (new ExcelUtilities(m_file)).saveAsExcelFile(fileName);

			// Write the result to the output stream: MsoIOBool result
			m_outputWriter.WriteObject(result);
		}

		private void IsExcelInstalled() {
			// This is a static call, so it does not depend on m_file.
			MsoIOBool result = ExcelUtilities.isExcelInstalled();

			// Write the result to the output stream: MsoIOBool result
			m_outputWriter.WriteObject(result);
		}

		private void GetUserTemporaryPath() {
			MsoIOStr temporaryPath = ExcelUtilities.getUserTemporaryPath();

			// Write the result to the output stream: MsoIOStr temporaryPath
			m_outputWriter.WriteObject(temporaryPath);
		}

		private void GetCellDimension() {
			// Read the parameters from the input stream : TAString
			string sheetName = m_parameterReader.ReadString();

			// Execute the resquested function
			MsoIOKey result = (new ExcelUtilities(m_file)).getCellDimension(sheetName);

			// Write the result to the output stream: MsoIOKey result
			m_outputWriter.WriteObject(result);
		}

		private void GetMergedCellRowsColumns() {
			// Read the parameters from the input stream : TAString and MsoIOKey
			string sheetName = m_parameterReader.ReadString();
			MsoIOKey key = m_parameterReader.ReadObject<MsoIOKey>();

			// Execute the resquested function
			KeyValuePair<int, int> result = (new ExcelUtilities(m_file)).getMergedCellRowsColumns(sheetName, key);

			// Write the result to the output stream: size_t, size_t
			m_outputWriter.WriteInt(result.Key);
			m_outputWriter.WriteInt(result.Value);
		}


	}
}
