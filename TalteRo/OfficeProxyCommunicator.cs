/*
 * Carries length-framed byte messages over a named pipe between this process and an Office proxy
 * process. Reads and writes are started asynchronously, and the calling thread polls until a
 * callback reports completion, the pipe disconnects, or one minute passes. Every frame starts with
 * a four-byte length that counts those four bytes too. Subclasses supply the pipe in m_pipe and
 * ProcessApplicationEvents, which runs on each turn of the wait loops; an outgoing buffer is built
 * after OpenOutputBufferWriter and sent by SendOutput. The completion flags are shared, so only
 * one send or read may be in progress at a time.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace TalteRo {
    public abstract class OfficeProxyCommunicator {
        // Identifier of the different available requests available in C# Office Proxy
        public enum eRequest {
            /// <summary>
            /// Each member's integer value is what travels over the pipe, so the order here fixes
            /// the ids: Excel is 0, Excel_getSheetNames is 1, and PowerPoint is 19.
            /// </summary>
            Excel,
            Excel_getSheetNames,
            Excel_loadTemplate,
            Excel_generateExcelSheets,
            Excel_writeGeneratedReportValuesInExcelFile,
            Excel_writeViews,
            Excel_writeGeneratedReportViewInExcelFile,
            Excel_writeTables,
            Excel_writeGeneratedReportTableInExcelFile,
            Excel_writeReportData,
            Excel_writeExcelRangeParameterXML,
            Excel_getExcelRangeParameterXML,
            Excel_exportExcelMappings,
            Excel_showExcelFile,
            Excel_saveAsExcelFile,
            Excel_isExcelInstalled,
            Excel_getUserTemporaryPath,
            Excel_getCellDimension,
            Excel_getMergedCellRowsColumns,

            PowerPoint,
            PowerPoint_isPowerPointInstalled,
            PowerPoint_showPowerPointFile,
            PowerPoint_loadTemplate,
            PowerPoint_getUserTemporaryPath,
            PowerPoint_saveAsPowerPointFile,
            PowerPoint_exportMappings,
            PowerPoint_writeParameterXML,
            PowerPoint_getParameterXML,
            PowerPoint_clearMappingReferences,
            PowerPoint_generateSlides,
            PowerPoint_getNewSlideBackground,
            PowerPoint_writeGeneratedReportValues,
            PowerPoint_writeImages,
            PowerPoint_writeGeneratedImage,
            PowerPoint_writeTables,
            PowerPoint_writeGeneratedTableCells,
            PowerPoint_writeGeneratedTable,
            PowerPoint_writeReportData,
            PowerPoint_createNewSlides
        }
        protected const int s_timeoutMilliseconds = 60000;//1 minute

        // Pipe to get requests from main process.
        protected PipeStream m_pipe;

        /// <summary>
        /// Set by the read and write callbacks and polled by the waiting thread; each operation
        /// resets them before it starts.
        /// </summary>
        bool m_operationCompleted;
        bool m_operationSuccessful;
        int m_bytesRead;

        protected MsoIOBinaryWriter m_outputBufferWriter;

        protected OfficeProxyCommunicator() { }
        /// <summary>
        /// Releases any unsent output writer and the pipe; both release paths swallow exceptions,
        /// so nothing thrown leaves the finalizer.
        /// </summary>
        ~OfficeProxyCommunicator() {
            DisposeResource(m_outputBufferWriter);
            DisposePipe();
        }

        protected void DisposeResource(IDisposable resource) {
            try {
                if (resource != null) { resource.Dispose(); }
            }
            catch (Exception) {
            }
        }

        protected string GetPipeNamePrefix() {
            return "AF";
        }

        /// <summary>
        /// m_pipe is cleared even when Dispose throws, and callbacks still pending for the old pipe
        /// then return early because their state no longer matches.
        /// </summary>
        protected void DisposePipe() {
            try {
                if (m_pipe != null) { m_pipe.Dispose(); }
            } catch (Exception) {
            }
            m_pipe = null;
        }

        protected void OpenOutputBufferWriter() {
            m_outputBufferWriter = new MsoIOBinaryWriter();
            // SendOutput later overwrites the first four bytes of the finished buffer with its
            // total length, so this leading int takes the frame's length slot.
            m_outputBufferWriter.WriteInt(1);
        }

        protected bool SendSimpleMessage(byte[] data)
        {
            using (System.IO.MemoryStream output_message_memory = new System.IO.MemoryStream())
            {
                // The prefix includes its own four bytes: a 10-byte payload goes out as a 14-byte
                // message that starts with 14.
                output_message_memory.Write(BitConverter.GetBytes(data.Length + 4), 0, 4);
                output_message_memory.Write(data, 0, data.Length);
                byte[] message = output_message_memory.ToArray();
                return SendMessage(ref message);
            }
        }

        protected bool SendOutput()
        {
            byte[] output_buffer = m_outputBufferWriter.Close();
            m_outputBufferWriter.Dispose();
            m_outputBufferWriter = null;
            byte[] length = BitConverter.GetBytes(output_buffer.Length);
            // Patches the total length, prefix included, into the start of the buffer; the writer
            // is disposed and cleared, so OpenOutputBufferWriter must run again before another
            // send.
            for (int i = 0; i < 4; ++i) { output_buffer[i] = length[i]; }
            return SendMessage(ref output_buffer);
        }

        private bool SendMessage(ref byte[] data) {
            m_operationCompleted = false;
            m_operationSuccessful = false;
            // The pipe is passed as the async state so the callback can recognise a write that was
            // started on an earlier pipe.
            m_pipe.BeginWrite(data, 0, data.Length, EndWriteCallback, m_pipe);
            DateTime start_time = DateTime.Now;
            while ((m_pipe != null) && m_pipe.IsConnected && !m_operationCompleted) {
                ProcessApplicationEvents();
                // After a minute the loop stops and the method returns false unless the callback
                // has already reported success; the pending write is not cancelled.
                if ((DateTime.Now - start_time).TotalMilliseconds > s_timeoutMilliseconds) {
                    break;
                }
            }
            return m_operationSuccessful;
        }

        private void EndWriteCallback(IAsyncResult result) {
            // A write left behind by a timeout belongs to a pipe disposed since then; it must not
            // touch the flags of a later operation.
            if (result.AsyncState != m_pipe) { return; }
            try {
                m_pipe.EndWrite(result);
                m_pipe.Flush();
                m_operationSuccessful = true;
            }
            catch (Exception) {
                // A broken pipe fails the write; thrown here it would end the process.
            }
            m_operationCompleted = true;
        }

        /// <summary>
        /// On success data holds the payload without its prefix: a prefix of 14 reads 10 more
        /// bytes, and a prefix of 4 or less yields null. If the prefix cannot be read, data keeps
        /// whatever value it had.
        /// </summary>
        protected bool ReadMessage(ref byte[] data) {
            byte[] length_bytes;
            ReadData(out length_bytes, 0, 4);
            if (m_operationSuccessful) {
                int length = BitConverter.ToInt32(length_bytes, 0);
                if (length > 4) {
                    ReadData(out data, 0, length - 4);
                }
                else {
                    data = null;
                }
            }
            return m_operationSuccessful;
        }

        private void ReadData(out byte[] data, int offset, int length) {
            data = new byte[length];
            // One read may complete with fewer bytes than asked, so reads go on until all arrived.
            for (; offset < length; offset += m_bytesRead) {
                m_operationCompleted = false;
                m_operationSuccessful = false;
                m_pipe.BeginRead(data, offset, length - offset, EndReadCallback, m_pipe);
                DateTime start_time = DateTime.Now;
                while ((m_pipe != null) && m_pipe.IsConnected && !m_operationCompleted) {
                    ProcessApplicationEvents();
                    if ((DateTime.Now - start_time).TotalMilliseconds > s_timeoutMilliseconds) {
                        // A timeout abandons the read, and the buffer may then be only partly
                        // filled.
                        return;
                    }
                }
                if (!m_operationSuccessful) { return; }
            }
        }
        private void EndReadCallback(IAsyncResult result) {
            // A read left behind by a timeout belongs to a pipe disposed since then; it must not
            // touch the flags of a later read.
            if (result.AsyncState != m_pipe) { return; }
            try {
                int bytes_read = m_pipe.EndRead(result);
                m_bytesRead = bytes_read;
                // A read of zero bytes means the other end closed the pipe, so the operation stays
                // marked failed and ReadData stops.
                if (bytes_read > 0) { m_operationSuccessful = true; }
            }
            catch (Exception) {
                // A broken pipe fails the read; thrown here it would end the process.
            }
            m_operationCompleted = true;
        }

        /// <summary>
        /// BinaryWriter writes the string as a 7-bit-encoded byte length followed by its UTF-8
        /// bytes, the same form BinaryToString reads back.
        /// </summary>
        protected static byte[] StringToBinary(string text) {
            using (System.IO.MemoryStream memoryOutputStream = new MemoryStream()) {
                using (BinaryWriter writer = new System.IO.BinaryWriter(memoryOutputStream)) {
                    writer.Write(text);
                }
                return memoryOutputStream.ToArray();
            }
        }
        protected static string BinaryToString(byte[] data) {
            using (System.IO.MemoryStream memoryInputStream = new MemoryStream(data)) {
                using (BinaryReader reader = new System.IO.BinaryReader(memoryInputStream)) {
                    return reader.ReadString();
                }
            }
        }
        /// <summary>
        /// Called over and over inside every wait loop while an operation is pending.
        /// </summary>
        protected abstract void ProcessApplicationEvents();
    }
}
