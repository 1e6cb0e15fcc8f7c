/*
 * Base for handlers bound to one file path. The public ProcessRequest wraps the parameter bytes in
 * a reader, sets the output writer, runs the subclass override, then clears both, so the two
 * fields are valid only during that call.
 */
using TalteRo;

namespace OfficeProxy
{
    abstract class RequestHandler
    {
        protected string m_file;
        protected MsoIOBinaryReader m_parameterReader = null;
        protected MsoIOBinaryWriter m_outputWriter = null;

        public RequestHandler(string file)
        {
            m_file = file;
        }

        ~RequestHandler()
        {
            DisposeReader();
        }

        private void DisposeReader()
        {
            if (m_parameterReader != null)
            {
                m_parameterReader.Dispose();
                m_parameterReader = null;
            }
        }

        abstract protected void ProcessRequest(OfficeProxyCommunicator.eRequest request);
        public void ProcessRequest(OfficeProxyCommunicator.eRequest request, ref byte[] parameters, MsoIOBinaryWriter outputWriter)
        {
            m_outputWriter = outputWriter;

            // A null buffer leaves the reader null, which using accepts; any handler that then
            // reads throws.
            using (m_parameterReader = ((parameters != null) ? new MsoIOBinaryReader(ref parameters) : null))
            {
                ProcessRequest(request);
            }

            DisposeReader();
            m_outputWriter = null;
        }
    }
}
