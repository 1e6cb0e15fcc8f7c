/*
 * Gives the rest of the program typed calls into a separate helper process that works on a
 * presentation file. Each method follows the same sequence on one shared communicator. It opens
 * the parameter writer and writes its arguments in the exact order the helper reads them. It then
 * calls PerformRequest, which starts the helper, exchanges messages over a fresh named pipe and
 * closes it. Finally it decodes the stored reply with the matching Extract method. A failed
 * request leaves no reply, so the call then returns that Extract method's default, such as false,
 * an empty string or an empty object.
 */
using System;
using System.Windows.Forms;
using System.IO.Pipes;
using System.Collections.Generic;

namespace TalteRo {
    /// <summary>
    /// Typed wrapper over the pipe: each method writes its parameters, runs one request and decodes
    /// the reply.
    /// </summary>
    public class PowerPointProxy {
        //format of a communication message is as follows:
        //4 byte length of packet including these 4 bytes
        //--this portion is up to the type of message being passed--

        OfficeProxyCommunicatorServer m_communicator;
        /// <summary>
        /// The file path also seeds the pipe name and is sent with every request.
        /// </summary>
        public PowerPointProxy(string file) { m_communicator = new OfficeProxyCommunicatorServer(file); }
        /// <summary>
        /// The given server is used as it is, including the file and pipe name it built in its own
        /// constructor. Wrappers sharing one server also share its single reply buffer, so each
        /// reply has to be extracted before the next request replaces it.
        /// </summary>
        public PowerPointProxy(OfficeProxyCommunicatorServer server) { m_communicator = server; }

