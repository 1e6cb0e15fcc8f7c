using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Marshal = System.Runtime.InteropServices.Marshal;

namespace TalteRo
{
    /// <summary>
    /// Class to interact with Powerpoint files, infact the primary purpose of this class is to support Powerpoint Add-in to update/modify an existing presentation
    ///
    /// Note: Powerpoint application must be installed in the system
    /// Function names are self explanatory
    /// </summary>
    public class PowerPointUtilities
    {
        private PowerPointPrivate m_private;

        //============================================================================
        /// <summary>
        /// Class constructor
        /// </summary>
        public PowerPointUtilities(string file, bool read_only, bool with_window = false)
        {
            // Each instance holds one opened presentation; most public methods close or save it,
            // so an instance serves one operation.
            m_private = new PowerPointPrivate(file, read_only, with_window);
        }

        //============================================================================
        /// <summary>
        /// To verify if powerpoint application is installed in the system
        /// </summary>
        /// <returns>true if Powerpoint application is installed otherwise false</returns>
        public static MsoIOBool isPowerPointInstalled()
        {
            MsoIOBool flag = new MsoIOBool();

            string error = null;

            try
            {
                // Checks that PowerPoint is registered by the "PowerPoint.Application" program id.
                flag.setFlag(new Utilities().isApplicationInstalled("PowerPoint.Application", ref error));
            }
            catch (Exception e)
            {
                new Utilities().error(e, ref error);
            }

            flag.addError(error);
            return flag;
        }
        //============================================================================

        //=============================================================================
        /// <summary>
        /// To visible the current powerpoint file window for the user
        /// </summary>
        /// <returns>null on success otherwise exception</returns>
        public string showPowerPointFile()
        {
            string error = null;

            try
            {
                m_private.showPowerPointFile(ref error);
            }
            catch (Exception e)
            {
                m_private.getUtil().error(e, ref error);
                // Returns early on an exception; the finally block is empty, so the result is the
                // same as the final return.
                return error;
            }
            finally
            {
            }

            return error;
        }

        //=============================================================================
        /// <summary>
        /// Method to return user folder (Basically return secure folder to handle the task)
        /// </summary>
        /// <returns> returns user temp folder</returns>
        public static MsoIOStr getUserTemporaryPath()
        {
            MsoIOStr response = new MsoIOStr();
            string error = null;

            try
            {
                response.setString(new Utilities().getUserTemporaryPath(ref error));
            }
            catch (Exception e)
            {
                new Utilities().error(e, ref error);
            }

            response.addError(error);
            return response;
        }

        //==============================================================================
        /// <summary>
        /// To save the current powerpoint file to a specified location
        /// </summary>
        /// <param name="save_as_file">location to save the file to</param>
        /// <param name="selectedChapter"> selected chapter by user to save </param> 
        /// <returns>true on success, errors are added to the response</returns>
        public MsoIOBool saveAsPowerPointFile(string save_as_file, string selectedChapter)
        {
            MsoIOBool response = new MsoIOBool();
            string error = null;

            try
            {
                // Chapters are removed before saving, so the saved copy holds only the selected
                // chapter; the open file is closed without saving it.
                m_private.removeAllChaptersExcept(selectedChapter, ref error);
                response.setFlag(m_private.saveAs(save_as_file, ref error));
            }
            catch (Exception e)
            {
                // Set explicitly so a flag set before a later failure is not reported as success.
                response.setFlag(false);
                m_private.getUtil().error(e, ref error);
            }
            finally
            {

            }

            // Runs on every path, so the instance cannot be used after saving.
            m_private.closePowerPoint(ref error);
            response.addError(error);
            return response;
        }

