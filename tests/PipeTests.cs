/*
 * Checks the framed pipe link between the server side and the helper program: a plain request, a
 * parameter and answer hundreds of thousands of characters long, and a peer that disappears while
 * the other side waits, plus a round trip through the binary writer and reader that encode the
 * values. The peer tests build their own connected pair with Connect and wrap the server end in
 * PipeEnd to reach the protected send and read methods, expecting false instead of an exception
 * when the peer is gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using TalteRo;
using Xunit;

namespace Tests {
    public class PipeTests {
        [Fact]
        public void RequestRunsThroughTheHelperProgram() {
            OfficeProxyCommunicatorServer server = new OfficeProxyCommunicatorServer("any.xlsx");
            // Only the temporary path is asked for, so the named workbook is never created.
            Assert.True(server.IsOfficeProxyFound());
            server.PerformRequest(OfficeProxyCommunicator.eRequest.Excel_getUserTemporaryPath);
            Assert.Equal(Path.GetTempPath(), server.ExtractString().str());
        }

        [Fact]
        public void ParameterAndAnswerAsLargeAsAnImageArriveWhole() {
            string file = ExcelTestFiles.Save(ExcelTestFiles.NewWorkbook(), ExcelTestFiles.NewFolder());
            // 300 x 300 pixels of 4 bytes
            string xml = "<AutoFormMappingParameters>" + new string('x', 300 * 300 * 4) + "</AutoFormMappingParameters>";

            OfficeProxyCommunicatorServer server = new OfficeProxyCommunicatorServer(file);
            // The parameter is staged through OpenParameterWriter before the request that stores
            // it; the second request then reads the whole payload back through the same framing.
            server.OpenParameterWriter().WriteString(xml);
            server.PerformRequest(OfficeProxyCommunicator.eRequest.Excel_writeExcelRangeParameterXML);
            Assert.True(server.ExtractBool().flag());
            server.PerformRequest(OfficeProxyCommunicator.eRequest.Excel_getExcelRangeParameterXML);
            Assert.Equal(xml, server.ExtractString().str());
        }

        // One end of a connected pipe pair, framed the way the server and the helper frame it.
        class PipeEnd : OfficeProxyCommunicator {
            /// <summary>
            /// m_pipe is set straight from an already connected stream, and
            /// ProcessApplicationEvents does nothing because no application runs here.
            /// </summary>
            public PipeEnd(PipeStream pipe) { m_pipe = pipe; }
            public bool Send(byte[] data) { return SendSimpleMessage(data); }
            public bool Read(ref byte[] data) { return ReadMessage(ref data); }
            protected override void ProcessApplicationEvents() { }
        }

        static NamedPipeClientStream Connect(out PipeEnd server) {
            string name = "AF" + Guid.NewGuid().ToString("N");
            // A fresh GUID name per call keeps the pairs of different tests apart.
            NamedPipeServerStream pipe = new NamedPipeServerStream(name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            NamedPipeClientStream client = new NamedPipeClientStream(".", name, PipeDirection.InOut, PipeOptions.Asynchronous);
            // Waiting starts before the client connects, so the connect, limited to 5000 ms, finds
            // a listening server.
            Task wait = pipe.WaitForConnectionAsync();
            client.Connect(5000);
            wait.Wait();
            server = new PipeEnd(pipe);
            return client;
        }

        [Fact]
        public void PeerThatDiesWhileAReadOrAWriteWaitsFailsItAndTheProcessLivesOn() {
            // The helper dies with a message unread while the server waits for its answer.
            PipeEnd server;
            NamedPipeClientStream helper = Connect(out server);
            Assert.True(server.Send(new byte[] { 1, 2, 3 }));
            // The helper end is disposed 200 ms later while Read is blocked; Read must then return
            // false rather than throw or hang.
            Task.Delay(200).ContinueWith(t => helper.Dispose());
            byte[] answer = null;
            Assert.False(server.Read(ref answer));

            // The helper reads the start of a large message, then dies.
            NamedPipeClientStream reader = Connect(out server);
            // 4 << 20 is 4,194,304 bytes; once the reader has taken 4 bytes and closed, the rest
            // cannot be written, so Send returns false.
            Task.Run(() => { reader.Read(new byte[4], 0, 4); reader.Dispose(); });
            Assert.False(server.Send(new byte[4 << 20]));
            Thread.Sleep(500);      // a callback that throws ends the run here, not in a later test
        }
    }

    public class MsoIOBinaryTests {
        [Fact]
        public void ReaderReadsBackWhatTheWriterWrote() {
            MsoIOBinaryWriter writer = new MsoIOBinaryWriter();
            writer.WriteInt(-7);
            byte[] none = null;
            writer.WriteBytes(ref none);
            writer.WriteString(null);
            writer.WriteString("");
            writer.WriteString("é x");
            writer.WriteStringList(new List<string> { "b", null, "a" });
            writer.WriteObject<MsoIOBool>(null);
            writer.WriteList(new List<MsoIOStr> { new MsoIOStr(), null });
            writer.WriteDouble(2.5);
            byte[] bytes = writer.Close();
            // -7 is written as four little-endian two's-complement bytes, and the reader is then
            // called value by value in the writer's order.
            Assert.Equal(new byte[] { 0xF9, 0xFF, 0xFF, 0xFF }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });

            MsoIOBinaryReader reader = new MsoIOBinaryReader(ref bytes);
            Assert.Equal(-7, reader.ReadInt());
            byte[] read = new byte[1];
            // read starts as a one-byte array, so the null that comes back shows that ReadBytes
            // replaces the reference instead of filling the array.
            reader.ReadBytes(ref read);
            Assert.Null(read);
            Assert.Null(reader.ReadString());
            // Null and empty strings stay distinct, and null entries survive at their positions
            // inside the string list and the object list.
            Assert.Equal("", reader.ReadString());
            Assert.Equal("é x", reader.ReadString());
            Assert.Equal(new List<string> { "b", null, "a" }, reader.ReadStringList());
            Assert.Null(reader.ReadObject<MsoIOBool>());
            List<MsoIOStr> list = reader.ReadList<MsoIOStr>();
            Assert.Equal(2, list.Count);
            Assert.NotNull(list[0]);
            Assert.Null(list[1]);
            Assert.Equal(2.5, reader.ReadDouble());
        }
    }
}
