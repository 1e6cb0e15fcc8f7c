/*
 * Wraps one workbook, reached through an ExcelMaster built from the given path, behind calls that
 * report failure through a result object or string instead of throwing. Most instance methods
 * follow one sequence: switch alerts off, do the work inside a try, switch alerts back on and call
 * saveAndcloseExcelFile, so each call stands alone. Errors from every step collect in one ref
 * string, with each new message appended by Utilities.error, and go back to the caller. Exceptions
 * inside the try blocks are recorded rather than propagated; the displayAlert and
 * saveAndcloseExcelFile calls sit outside them.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;

namespace TalteRo
{
	public class ExcelUtilities
	{
		/// <summary>
		/// The single ExcelMaster every method works through; it is created once from the path and
		/// only cleared by the finalizer.
		/// </summary>
		private ExcelMaster m_master;

		public ExcelUtilities(string file_path)
		{
			m_master = new ExcelMaster(file_path);
		}

		public string getFile()
		{
			return m_master.getFile();
		}

		/// <summary>
		/// Static, so it can run before any workbook is opened. A failure leaves the flag unset and
		/// puts its message in the returned errors.
		/// </summary>
		public static MsoIOBool isExcelInstalled()
		{
			MsoIOBool ret = new MsoIOBool();

			string err = null;
			try
			{
				Utilities util = new Utilities();
				ret.setFlag(util.isApplicationInstalled("Excel.Application", ref err));
			}
			catch (Exception ex)
			{
				Utilities util = new Utilities();
				util.error(ex, ref err);
			}

			ret.addError(err);

			return ret;
		}

		public static MsoIOStr getUserTemporaryPath()
		{
			MsoIOStr ret = new MsoIOStr();

			string err = null;
			try
			{
				Utilities util = new Utilities();
				ret.setString(util.getUserTemporaryPath(ref err));
			}
			catch (Exception ex)
			{
				Utilities util = new Utilities();
				util.error(ex, ref err);
			}

			ret.addError(err);
			return ret;
		}

		/// <summary>
		/// Returns null on success, otherwise the accumulated error text.
		/// </summary>
		public string showExcelFile()
		{
			string err = null;
			try
			{
				m_master.saveAndShowExcelFile(ref err);
			}
			catch (Exception ex)
			{
				m_master.getUtil().error(ex, ref err);
			}
			finally
			{
			}

			return err;
		}

		public MsoIOBool saveAsExcelFile(string save_as_file)
		{
			MsoIOBool ret = new MsoIOBool();

			string err = null;

			// Alerts are off only around saveAs and are switched back on before
			// saveAndcloseExcelFile runs.
			m_master.displayAlert(false, ref err);

			try
			{
				ret.setFlag(m_master.saveAs(save_as_file, ref err));
			}
			catch (Exception ex)
			{
				// The flag is forced false so a thrown saveAs never reports success.
				ret.setFlag(false);
				m_master.getUtil().error(ex, ref err);
			}
			finally
			{
			}

			m_master.displayAlert(true, ref err);

			m_master.saveAndcloseExcelFile(ref err);

			ret.addError(err);

			return ret;
		}

		public MsoIOBool writeExcelRangeParameterXML(string xml)
		{
			MsoIOBool ret = new MsoIOBool();

			string err = null;

			m_master.displayAlert(false, ref err);

			try
			{
				ret.setFlag(writeParameterXML(xml, ref err));
			}
			catch (Exception ex)
			{
				m_master.getUtil().error(ex, ref err);
			}
			finally
			{
			}

			m_master.saveAndcloseExcelFile(ref err);

			m_master.displayAlert(true, ref err);

			ret.addError(err);

			return ret;
		}

		public MsoIOStr getExcelRangeParameterXML()
		{
			MsoIOStr ret = new MsoIOStr();

			string err = null;

			m_master.displayAlert(false, ref err);

			try
			{
				// The parts collection is released once its matching XML has been read.
				var xmlParams = m_master.getXmlParams(ref err);
				ret.setString(m_master.getUtil().getParameterXML(xmlParams, ref err));
				m_master.getUtil().releaseObject(xmlParams);
			}
			catch (Exception ex)
			{
				m_master.getUtil().error(ex, ref err);
			}
			finally
			{
			}

			m_master.saveAndcloseExcelFile(ref err);

			ret.addError(err);

			m_master.displayAlert(true, ref err);

			return ret;
		}

		/// <summary>
		/// Applies range_references, keyed by sheet name and then by MsoIOKey, to the workbook,
		/// then stores xml as the parameter part. Sheets that getWorkSheet does not return are
		/// skipped, and keys of any type other than VAL, TXT, IMG or TAB are ignored.
		/// </summary>
		public MsoIOBool exportExcelMappings(Dictionary<string, Dictionary<MsoIOKey, string>> range_references, string xml)
		{
			MsoIOBool ret = new MsoIOBool();

			string err = null;

			m_master.displayAlert(false, ref err);

			try
			{
				foreach (KeyValuePair<string, Dictionary<MsoIOKey, string>> pair in range_references)
				{
					Worksheet worksheet = m_master.getWorkSheet(pair.Key, ref err);
					if (worksheet != null)
					{
						// The sheet's view mode is read first and restored after its keys are
						// applied, so the switch to normal mode is not left on the sheet.
						XlWindowView mode = m_master.getSheetViewMode(worksheet, ref err);
						m_master.switchToNormalMode(worksheet, ref err);

						foreach (KeyValuePair<MsoIOKey, string> item in pair.Value)
						{
							MsoIOKey key = item.Key;
							string reference = item.Value;
							if (key.type() == MsoIOKey.Type.VAL)
								m_master.setRangeReference(worksheet, key, reference, ref err);
							else if (key.type() == MsoIOKey.Type.TXT || key.type() == MsoIOKey.Type.IMG)
								m_master.setShapeReference(worksheet, key, reference, ref err);
							else if (key.type() == MsoIOKey.Type.TAB)
							{
								// A TAB key whose table is not found is skipped without writing
								// its reference.
								ListObject listObject = m_master.getTableItem(worksheet, key, ref err);
								if (listObject != null)
								{
									m_master.setTableReference(listObject, reference);
									m_master.getUtil().releaseObject(listObject);
								}
							}
						}
						
						m_master.setSheetViewMode(worksheet, mode, ref err);
						m_master.getUtil().releaseObject(mode);
						m_master.getUtil().releaseObject(worksheet);
					}
				}

				// The XML is written only after every sheet has been processed; an exception in
				// any sheet skips it and sets the flag false.
				ret.setFlag(writeParameterXML(xml, ref err));
			}
			catch (Exception ex)
			{
				// Shows a modal message box, so the call blocks until the user dismisses it.
				Utilities.DebugException(ex);
				m_master.getUtil().error(ex, ref err);
				ret.setFlag(false);
			}
			finally
			{
			}

			m_master.displayAlert(true, ref err);

			m_master.saveAndcloseExcelFile(ref err);

			ret.addError(err);

			return ret;
		}

		/// <summary>
		/// Shared by writeExcelRangeParameterXML and exportExcelMappings: fetches the workbook's
		/// custom XML parts, passes them to Utilities.writeParameterXML and releases the
		/// collection. Returns false if fetching or writing fails.
		/// </summary>
		private bool writeParameterXML(string xml, ref string error)
		{
			bool ret = false;
			try
			{
				var xmlParams = m_master.getXmlParams(ref error);
				ret = m_master.getUtil().writeParameterXML(xml, xmlParams, ref error);
				m_master.getUtil().releaseObject(xmlParams);
			}
			catch (Exception ex)
			{
				m_master.getUtil().error(ex, ref error);
			}
			finally
			{
			}
			return ret;
		}

		/// <summary>
		/// Describes cell A1 of the named sheet as a VAL key with position and size taken from the
		/// range in points (is_pixel false), the placeholder reference "Null" and the cell's font.
		/// Returns null when the sheet is missing or an error occurs.
		/// </summary>
		public MsoIOKey getCellDimension(string sheet_name)
		{
			MsoIOKey key = null;
			string err = null;

			try
			{
				Worksheet worksheet = m_master.getWorkSheet(sheet_name, ref err);
				if (worksheet != null)
				{
					Microsoft.Office.Interop.Excel.Range range = worksheet.Cells[1, 1];
					if (range != null)
					{
						MsoIOKey.Type type = MsoIOKey.Type.VAL;
						float x = (float)range.Left;
						float y = (float)range.Top;
						float w = (float)range.Width;
						float h = (float)range.Height;
						int row = 1, col = 1;
						int zorder = 0;
						string reference = "Null";
						bool is_pixel = false;
						MsoIOKey.Origin origin = MsoIOKey.Origin.PREDEFINED;
						MsoIOKey.Orientation orientation = MsoIOKey.Orientation.HORIZONTAL;
						bool mappable = false;
						MsoIOFont font = m_master.getFont(range.Font, range.HorizontalAlignment, ref err);

						key = new MsoIOKey(type, x, y, w, h, row, col, zorder, reference, is_pixel, origin, orientation, mappable, font);
					}
				}

				m_master.getUtil().releaseObject(worksheet);
			}
			catch (Exception ex)
			{
				m_master.getUtil().error(ex, ref err);
			}
			finally
			{
			}

			m_master.saveAndcloseExcelFile(ref err);

			return key;
		}

		/// <summary>
		/// Returns the row count as Key and the column count as Value of the merge area around the
		/// cell found for key, defaulting to 1 and 1. A cell inside merged B2:D3 gives (2, 3); an
		/// unmerged cell's merge area is the cell itself, giving (1, 1).
		/// </summary>
		public KeyValuePair<int, int> getMergedCellRowsColumns(string sheet_name, MsoIOKey key)
		{
			int row = 1;
			int col = 1;

			string err = null;

			try
			{
				Worksheet worksheet = m_master.getWorkSheet(sheet_name, ref err);
				if (worksheet != null)
				{
					Microsoft.Office.Interop.Excel.Range range = m_master.getValueRange(worksheet, key, ref err);
					if (range != null && range.MergeArea != null)
					{
						row = range.MergeArea.Rows.Count;
						col = range.MergeArea.Columns.Count;
					}
				}

				m_master.getUtil().releaseObject(worksheet);
			}
			catch (Exception ex)
			{
				m_master.getUtil().error(ex, ref err);
			}
			finally
			{
			}

			m_master.saveAndcloseExcelFile(ref err);

			return new KeyValuePair<int, int>(row, col);
		}

		/// <summary>
		/// Only drops the reference to the ExcelMaster; it does not close the workbook or release
		/// COM objects.
		/// </summary>
		~ExcelUtilities()
		{
			m_master = null;
		}
	}
}