        //=============================================================================
        public string clearMappingReferences()
        {
            string error = null;

            try
            {
                m_private.clearMappings(ref error);
            }
            catch (Exception e)
            {
                m_private.getUtil().error(e, ref error);
            }
            finally
            {

            }

            // Saves even if clearing failed part way, keeping whatever mappings were removed.
            m_private.saveAndcloseFile(ref error);
            return error;
        }
        //=============================================================================
        /// <summary>
        /// Mapping information used to update Presentation details at different location
        /// </summary>
        /// <param name="range_references"> Information by which pages to map</param>
        /// <param name="xml"> XML Containing information about Page information like header, footer, title image, options: if option values is true The option is enabled in the Corresponding shape with flag names added as tags.</param>
        /// <returns></returns>
        public MsoIOBool exportMappings(Dictionary<string, Dictionary<MsoIOKey, string>> range_references, string xml)
        {
            MsoIOBool flag = new MsoIOBool();
            string error = null;

            try
            {
                string name = null;

                foreach (KeyValuePair<string, Dictionary<MsoIOKey, string>> view in range_references)
                {
                    // The custom header flag is checked again for every key, not once per slide.
                    Slide slide = m_private.getSlide(view.Key, ref error);
                    Dictionary<MsoIOKey, string> mapping_references = view.Value;
                    foreach (KeyValuePair<MsoIOKey, string> e_ref in mapping_references)
                        m_private.setShapeReference(slide, e_ref.Key, e_ref.Value, m_private.hasCustomHeaderLayout(slide, ref name, ref error), ref error);
                }

                flag.setFlag(writeParameterXML(xml, ref error));
            }
            catch (Exception e)
            {
                flag.setFlag(false);
                m_private.getUtil().error(e, ref error);
            }
            finally
            {

            }

            // Saves and closes once, on every path.
            m_private.saveAndcloseFile(ref error);

            flag.addError(error);
            return flag;
        }

        /// <summary>
        /// To embed xml part in the powerpoint file
        /// </summary>
        /// <param name="xml">xml containing information added by user to generate the template, specifically audio file path</param>
        /// <returns>null on success otherwise exception</returns>
        public MsoIOBool writeParameterXML(string xml)
        {
            MsoIOBool flag = new MsoIOBool();
            string error = null;
            try
            {
                flag.setFlag(writeParameterXML(xml, ref error));
            }
            catch (Exception e)
            {
                m_private.getUtil().error(e, ref error);
            }
            finally
            {

            }

            // Saves and closes even when nothing was written, so one instance supports a single
            // call.
            m_private.saveAndcloseFile(ref error);

            flag.addError(error);
            return flag;
        }

        /// <summary>
        /// Writes the XML into the presentation's custom XML parts; the parts are released
        /// afterwards. Neither saves nor closes.
        /// </summary>
        private bool writeParameterXML(string xml, ref string error)
        {
            Microsoft.Office.Core.CustomXMLParts parts = m_private.getXmlParams(ref error);
            bool flag = m_private.getUtil().writeParameterXML(xml, parts, ref error);
            m_private.getUtil().releaseObject(parts);
            return flag;
        }
        //=============================================================================
        /// <summary>
        /// To read embedded xml containing information used to generate the template i.g presentation
        /// </summary>

        /// <returns>XML containing information, otherwise exception</returns>
        public MsoIOStr getParameterXML()
        {
            MsoIOStr response = new MsoIOStr();
            string error = null;
            try
            {
                Microsoft.Office.Core.CustomXMLParts parts = m_private.getXmlParams(ref error);
                response.setString(m_private.getUtil().getParameterXML(parts, ref error));
                m_private.getUtil().releaseObject(parts);
            }
            catch (Exception e)
            {
                m_private.getUtil().error(e, ref error);
            }
            finally
            {

            }

            // Saves the file even though this call only reads it.
            m_private.saveAndcloseFile(ref error);

            response.addError(error);
            return response;
        }

        //=============================================================================
        /// <summary>
        /// It will output captured new background which can be overlapped with new background in new slide
        /// The output is captured from the existing slide
        /// </summary>
        /// <returns> file name on sccess otherwise will be "NA"</returns>
        public MsoIOStr getNewSlideBackground(string base_slide_name)
        {
            MsoIOStr response = new MsoIOStr();
            string error = null;
            try
            {
                //We need to export existing global slide to image and use that image to draw new background and use it as a slide background in new slide
                Slide base_slide = m_private.createNewSlide(0, base_slide_name, ref error);
                if (base_slide != null)
                    response.setString(m_private.exportSlideAsImage(base_slide, ref error));
                else
                    response.setString("");
                
            }
            catch (Exception e)
            {
                response.setString("NA");
                m_private.getUtil().error(e, ref error);
            }
            finally
            {
            }

            // Closes without saving, so the temporary slide is not kept in the file.
            m_private.closePowerPoint(ref error);

            response.addError(error);
            return response;
        }

        //=============================================================================
        //=============================================================================
        ~PowerPointUtilities()
        {
            // Only drops the reference; files are closed by the public methods, not here.
            m_private = null;
        }
    }
}
