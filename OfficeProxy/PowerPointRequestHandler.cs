/*
 * Decodes PowerPoint requests for one file and answers each one through the output writer. The
 * base class sets up m_parameterReader and m_outputWriter before ProcessRequest runs. Each private
 * handler reads its parameters in the exact order the caller wrote them, builds a fresh
 * PowerPointUtilities, PowerPointTemplateLoader or PowerPointReportGenerator on m_file, and writes
 * that object's return value. No helper object is kept between requests, so nothing built here
 * carries over from one request to the next.
 */
using System.Collections.Generic;
using TalteRo;

namespace OfficeProxy
{
    /// <summary>
    /// Holds no fields of its own; the file path and both streams come from RequestHandler.
    /// </summary>
    class PowerPointRequestHandler : RequestHandler
    {
        public PowerPointRequestHandler(string file)
        : base (file)
        {
           
        }

        /// <summary>
        /// Dispatches on the request value; a value with no case matches nothing, so this class
        /// reads no parameters and writes nothing for it.
        /// </summary>
        override protected void ProcessRequest(OfficeProxyCommunicator.eRequest request)
        {
            switch(request)
            {
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_isPowerPointInstalled:
                    IsPowerPointInstalled();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_showPowerPointFile:
                    ShowPowerPointFile();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_loadTemplate:
                    LoadTemplate();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_getUserTemporaryPath:
                    GetUserTemporaryPath();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_saveAsPowerPointFile:
                    SaveAsPowerPointFile();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_exportMappings:
                    ExportMappings();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_writeParameterXML:
                    WriteParameterXML();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_getParameterXML:
                    GetParameterXML();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_clearMappingReferences:
                    ClearMappingReferences();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_generateSlides:
                    GenerateSlides();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_getNewSlideBackground:
                    GetNewSlideBackground();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_writeGeneratedReportValues:
                    WriteGeneratedReportValues();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_writeImages:
                    WriteImages();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_writeGeneratedImage:
                    WriteGeneratedImage();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_writeTables:
                    WriteTables();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_writeGeneratedTableCells:
                    WriteGeneratedTableCells();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_writeGeneratedTable:
                    WriteGeneratedTable();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_writeReportData:
                    WriteReportData();
                    break;
                case TalteRo.OfficeProxyCommunicator.eRequest.PowerPoint_createNewSlides:
                    CreateNewSlides();
                    break;
            }
        }

        private void IsPowerPointInstalled()
        {
            // A static call that reads no parameters, so it also works when the request carried a
            // null parameter buffer and m_parameterReader is null.
            m_outputWriter.WriteObject(PowerPointUtilities.isPowerPointInstalled());
        }

        private void ShowPowerPointFile()
        {
            // Among the handlers in this class, only this one passes the flag pair false, true.
            // The result is written with WriteString, so the caller must read a string rather than
            // an object.
            PowerPointUtilities _util = new PowerPointUtilities(m_file, false, true);
            m_outputWriter.WriteString(_util.showPowerPointFile());
        }

        private void LoadTemplate()
        {
            string _token = m_parameterReader.ReadString();

            // Template loading goes through its own loader type rather than the utilities or the
            // report generator.
            PowerPointTemplateLoader _loader = new PowerPointTemplateLoader(m_file);
            m_outputWriter.WriteObject(_loader.loadTemplate(_token));
        }

        private void GetUserTemporaryPath()
        {
            m_outputWriter.WriteObject(PowerPointUtilities.getUserTemporaryPath());
        }

        private void SaveAsPowerPointFile()
        {
            // The output file path comes before the chapter to keep; swapping the reads swaps the
            // meaning.
            string _saveAsFile = m_parameterReader.ReadString();
            string _selectedChapter = m_parameterReader.ReadString();

            // Uses the flag pair true, false, the same pair GetParameterXML and
            // GetNewSlideBackground use.
            PowerPointUtilities _util = new PowerPointUtilities(m_file, true, false);
            m_outputWriter.WriteObject(_util.saveAsPowerPointFile(_saveAsFile, _selectedChapter));
        }

