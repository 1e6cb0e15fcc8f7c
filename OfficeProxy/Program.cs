using System;
using System.Windows.Forms;
using TalteRo;

namespace OfficeProxy
{
    static class Program
    {

        /// The main entry point for the application.
        [STAThread]
        static void Main()
        {
            // The client is created with a null argument and Run blocks, so the process lives as
            // long as the client loop.
            OfficeProxyCommunicatorClient client = new OfficeProxyCommunicatorClient(null);
            client.Run();
        }
    }
}
