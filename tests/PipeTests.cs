using System;
using System.Collections.Generic;
using System.IO;
using TalteRo;
using Xunit;

namespace Tests {
    public class PipeTests {
        [Fact]
        public void RequestRunsThroughTheHelperProgram() {
            OfficeProxyCommunicatorServer server = new OfficeProxyCommunicatorServer("any.xlsx");
            Assert.True(server.IsOfficeProxyFound());
            server.PerformRequest(OfficeProxyCommunicator.eRequest.Excel_getUserTemporaryPath);
            Assert.Equal(Path.GetTempPath(), server.ExtractString().str());
        }

        [Fact]
        public void ParameterAndAnswerAsLargeAsAnImageArriveWhole() {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            Microsoft.Office.Interop.Excel.Workbook book = new Microsoft.Office.Interop.Excel.Application().Workbooks.Add(Type.Missing);
            book.SaveAs(file, Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbook);
            book.Close(false);
            // 300 x 300 pixels of 4 bytes
            string xml = "<AutoFormMappingParameters>" + new string('x', 300 * 300 * 4) + "</AutoFormMappingParameters>";

            OfficeProxyCommunicatorServer server = new OfficeProxyCommunicatorServer(file);
            server.OpenParameterWriter().WriteString(xml);
            server.PerformRequest(OfficeProxyCommunicator.eRequest.Excel_writeExcelRangeParameterXML);
            Assert.True(server.ExtractBool().flag());
            server.PerformRequest(OfficeProxyCommunicator.eRequest.Excel_getExcelRangeParameterXML);
            Assert.Equal(xml, server.ExtractString().str());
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
            Assert.Equal(new byte[] { 0xF9, 0xFF, 0xFF, 0xFF }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });

            MsoIOBinaryReader reader = new MsoIOBinaryReader(ref bytes);
            Assert.Equal(-7, reader.ReadInt());
            byte[] read = new byte[1];
            reader.ReadBytes(ref read);
            Assert.Null(read);
            Assert.Null(reader.ReadString());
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