        private void ExportMappings()
        {
            // Wire layout is a count, then per entry a slide name, an inner count and key/value
            // pairs, then a trailing xml. For example a count of 2 with inner counts 3
            // and 1 reads 2 names, 4 keys, 4 values and 1 xml.
            Dictionary<string, Dictionary<MsoIOKey, string>> _exportMappings = new Dictionary<string, Dictionary<MsoIOKey, string>>();
            // A zero or negative count skips the loop and leaves the mappings empty, but the
            // trailing xml is still read.
            int _size = m_parameterReader.ReadInt();
            for(int i = 0 ; i < _size ; ++i)
            {
                string _slideName = m_parameterReader.ReadString();

                Dictionary<MsoIOKey, string> _dictionary = new Dictionary<MsoIOKey, string>();
                // Each slide carries its own inner count, read right after its name and before any
                // of its pairs.
                int _dictionarySize = m_parameterReader.ReadInt();
                for (int j = 0; j < _dictionarySize; ++j)
                {
                    // Keys and values alternate: one key object, then its string value, for each
                    // pair.
                    MsoIOKey _key = m_parameterReader.ReadObject<MsoIOKey>();
                    string _value = m_parameterReader.ReadString();
                    // Add throws on a repeated key, so the caller must not send duplicate keys
                    // within one slide.
                    _dictionary.Add(_key, _value);
                }

                // A repeated slide name also throws here and aborts the whole request.
                _exportMappings.Add(_slideName, _dictionary);
            }
            // The xml is read only after all mappings, matching the order the caller
            // writes.
            string _xml = m_parameterReader.ReadString();

            PowerPointUtilities _util = new PowerPointUtilities(m_file, false, false);
            m_outputWriter.WriteObject(_util.exportMappings(_exportMappings, _xml));
        }

        private void WriteParameterXML()
        {
            string _xml = m_parameterReader.ReadString();

            PowerPointUtilities _util = new PowerPointUtilities(m_file, false, false);
            m_outputWriter.WriteObject(_util.writeParameterXML(_xml));
        }

        private void GetParameterXML()
        {
            // No parameters are read; the answer comes only from m_file and the constructor flags.
            PowerPointUtilities _util = new PowerPointUtilities(m_file, true, false);
            m_outputWriter.WriteObject(_util.getParameterXML());
        }

        private void ClearMappingReferences()
        {
            PowerPointUtilities _util = new PowerPointUtilities(m_file, false, false);
            // Writes the result as a string, unlike the neighbouring XML handlers that use
            // WriteObject.
            m_outputWriter.WriteString(_util.clearMappingReferences());
        }

        private void GenerateSlides()
        {
            List<KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>> _generatedContents = new List<KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>>();
            // The outer count is read once in the initializer and counted down, so zero or a
            // negative value yields an empty list. Each entry reads a content type, a layout name,
            // an inner key count and that many keys. For example, counts 2, then 0 and 3, read two
            // type/layout pairs and three keys in total.
            for (int i = m_parameterReader.ReadInt(); 0 < i; --i)
            {
                string _slideContentType = m_parameterReader.ReadString();
                string _contentSlideLayoutName = m_parameterReader.ReadString();

                List<MsoIOKey> _slideContents = new List<MsoIOKey>();
                for (int j = m_parameterReader.ReadInt(); 0 < j; --j)
                {
                    _slideContents.Add(m_parameterReader.ReadObject<MsoIOKey>());
                }

                // A list of pairs keeps the caller's order and accepts a content type more than
                // once, unlike a dictionary. The outer key is the content type, and the inner pair
                // holds the layout name and its keys.
                _generatedContents.Add(new KeyValuePair<string, KeyValuePair<string, List<MsoIOKey>>>(_slideContentType, new KeyValuePair<string, List<MsoIOKey>>(_contentSlideLayoutName, _slideContents)));
            }

            PowerPointReportGenerator _generator = new PowerPointReportGenerator(m_file);
            m_outputWriter.WriteString(_generator.generateSlides(_generatedContents));
        }

        private void GetNewSlideBackground()
        {
            string _slideContentType = m_parameterReader.ReadString();

            PowerPointUtilities _util = new PowerPointUtilities(m_file, true, false);
            m_outputWriter.WriteObject(_util.getNewSlideBackground(_slideContentType));
        }