        public MsoIOBool isPowerPointInstalled() {
            // Nothing is written here; PerformRequest opens an empty parameter writer itself when
            // none is open.
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_isPowerPointInstalled);
            // A failed or timed-out request yields MsoIOBool(false), so false can mean either a
            // negative answer or no answer at all.
            return m_communicator.ExtractBool();
        }
        public bool isOfficeProxyFound() {
            // Only checks that the helper executable exists in the application's startup folder;
            // no process or pipe is started.
            return m_communicator.IsOfficeProxyFound();
        }
        public string showPowerPointFile() {
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_showPowerPointFile);
            // The reply is read as a plain string rather than an MsoIOStr, and is empty when the
            // request failed.
            return m_communicator.ExtractRawString();
        }
        public MsoIOPages loadTemplate(string token) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // Must be written before PerformRequest, because the parameter block is sent only
            // after the helper's first reply.
            writer.WriteString(token);
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_loadTemplate);
            // An empty MsoIOPages comes back when no reply arrived.
            return m_communicator.ExtractPages();
        }
        public MsoIOStr getUserTemporaryPath() {
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_getUserTemporaryPath);
            return m_communicator.ExtractString();
        }
        public MsoIOBool saveAsPowerPointFile(string save_as_file, string selectedChapter) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // The path goes first and the chapter second; swapping them would hand the helper the
            // wrong values without any error.
            writer.WriteString(save_as_file);
            writer.WriteString(selectedChapter);
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_saveAsPowerPointFile);
            return m_communicator.ExtractBool();
        }
        /// <summary>
        /// Nested map is written as outer count, then for each entry its name, inner count and
        /// key/value pairs, and finally the xml.
        /// </summary>
        public MsoIOBool exportMappings(Dictionary<string, Dictionary<MsoIOKey, string>> range_references, string xml) {//second argument is the xml
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // For example, two slides, one with three mappings and one with none, are written as
            // 2, first name, 3, three key/string pairs, second name, 0, then the xml.
            writer.WriteInt(range_references.Count);
            foreach (KeyValuePair<string, Dictionary<MsoIOKey, string>> slide_mappings in range_references) {
                writer.WriteString(slide_mappings.Key);
                writer.WriteInt(slide_mappings.Value.Count);
                foreach (KeyValuePair<MsoIOKey, string> mapping in slide_mappings.Value) {
                    // Keys are serialized through WriteObject, so their byte layout is whatever
                    // MsoIOKey itself writes.
                    writer.WriteObject<MsoIOKey>(mapping.Key);
                    writer.WriteString(mapping.Value);
                }
            }
            writer.WriteString(xml);
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_exportMappings);
            return m_communicator.ExtractBool();
        }
        public MsoIOBool writeParameterXML(string xml) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // The xml is sent as a single string; the reply is only a success flag.
            writer.WriteString(xml);
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_writeParameterXML);
            return m_communicator.ExtractBool();
        }
        public MsoIOStr getParameterXML() {
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_getParameterXML);
            // Returns an empty MsoIOStr when the request failed.
            return m_communicator.ExtractString();
        }
        public string clearMappingReferences() {
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_clearMappingReferences);
            return m_communicator.ExtractRawString();
        }
        /// <summary>
        /// Per slide: name, then the inner pair's string, then a count and that many keys.
        /// </summary>
        public string generateSlides(List<KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>> slides) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // For example, one slide with two keys is written as 1, slide name, inner string, 2,
            // key, key.
            writer.WriteInt(slides.Count);
            for (int i = 0; i < slides.Count; ++i) {
                writer.WriteString(slides[i].Key);
                writer.WriteString(slides[i].Value.Key);
                writer.WriteInt(slides[i].Value.Value.Count);
                for (int j = 0; j < slides[i].Value.Value.Count; ++j) {
                    writer.WriteObject<MsoIOKey>(slides[i].Value.Value[j]);
                }
            }
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_generateSlides);
            // Returns the raw string reply, or an empty string if the request failed.
            return m_communicator.ExtractRawString();
        }
        public MsoIOStr getNewSlideBackground(string base_slide_name) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // The base slide name is the only parameter; the reply is decoded as an MsoIOStr.
            writer.WriteString(base_slide_name);
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_getNewSlideBackground);
            return m_communicator.ExtractString();
        }
        public MsoIOBool writeGeneratedReportValues(MsoIOPages values) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // The whole pages object goes out in one WriteObject call, and only a success flag
            // comes back.
            writer.WriteObject<MsoIOPages>(values);
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_writeGeneratedReportValues);
            return m_communicator.ExtractBool();
        }
        public MsoIOBool writeImages(List<MsoIOImageData> images) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // Serializes the list through each item's own Serialize.
            writer.WriteList<MsoIOImageData>(images);
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_writeImages);
            return m_communicator.ExtractBool();
        }
        public MsoIOBool writeGeneratedImage(MsoIOImageData image_data) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            writer.WriteObject<MsoIOImageData>(image_data);
            // A single image is written with WriteObject, unlike writeImages, which sends a list.
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_writeGeneratedImage);
            return m_communicator.ExtractBool();
        }
        public MsoIOBool writeTables(List<MsoIOTableData> tables) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // Tables use the same list serialization as writeImages, each item through its own
            // Serialize.
            writer.WriteList<MsoIOTableData>(tables);
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_writeTables);
            return m_communicator.ExtractBool();
        }
        public MsoIOBool writeGeneratedTableCells(string slide_name, MsoIOKey table_key, List<MsoIOPlaceholder> cells, string table_mapping_reference) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // Four fields in fixed order: slide name, table key, the cell list, then the mapping
            // reference string.
            writer.WriteString(slide_name);
            writer.WriteObject<MsoIOKey>(table_key);
            writer.WriteList<MsoIOPlaceholder>(cells);
            writer.WriteString(table_mapping_reference);
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_writeGeneratedTableCells);
            return m_communicator.ExtractBool();
        }
        public MsoIOBool writeGeneratedTable(MsoIOTableData table_data) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // A single table is written with WriteObject, the counterpart of writeTables for one
            // item.
            writer.WriteObject<MsoIOTableData>(table_data);
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_writeGeneratedTable);
            return m_communicator.ExtractBool();
        }
        /// <summary>
        /// Order values, images, tables must match what the helper reads for this request.
        /// </summary>
        public MsoIOBool writeReportData(MsoIOPages values, List<MsoIOImageData> images, List<MsoIOTableData> tables) {
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            writer.WriteObject<MsoIOPages>(values);
            writer.WriteList<MsoIOImageData>(images);
            writer.WriteList<MsoIOTableData>(tables);
            // All three parts travel in one request, so one success flag covers values, images and
            // tables together.
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_writeReportData);
            return m_communicator.ExtractBool();
        }
        public string createNewSlides(Dictionary<string, string> slides) {
            //argument is a map of slide names: base template names pairs
            MsoIOBinaryWriter writer = m_communicator.OpenParameterWriter();
            // Dictionary order is written as enumerated; the count lets the helper read exactly
            // that many pairs.
            writer.WriteInt(slides.Count);
            foreach (KeyValuePair<string, string> pair in slides) {
                // Each pair goes out as the slide name followed by its base template name.
                writer.WriteString(pair.Key);
                writer.WriteString(pair.Value);
            }
            m_communicator.PerformRequest(OfficeProxyCommunicator.eRequest.PowerPoint_createNewSlides);
            // Returns the raw string reply, or an empty string if the helper did not answer.
            return m_communicator.ExtractRawString();
        }
    }
}
