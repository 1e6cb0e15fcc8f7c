/*
 * Helper routines for the Excel wrapper: error text accumulation, a ProgID check for an installed
 * application, conversions between points and screen pixels, building a bitmap from raw bytes and
 * saving it as JPEG, reading and replacing the custom XML part marked AutoFormMappingParameters,
 * mapping text orientations between Office and MsoIOKey, and releasing COM objects. Nearly every
 * method catches its own exceptions and reports them by appending to a ref error string, returning
 * a default value such as null, false, 0 or HORIZONTAL instead of throwing. The two static debug
 * methods show modal message boxes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace TalteRo
{
	public class Utilities
	{
		public Utilities()
		{
		}

		/// <summary>
		/// Appends "message Stack : trace" to err, separated by a newline when err already holds
		/// text, so several failures during one call are all kept. For example, err "A" followed by
		/// an exception with message B gives "A\nB Stack : ...".
		/// </summary>
		public void error(Exception ex, ref string err)
		{
			try
			{
				string error = ex.Message + " Stack : " + ex.StackTrace;
				if (err != null && err.Length > 0)
					err += "\n" + error;
				else
					err = error;
			}
			catch (Exception)
			{
			}
			finally
			{
			}
		}

		#region DPI

		/// <summary>
		/// Type.GetTypeFromProgID returns null for an unregistered ProgID, so the result shows only
		/// that the ProgID is registered, not that the application starts.
		/// </summary>
		public bool isApplicationInstalled(string app_name, ref string err)
		{
			bool ret = false;
			try
			{
				Type officeType = Type.GetTypeFromProgID(app_name);
				ret = officeType != null;
			}
			catch (Exception ex)
			{
				ret = false;
				error(ex, ref err);
			}
			finally
			{
			}
			return ret;
		}

		/// <summary>
		/// Converts points, at 72 per inch, to pixels at the screen's horizontal DPI: 72 points
		/// give 96 pixels at 96 DPI and 120 pixels at 120 DPI. Graphics.FromHwnd(IntPtr.Zero) gives
		/// the desktop's graphics; 96 DPI is the fallback when none is returned, and 0 is returned
		/// on an exception.
		/// </summary>
		public float toPixX(float point, ref string err)
		{
			float pixel = 0;

			try
			{
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
					if (g != null) pixel = point / 72 * g.DpiX;
					else pixel = point / 72 * 96;
			}
			catch (Exception ex)
			{
				error(ex, ref err);
			}
			finally
			{
			}

			return pixel;
		}

		/// <summary>
		/// Same conversion as toPixX, using the vertical DPI.
		/// </summary>
		public float toPixY(float point, ref string err)
		{
			float pixel = 0;

			try
			{
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
					if (g != null) pixel = point / 72 * g.DpiY;
					else pixel = point / 72 * 96;
			}
			catch (Exception ex)
			{
				error(ex, ref err);
			}
			finally
			{
			}

			return pixel;
		}

		/// <summary>
		/// Inverse of toPixX: 96 pixels at 96 DPI give 72 points.
		/// </summary>
		public float toPointX(float pixel, ref string err)
		{
			float point = 0;

			try
			{
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
					if (g != null) point = pixel * 72 / g.DpiX;
					else point = pixel * 72 / 96;
			}
			catch (Exception ex)
			{
				error(ex, ref err);
			}
			finally
			{
			}

			return point;
		}

		/// <summary>
		/// Inverse of toPixY, using the vertical DPI.
		/// </summary>
		public float toPointY(float pixel, ref string err)
		{
			float point = 0;

			try
			{
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
					if (g != null) point = pixel * 72 / g.DpiY;
					else point = pixel * 72 / 96;
			}
			catch (Exception ex)
			{
				error(ex, ref err);
			}
			finally
			{
			}

			return point;
		}

		#endregion

		#region PICTURE

		/// <summary>
		/// Builds a 32-bit premultiplied ARGB bitmap and copies width * height * alpha bytes
		/// straight into its pixel memory, so img must hold at least that many bytes or
		/// Marshal.Copy throws. For a 10 by 5 image with alpha 4, 200 bytes are copied, matching
		/// four bytes per pixel with no row padding. Returns null if the bitmap cannot be created.
		/// </summary>
		public Bitmap getBitmapImage(byte[] img, int width, int height, int alpha, ref string err)
		{
			Bitmap bitmap = null;

			try
			{
				bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				System.Drawing.Imaging.BitmapData bitmap_data = bitmap.LockBits(
					new Rectangle(0, 0, width, height),
					System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmap.PixelFormat);
				IntPtr scan_ptr = bitmap_data.Scan0;
				Marshal.Copy(img, 0, scan_ptr, width * height * alpha);
				bitmap.UnlockBits(bitmap_data);
			}
			catch (Exception ex)
			{
				error(ex, ref err);
			}
			finally
			{
			}

			return bitmap;
		}

		/// <summary>
		/// Writes the image to the user temp folder as reference plus ".jpg" at quality 100 and
		/// returns that path, or null when image_data is null. If getBitmapImage returns null,
		/// image.Save throws and the catch clears the path.
		/// </summary>
		public string saveBitmapToFile(MsoIOImageData image_data, ref string err)
		{
			string file_path = null;

			try
			{
				if (image_data != null)
				{
					using (Bitmap image = getBitmapImage(image_data.buffer(), image_data.width(), image_data.height(), image_data.alpha(), ref err))
					{
						// GetTempPath returns a path ending in a directory separator, so the name
						// is appended directly.
						file_path = System.IO.Path.GetTempPath() + image_data.reference() + ".jpg";

						System.Drawing.Imaging.ImageCodecInfo jpg_encoder = null;
						System.Drawing.Imaging.ImageCodecInfo[] encoders;
						encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders();
						foreach (System.Drawing.Imaging.ImageCodecInfo encoder in encoders)
						{
							if (encoder.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
							{
								jpg_encoder = encoder;
								break;
							}
						}
						
						// Create an Encoder object based on the GUID 
						System.Drawing.Imaging.Encoder enc = System.Drawing.Imaging.Encoder.Quality;
						
						// Create an EncoderParameters object. 
						System.Drawing.Imaging.EncoderParameters enc_params = new System.Drawing.Imaging.EncoderParameters(1);
						
						// Save the image as a JPEG file with quality level 100.
						enc_params.Param[0] = new System.Drawing.Imaging.EncoderParameter(enc, 100L);
						image.Save(file_path, jpg_encoder, enc_params);
					}
				}
			}
			catch (Exception ex)
			{
				// No path is handed on for an image that was not written.
				file_path = null;
				error(ex, ref err);
			}
			finally
			{
			}

			return file_path;
		}

		public string getUserTemporaryPath(ref string err)
		{
			string path = null;
			try
			{
				path = System.IO.Path.GetTempPath();
			}
			catch (Exception ex)
			{
				error(ex, ref err);
			}
			finally
			{
			}

			return path;
		}

		#endregion

		/// <summary>
		/// Deletes every custom XML part whose text contains AutoFormMappingParameters before
		/// adding xml as a new part, so earlier mapping parameters are replaced rather than
		/// accumulated. A null xml only removes the old parts and still returns true; a null
		/// xmlParams throws in the foreach and returns false with the error recorded.
		/// </summary>
		public bool writeParameterXML(string xml, CustomXMLParts xmlParams, ref string err)
		{
			bool ret = false;
			try
			{
				foreach (CustomXMLPart part in xmlParams)
				{
					// Pour eviter d' aajouter des options supplementaires si elles modifees
					if (part.XML.Contains("AutoFormMappingParameters"))
					{
						part.Delete();
					}
				}

				if (xmlParams != null && xml != null)
					xmlParams.Add(xml, System.Type.Missing);
				ret = true;
			}
			catch (Exception ex)
			{
				error(ex, ref err);
			}
			finally
			{
			}

			return ret;
		}

		/// <summary>
		/// Returns the text of the first part containing AutoFormMappingParameters, or null when
		/// none matches; a null xmlParams throws at Count and also yields null with the error
		/// recorded.
		/// </summary>
		public string getParameterXML(CustomXMLParts xmlParams, ref string err)
		{
			string ret = null;
			try
			{
				if (xmlParams.Count > 0)
				{
					foreach (CustomXMLPart part in xmlParams)
					{
						if (part.XML.Contains("AutoFormMappingParameters"))
						{
							ret = part.XML;
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				error(ex, ref err);
			}
			finally
			{
			}

			return ret;
		}

		/// <summary>
		/// Returns the text after the last dot, so "report.v2.xlsx" gives "xlsx"; a path without a
		/// dot gives null, and a null path throws and also gives null.
		/// </summary>
		public string getFileExtention(string file_path, ref string err)
		{
			string extension = null;
			try
			{
				if (file_path.Contains("."))
				{
					String[] arr = file_path.Split('.');
					if (arr.Length > 0)
						extension = arr[arr.Length - 1];
				}
			}
			catch (Exception ex)
			{
				error(ex, ref err);
			}
			finally
			{
			}

			return extension;
		}

		/// <summary>
		/// Values not listed, such as a mixed orientation, fall back to HORIZONTAL.
		/// </summary>
		public MsoIOKey.Orientation getOrientation(MsoTextOrientation text_orientation)
		{
			MsoIOKey.Orientation orientation = MsoIOKey.Orientation.HORIZONTAL;

			try
			{
				if (text_orientation == MsoTextOrientation.msoTextOrientationHorizontal)
					orientation = MsoIOKey.Orientation.HORIZONTAL;
				else if (text_orientation == MsoTextOrientation.msoTextOrientationVertical)
					orientation = MsoIOKey.Orientation.VERTICAL;
				else if (text_orientation == MsoTextOrientation.msoTextOrientationUpward)
					orientation = MsoIOKey.Orientation.UPWARD;
				else if (text_orientation == MsoTextOrientation.msoTextOrientationDownward)
					orientation = MsoIOKey.Orientation.DOWNWARD;
				else if (text_orientation == MsoTextOrientation.msoTextOrientationVerticalFarEast)
					orientation = MsoIOKey.Orientation.VERTICAL_FAREAST;
				else if (text_orientation == MsoTextOrientation.msoTextOrientationHorizontalRotatedFarEast)
					orientation = MsoIOKey.Orientation.HORIZONTAL_ROTATED_FAREAST;
			}
			catch (Exception)
			{
			}
			finally
			{
			}

			return orientation;
		}

		/// <summary>
		/// Inverse of the mapping above; any value not listed gives the horizontal orientation.
		/// </summary>
		public MsoTextOrientation getOrientation(MsoIOKey.Orientation orientation)
		{
			MsoTextOrientation text_orientation = MsoTextOrientation.msoTextOrientationHorizontal;

			try
			{
				if (orientation == MsoIOKey.Orientation.HORIZONTAL)
					text_orientation = MsoTextOrientation.msoTextOrientationHorizontal;
				else if (orientation == MsoIOKey.Orientation.VERTICAL)
					text_orientation = MsoTextOrientation.msoTextOrientationVertical;
				else if (orientation == MsoIOKey.Orientation.UPWARD)
					text_orientation = MsoTextOrientation.msoTextOrientationUpward;
				else if (orientation == MsoIOKey.Orientation.DOWNWARD)
					text_orientation = MsoTextOrientation.msoTextOrientationDownward;
				else if (orientation == MsoIOKey.Orientation.VERTICAL_FAREAST)
					text_orientation = MsoTextOrientation.msoTextOrientationVerticalFarEast;
				else if (orientation == MsoIOKey.Orientation.HORIZONTAL_ROTATED_FAREAST)
					text_orientation = MsoTextOrientation.msoTextOrientationHorizontalRotatedFarEast;
			}
			catch (Exception)
			{
			}
			finally
			{
			}

			return text_orientation;
		}

		/// <summary>
		/// Marshal.ReleaseComObject throws for a null or non-COM argument, and that exception is
		/// swallowed. Assigning null only clears the parameter, not the caller's variable.
		/// </summary>
		public void releaseObject(Object obj)
		{
			try
			{
				Marshal.ReleaseComObject(obj);
				obj = null;
			}
			catch (Exception)
			{
				obj = null;
			}
			finally
			{
			}
		}

		/// <summary>
		/// The caller attributes fill in the calling member, file path and source line at the call
		/// site; the box shows the message, the file name after the last backslash, the method, the
		/// line and the current stack trace. If building that text fails, a shorter box with the
		/// message and the exception is shown instead.
		/// </summary>
		public static void DebugMessage(string message = "No message.", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
		{
			try
			{
				string stackTrace = Environment.StackTrace;
				string newline = message;
				newline += "\n\nFile: " + callerFilePath.Substring(callerFilePath.LastIndexOf(@"\") + 1);
				newline += "\nMethod: " + callerMemberName;
				newline += "\nLine: " + callerLineNumber.ToString();
				newline += "\n\n" + stackTrace;
				MessageBox.Show(newline, "Excel Debug Message");
			}
			catch (Exception ex)
			{
				MessageBox.Show(message + "\n\n" + ex.Message + "\n\n" + ex.StackTrace);
			}
		}

		/// <summary>
		/// Blocks the calling thread until the box is dismissed; exportExcelMappings calls it from
		/// its catch block.
		/// </summary>
		public static void DebugException(Exception exception)
		{
			MessageBox.Show(exception.Message + "\n\n" + exception.StackTrace, "Excel Debug Exception");
		}
	}
}