        private void WriteGeneratedReportValues()
        {
            // The whole page set arrives as one serialized object rather than being read field by
            // field here.
            MsoIOPages _generatedReportValuesPages = m_parameterReader.ReadObject<MsoIOPages>();

            PowerPointReportGenerator _generator = new PowerPointReportGenerator(m_file);
            m_outputWriter.WriteObject(_generator.writeGeneratedReportValues(_generatedReportValuesPages));
        }

        private void WriteImages()
        {
            // The list is read in one ReadList call, unlike the count-driven loops in
            // ExportMappings and GenerateSlides.
            List<MsoIOImageData> _imageDatas = m_parameterReader.ReadList<MsoIOImageData>();

            PowerPointReportGenerator _generator = new PowerPointReportGenerator(m_file);
            m_outputWriter.WriteObject(_generator.writeImages(_imageDatas));
        }

        private void WriteGeneratedImage()
        {
            MsoIOImageData _data = m_parameterReader.ReadObject<MsoIOImageData>();

            // Takes a single image, against the list taken by WriteImages.
            PowerPointReportGenerator _generator = new PowerPointReportGenerator(m_file);
            m_outputWriter.WriteObject(_generator.writeGeneratedImage(_data));
        }

        private void WriteTables()
        {
            List<MsoIOTableData> _tableDatas = m_parameterReader.ReadList<MsoIOTableData>();

            PowerPointReportGenerator _generator = new PowerPointReportGenerator(m_file);
            m_outputWriter.WriteObject(_generator.writeTables(_tableDatas));
        }

        private void WriteGeneratedTableCells()
        {
            // Four reads in fixed order: slide name, table key, placeholder list, then the mapping
            // reference string. Any other order on the caller's side misreads every following
            // value.
            string _slideName = m_parameterReader.ReadString();
            MsoIOKey _tableKey = m_parameterReader.ReadObject<MsoIOKey>();
            List<MsoIOPlaceholder> _placeholders = m_parameterReader.ReadList<MsoIOPlaceholder>();
            string _tableMappingReference = m_parameterReader.ReadString();

            PowerPointReportGenerator _generator = new PowerPointReportGenerator(m_file);
            m_outputWriter.WriteObject(_generator.writeGeneratedTableCells(_slideName, _tableKey, _placeholders, _tableMappingReference));
        }

        private void WriteGeneratedTable()
        {
            MsoIOTableData _data = m_parameterReader.ReadObject<MsoIOTableData>();

            PowerPointReportGenerator _generator = new PowerPointReportGenerator(m_file);
            // Takes one table object, against the list read by WriteTables.
            m_outputWriter.WriteObject(_generator.writeGeneratedTable(_data));
        }

        private void WriteReportData()
        {
            // Pages, images and tables are read in this order. These are the same three payloads
            // that WriteGeneratedReportValues, WriteImages and WriteTables each take alone, and
            // here they go to one generator call together.
            MsoIOPages _generatedReportValuesPages = m_parameterReader.ReadObject<MsoIOPages>();
            List<MsoIOImageData> _imageDatas = m_parameterReader.ReadList<MsoIOImageData>();
            List<MsoIOTableData> _tableDatas = m_parameterReader.ReadList<MsoIOTableData>();

            PowerPointReportGenerator _generator = new PowerPointReportGenerator(m_file);
            m_outputWriter.WriteObject(_generator.writeReportData(_generatedReportValuesPages, _imageDatas, _tableDatas));
        }

        private void CreateNewSlides()
        {
            Dictionary<string, string> _slideContents = new Dictionary<string, string>();
            // Counted down from a single read, as in GenerateSlides. Each entry is a content type
            // then a layout name, so a count of 2 reads four strings.
            for (int i = m_parameterReader.ReadInt(); 0 < i; --i)
            {
                string _newSlideContentType = m_parameterReader.ReadString();
                string _newSlideLayoutName = m_parameterReader.ReadString();

                // Add throws on a repeated content type and ends the request, so each type maps to
                // exactly one layout name.
                _slideContents.Add(_newSlideContentType, _newSlideLayoutName);
            }

            PowerPointReportGenerator _generator = new PowerPointReportGenerator(m_file);
            m_outputWriter.WriteString(_generator.createNewSlides(_slideContents));
        }
    }
}
