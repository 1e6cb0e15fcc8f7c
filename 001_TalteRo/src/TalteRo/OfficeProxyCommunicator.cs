using System;
using System.IO.Pipes;
using System.IO;

namespace TalteRo {
	public abstract class OfficeProxyCommunicator {

		// Identifier of the different available requests available in C# Office Proxy
		public enum eRequest {
			Excel = 0,
			Excel_getSheetNames,Excel_loadTemplate,Excel_generateExcelSheets,Excel_writeGeneratedReportValuesInExcelFile,Excel_writeViews,Excel_writeGeneratedReportViewInExcelFile,Excel_writeTables,	
			Excel_writeGeneratedReportTableInExcelFile, Excel_writeReportData, Excel_writeExcelRangeParameterXML,Excel_getExcelRangeParameterXML,Excel_exportExcelMappings,
			Excel_showExcelFile,Excel_saveAsExcelFile,Excel_isExcelInstalled,Excel_getUserTemporaryPath,Excel_getCellDimension,Excel_getMergedCellRowsColumns,	PowerPoint = 19 ,

			PowerPoint_isPowerPointInstalled , PowerPoint_showPowerPointFile , PowerPoint_loadTemplate , PowerPoint_getUserTemporaryPath , 
            PowerPoint_saveAsPowerPointFile , PowerPoint_exportMappings , PowerPoint_writeParameterXML , PowerPoint_getParameterXML , 
            PowerPoint_clearMappingReferences , PowerPoint_generateSlides , PowerPoint_getNewSlideBackground , PowerPoint_writeGeneratedReportValues , 
            PowerPoint_writeImages , PowerPoint_writeGeneratedImage , PowerPoint_writeTables , PowerPoint_writeGeneratedTableCells , 
            PowerPoint_writeGeneratedTable , PowerPoint_writeReportData, PowerPoint_createNewSlides
		};

		// Timeout flag
		protected const int s_timeoutMilliseconds = 60000;

		// Pipe to get requests from main process.
		protected PipeStream m_pipe = null;

		protected OfficeProxyCommunicator() { }
		// Default cleanup method
		~OfficeProxyCommunicator() {
			DisposeResource(m_outputBufferWriter);
			DisposePipe();
		}

		////////////////////////////////////////////////////////////
		// IDisposable object methods
		////////////////////////////////////////////////////////////
		protected void DisposeResource(IDisposable resource) {
			try {
				if (resource != null) {
					resource.Dispose();
				}
			}
			catch (System.Exception) {
			}
		}

		protected string GetPipeNamePrefix() {
			return "AF";
		}

		////////////////////////////////////////////////////////////
		// Piping routines
		////////////////////////////////////////////////////////////
		protected void DisposePipe() {
			try {
				if (m_pipe != null) {
					m_pipe.Dispose();
				}
			}
			catch (System.Exception) {
			}
			m_pipe = null;
		}




		protected MsoIOBinaryWriter m_outputBufferWriter = null;

		// Initialize the reader or the writer
		protected void OpenOutputBufferWriter() {
			m_outputBufferWriter = new MsoIOBinaryWriter();
			// Reserve 4 bytes at start of output buffer for output buffer size
			m_outputBufferWriter.WriteInt(1);
		}



		////////////////////////////////////////////////////////////
		// Output read/write routines
		////////////////////////////////////////////////////////////
		protected bool SendSimpleMessage(byte[] data) {
			int totalLength = data.Length /* for this parameter = data.Length*/ + 4;
			using (MemoryStream strResultStream = new MemoryStream()) {
				strResultStream.Write(System.BitConverter.GetBytes(totalLength), 0, 4);
				strResultStream.Write(data, 0, data.Length);
				byte[] finalData = strResultStream.ToArray();
				return SendMessage(ref finalData);
			}
		}

