using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace OfficeProxy {
	using TalteRo;
	/// <summary>
	/// Client side of one exchange. It connects, reads the request header, acknowledges it, reads
	/// the parameter block, runs the handler and sends the output. It handles exactly one request
	/// per run.
	/// </summary>
	class OfficeProxyCommunicatorClient : OfficeProxyCommunicator {

		public delegate void DelegateLog(string text);

		NamedPipeClientStream m_pipeClient;
		DelegateLog m_delegateLog;

		public OfficeProxyCommunicatorClient(DelegateLog delegateLog) {
			m_delegateLog = delegateLog;
		}

		////////////////////////////////////////////////////////////
		// Client startup routines
		////////////////////////////////////////////////////////////
		public void Run() {
			// Any exception ends the exchange without a reply. The pipe is disposed in either
			// case.
			try {
				PerformCommunication();
			} catch (System.Exception) {
			}
			DisposePipe();
		}

		private void PerformCommunication() {
			StartClient();
			if (!IsConnected()) {
				return;
			}

			////////////////////////////////////////////////////////////
			// Receive request from server
			////////////////////////////////////////////////////////////
			// Receive request name and parameters in a single stream of bytes.
			byte[] requestBuffer = null;
			bool success = ReadMessage(ref requestBuffer);
			if (!success || !IsConnected() || requestBuffer == null) {
				return;
			}

			///////// Dispatch the requests needing a file on client startup

			string requestString = BinaryToString(requestBuffer);
			int findPos = requestString.IndexOf("_");
			eRequest request = (eRequest)(int.Parse(requestString.Substring(0, findPos)));
			string file = "";
			if (findPos < requestString.Length - 1) {
				file = requestString.Substring(findPos + 1);
			}

			// Acknowledge we received the request
			if (!success || !IsConnected()) {
				return;
			}
			// The acknowledgement is the int 1 as its 4 raw bytes.
			success = SendSimpleMessage(BitConverter.GetBytes(1));
			if (!success || !IsConnected()) {
				return;
			}

			////////////////////////////////////////////////////////////
			// Process request
			////////////////////////////////////////////////////////////

			byte[] inputBufferCopy = null;
			success = ReadMessage(ref inputBufferCopy);
			if (!success || !IsConnected()) {
				return;
			}

			OpenOutputBufferWriter();

			// Create the correct request handler
			RequestHandler requestHandler = null;
			// This relies on every Excel request value sorting below PowerPoint in eRequest.
			if (request < OfficeProxyCommunicator.eRequest.PowerPoint) {
				requestHandler = new ExcelRequestHandler(file);
			} else {
				requestHandler = new PowerPointRequestHandler(file);
			}

			// Process the request using the opened file server side
			requestHandler.ProcessRequest(request, ref inputBufferCopy, m_outputBufferWriter);

			if (!IsConnected()) {
				return;
			}


			// Send the response .. and wait for acknoledgment
			SendOutput();
		}

		private void StartClient() {
			string[] parameters = Environment.GetCommandLineArgs();
			// The pipe id is the first command-line argument. Without it, m_pipeClient stays null,
			// IsConnected returns false and the exchange ends at once.
			if (parameters == null || parameters.Length < 2) {
				return;
			}
			string id = parameters[1].Trim();
			if (id.Length == 0) {
				return;
			}
			m_pipeClient = new NamedPipeClientStream(".", GetPipeNamePrefix() + id, PipeDirection.InOut, PipeOptions.Asynchronous);
			m_pipe = m_pipeClient;
			// Connect throws after s_timeoutMilliseconds if no server answers, and Run catches it.
			m_pipeClient.Connect(s_timeoutMilliseconds);
		}


		/// <summary>
		/// Check connection integrity and flag if connection with server has stopped
		/// </summary>
		private bool IsConnected() {
			return (m_pipeClient != null) && m_pipeClient.IsConnected;
		}

		protected override void ProcessApplicationEvents() {
			// Pumps pending Windows messages so the UI thread keeps responding while waiting on
			// the pipe.
			Application.DoEvents();
		}
	}

}
