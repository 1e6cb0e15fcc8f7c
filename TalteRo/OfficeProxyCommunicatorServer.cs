/*
 * Runs one request against the Office proxy executable. It opens a named pipe server under a name
 * built from the file path and the time of day, starts the proxy with that name, and exchanges
 * four framed messages with it. Callers fill the parameters through OpenParameterWriter, call
 * PerformRequest, and then decode the proxy's final reply with one of the Extract methods. Any
 * failure leaves the reply empty, so the Extract methods return default values.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Collections.Generic;

namespace TalteRo {
    public class OfficeProxyCommunicatorServer : OfficeProxyCommunicator {
        NamedPipeServerStream m_pipeServer;

        private string m_file;
        
        private string m_pipeName;
        /// <summary>
        /// Holds the most recent reply payload, which the Extract methods decode.
        /// </summary>
        private byte[] m_buffer;

        public OfficeProxyCommunicatorServer(string file) {
            m_file = file;
            GeneratePipeName();
        }
        ~OfficeProxyCommunicatorServer() {}

        /// <summary>
        /// The name is the sum of the path's character codes followed by the milliseconds since
        /// midnight: for "ab" at 00:00:01.500 that is 195 then 1500, giving "1951500".
        /// </summary>
        private void GeneratePipeName() {
            int pipe_name = 0;
            foreach (char c in m_file) { pipe_name += c; }
            m_pipeName = pipe_name.ToString();
            DateTime now = DateTime.Now;
            pipe_name = now.Hour * 3600000 + now.Minute * 60000 + now.Second * 1000 + now.Millisecond;
            m_pipeName += pipe_name.ToString();
        }

        public MsoIOBinaryWriter OpenParameterWriter() {
            OpenOutputBufferWriter();
            return m_outputBufferWriter;
        }

        private string GetClientExePath() {
            return Path.Combine(Application.StartupPath, "AFReportMSOffice.exe");
        }

        public bool IsOfficeProxyFound() {
            return File.Exists(GetClientExePath());
        }

        /// <summary>
        /// Opens an empty parameter buffer if the caller wrote none, and disposes the pipe whatever
        /// the outcome, so each request runs on a new pipe.
        /// </summary>
        public void PerformRequest(eRequest request) {
            if (m_outputBufferWriter == null) { OpenParameterWriter(); }
            m_buffer = null;
            // Clearing m_buffer on failure or exception makes the Extract methods fall back to
            // their defaults instead of decoding a partial reply.
            try { if (!PerformRequestInternal(request)) { m_buffer = null; } }
            catch (Exception) {
                m_buffer = null;
            }
            DisposePipe();
        }

        private bool PerformRequestInternal(eRequest request)
        {
            StartServer();
            LaunchClientProcess();
            WaitForConnection();
            if (!IsConnected()) { return false; }

            // The request is sent as the enum's number, an underscore and the file path;
            // Excel_getSheetNames on book.xlsx gives "1_book.xlsx".
            String request_message = ((int)request).ToString() + "_" + m_file;
            bool result = SendSimpleMessage(StringToBinary(request_message));
            if (!result || !IsConnected()) { return false; }

            m_buffer = null;
            // The first reply is read before the parameter buffer is sent, and the second, final
            // reply then replaces it.
            result = ReadMessage(ref m_buffer);
            if (!result || !IsConnected()) { return false; }

            result = SendOutput();
            if (!result || !IsConnected()) { return false; }

            m_buffer = null;
            result = ReadMessage(ref m_buffer);
            return result;
        }

        private void StartServer() {
            // Asynchronous mode is needed for the Begin calls made on this pipe; up to 10 server
            // instances may share the prefixed name.
            m_pipeServer = new NamedPipeServerStream(GetPipeNamePrefix() + m_pipeName,
                                                     PipeDirection.InOut, 10,
                                                     PipeTransmissionMode.Byte,
                                                     PipeOptions.Asynchronous);
            m_pipe = m_pipeServer;
        }
        /// <summary>
        /// The client is started with m_pipeName on its command line, without the prefix that the
        /// server name carries.
        /// </summary>
        private void LaunchClientProcess() {
            //launch the client; its process handle is not kept
            using (Process.Start(GetClientExePath(), m_pipeName)) { }
        }

        /// <summary>
        /// Returns after a minute even if no client has connected; PerformRequestInternal then sees
        /// IsConnected false and gives up.
        /// </summary>
        private void WaitForConnection() {
            m_pipeServer.BeginWaitForConnection(ConnectedCallback, m_pipeServer);
            DateTime start_time = DateTime.Now;
            while ((m_pipeServer != null) && !m_pipeServer.IsConnected) {
                ProcessApplicationEvents();
                if ((DateTime.Now - start_time).TotalMilliseconds > s_timeoutMilliseconds) {
                    return;
                }
            }
        }
        private void ConnectedCallback(IAsyncResult result) {
            try {
                if (m_pipeServer != null) {
                    m_pipeServer.EndWaitForConnection(result);
                    // A failed or unconnected wait disposes the shared pipe and clears m_pipe.
                    if (!m_pipeServer.IsConnected) { DisposePipe(); }
                }
            }
            catch (Exception) {
                DisposePipe();
            }
        }
        private bool IsConnected() {
            return (m_pipeServer != null) && (m_pipeServer.IsConnected);
        }

        /// <summary>
        /// Does nothing, so the wait loops here and in the base class poll without pause until
        /// their condition or timeout is met.
        /// </summary>
        protected override void ProcessApplicationEvents() {
        }
                
        /// <summary>
        /// Each Extract method reads m_buffer through a new reader and returns a
        /// default-constructed value when no reply is held.
        /// </summary>
        public MsoIOBool ExtractBool() {
            if (m_buffer != null) {
                using (MsoIOBinaryReader reader = new MsoIOBinaryReader(ref m_buffer)) {
                    return reader.ReadObject<MsoIOBool>();
                }
            }
            return new MsoIOBool(false);
        }
        public MsoIOStr ExtractString() {
            if (m_buffer != null) {
                using (MsoIOBinaryReader reader = new MsoIOBinaryReader(ref m_buffer)) {
                    return reader.ReadObject<MsoIOStr>();
                }
            }
            return new MsoIOStr();
        }
        public MsoIOKey ExtractKey() {
            if (m_buffer != null) {
                using (MsoIOBinaryReader reader = new MsoIOBinaryReader(ref m_buffer)) {
                    return reader.ReadObject<MsoIOKey>();
                }
            }
            return new MsoIOKey();
        }
        public MsoIOPages ExtractPages() {
            if (m_buffer != null) {
                using (MsoIOBinaryReader reader = new MsoIOBinaryReader(ref m_buffer)) {
                    return reader.ReadObject<MsoIOPages>();
                }
            }
            return new MsoIOPages();
        }
        public string ExtractRawString() {
            if (m_buffer != null) {
                using (MsoIOBinaryReader reader = new MsoIOBinaryReader(ref m_buffer)) {
                    return reader.ReadString();
                }
            }
            return "";
        }
        public List<string> ExtractRawStringList() {
            if (m_buffer != null) {
                using (MsoIOBinaryReader reader = new MsoIOBinaryReader(ref m_buffer)) {
                    return reader.ReadStringList();
                }
            }
            return new List<string>();
        }
        /// <summary>
        /// Reads two ints in order, the first as key and the second as value; (0, 0) when no reply
        /// is held.
        /// </summary>
        public KeyValuePair<int, int> ExtractIntPair() {
            if (m_buffer != null) {
                using (MsoIOBinaryReader reader = new MsoIOBinaryReader(ref m_buffer)) {
                    int first = reader.ReadInt();
                    int second = reader.ReadInt();
                    return new KeyValuePair<int, int>(first, second);
                }
            }
            return new KeyValuePair<int, int>(0, 0);
        }
    }
}