		protected bool SendOutput() {
			byte[] data = m_outputBufferWriter.Close();
			m_outputBufferWriter.Dispose();
			m_outputBufferWriter = null;
			byte[] sizeAsBytes = BitConverter.GetBytes(data.Length); // We overwrite the first 4 bytes with the actual memory buffer size.
			for (int i = 0; i < 4; i++) {
				data[i] = sizeAsBytes[i];
			}
			return SendMessage(ref data);

		}

		private bool SendMessage(ref byte[] data) {
			m_operationCompleted = false;
			m_operationSuccessful = false;
			m_pipe.BeginWrite(data, 0, data.Length, EndWriteCallback, m_pipe);
			DateTime startTime = DateTime.Now;
			while (m_pipe != null && m_pipe.IsConnected && !m_operationCompleted) {
				ProcessApplicationEvents();
				if ((DateTime.Now - startTime).TotalMilliseconds > s_timeoutMilliseconds) {
					break;
				}
			}

			return m_operationSuccessful;
		}

		private void EndWriteCallback(IAsyncResult result) {
			// When using NamedPipes, endWrite never seems to complete. 
			// The answer remains ready to be read instead.
			// A write left behind by a timeout belongs to a pipe disposed since then.
			if (result.AsyncState != m_pipe) {
				return;
			}
			try {
				m_pipe.EndWrite(result);
				m_pipe.Flush();
				m_operationSuccessful = true;
			} catch (System.Exception) {
				// A broken pipe fails the write; thrown here it would end the process.
			}
			m_operationCompleted = true;
		}

		// returns whether the message was read into the "data" byte array
		protected bool ReadMessage(ref byte[] data) {
			byte[] sizeBytesArray = null;
			ReadData(out sizeBytesArray, 0, 4);
			if (m_operationSuccessful) {
				int totalMessageSize = BitConverter.ToInt32(sizeBytesArray, 0);
				if (totalMessageSize > 4) {
					ReadData(out data, 0, totalMessageSize - 4);
				} else {
					data = null;
				}
			}
			return m_operationSuccessful;
		}
		private void ReadData(out byte[] data, int offset, int length) {
			data = new byte[length];
			// One read may return fewer bytes than requested, so reads go on until all arrived.
			for (; offset < length; offset += m_bytesRead) {
				m_operationCompleted = false;
				m_operationSuccessful = false;
				m_pipe.BeginRead(data, offset, length - offset, EndReadCallback, m_pipe);
				DateTime startTime = DateTime.Now;
				while (m_pipe != null && m_pipe.IsConnected && !m_operationCompleted) {
					ProcessApplicationEvents();
					if ((System.DateTime.Now - startTime).TotalMilliseconds > s_timeoutMilliseconds) {
						return;
					}
				}
				if (!m_operationSuccessful) {
					return;
				}
			}
		}

		private void EndReadCallback(IAsyncResult result) {
			// When using NamedPipes, EndRead never seems to complete. 
			// The answer remains ready to be read instead.
			// A read left behind by a timeout belongs to a pipe disposed since then.
			if (result.AsyncState != m_pipe) {
				return;
			}
			try {
				// Read what was requested.
				int dataLength = m_pipe.EndRead(result);
				m_bytesRead = dataLength;
				if (dataLength > 0) {
					m_operationSuccessful = true;
				}
			} catch (System.Exception) {
				// A broken pipe fails the read; thrown here it would end the process.
			}
			m_operationCompleted = true;
		}

		protected static byte[] StringToBinary(string text) {
			using (MemoryStream strResultStream = new MemoryStream()) {
				using (BinaryWriter strResultWriter = new BinaryWriter(strResultStream)) {
					strResultWriter.Write(text);
				}
				return strResultStream.ToArray();
			}
		}
		protected static string BinaryToString(byte[] data) {
			using (MemoryStream strResultStream = new MemoryStream(data)) {
				using (BinaryReader strResultWriter = new BinaryReader(strResultStream)) {
					return strResultWriter.ReadString();
				}
			}
		}

		private bool m_operationCompleted = false;
		private bool m_operationSuccessful = false;
		private int m_bytesRead = 0;

		protected abstract void ProcessApplicationEvents();
	}
}
