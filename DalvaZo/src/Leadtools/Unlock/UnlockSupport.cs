/*
 * Unlocks the LEADTOOLS features the program uses (annotations, codecs, PDF, OCR, document writers
 * and others) by passing a key string for each feature type to RasterSupport.Unlock. It also
 * offers a KernelExpired check that warns the user. Document's constructor calls Unlock before
 * starting the codecs, so the unlocks are in place before any image is loaded.
 */
using Leadtools.Codecs;
using Leadtools;
using Leadtools.Annotations;
using System.Windows.Forms;

namespace Leadtools.Unlock
{
	public sealed class UnlockSupport
	{
		/////////////////////////////////////////////////////////////////////
		//Private constructor to stop parent  creating a instanses of  this class                                           
		private UnlockSupport()
		{
		}
		/////////////////////////////////////////////////////////////////////
		public static void Unlock(bool check) {
			// Each call enables one RasterSupportType with its own key string; a feature whose
			// call is removed is no longer unlocked by this method.
			RasterSupport.Unlock(RasterSupportType.Annotations, "UNLOCK_KEY_01");
			RasterSupport.Unlock(RasterSupportType.AnnotationsCore, "UNLOCK_KEY_02");
			RasterSupport.Unlock(RasterSupportType.AnnotationsInkObject, "UNLOCK_KEY_03");
			RasterSupport.Unlock(RasterSupportType.RasterEncoding, "UNLOCK_KEY_04");
			RasterSupport.Unlock(RasterSupportType.JP2RasterCodec, "UNLOCK_KEY_05");
			RasterSupport.Unlock(RasterSupportType.Pdf12Codec, "UNLOCK_KEY_06");
			RasterSupport.Unlock(RasterSupportType.Pdf12Raster, "UNLOCK_KEY_07");
			RasterSupport.Unlock(RasterSupportType.Pdf12, "UNLOCK_KEY_08");
			RasterSupport.Unlock(RasterSupportType.PdfAnnotations4, "UNLOCK_KEY_09");
			RasterSupport.Unlock(RasterSupportType.RasterDng, "UNLOCK_KEY_10");
			RasterSupport.Unlock(RasterSupportType.RasterEncodingHtml, "UNLOCK_KEY_11");
			RasterSupport.Unlock(RasterSupportType.RasterDocumentWriter, "UNLOCK_KEY_12");
			RasterSupport.Unlock(RasterSupportType.RasterDocumentWriterHtml, "UNLOCK_KEY_13");
			RasterSupport.Unlock(RasterSupportType.RasterDocumentWriterPptx, "UNLOCK_KEY_14");
			RasterSupport.Unlock(RasterSupportType.RasterEncodingRtf, "UNLOCK_KEY_15");
			RasterSupport.Unlock(RasterSupportType.RasterDocumentWriterXlsx, "UNLOCK_KEY_16");
			RasterSupport.Unlock(RasterSupportType.RasterPdfDirectAccess, "UNLOCK_KEY_17");
			RasterSupport.Unlock(RasterSupportType.RasterDocumentWriterXps, "UNLOCK_KEY_18");
			RasterSupport.Unlock(RasterSupportType.Tiff, "UNLOCK_KEY_19");
			RasterSupport.Unlock(RasterSupportType.RasterDocumentRenderer, "UNLOCK_KEY_20");
			RasterSupport.Unlock(RasterSupportType.OcrEngine, "UNLOCK_KEY_21");
			RasterSupport.Unlock(RasterSupportType.OcrUltimate, "UNLOCK_KEY_22");
			RasterSupport.Unlock(RasterSupportType.PdfAnnotations9, "UNLOCK_KEY_23");
			RasterSupport.Unlock(RasterSupportType.RasterSvg, "UNLOCK_KEY_24");
			RasterSupport.Unlock(RasterSupportType.OcrEngineLanguage, "UNLOCK_KEY_25");
			RasterSupport.Unlock(RasterSupportType.RasterXps, "UNLOCK_KEY_26");
			RasterSupport.Unlock(RasterSupportType.RasterEmf, "UNLOCK_KEY_27");
			RasterSupport.Unlock(RasterSupportType.RasterEmfBuild, "UNLOCK_KEY_28");
			RasterSupport.Unlock(RasterSupportType.AnnotationsImageViewerObjects, "UNLOCK_KEY_29");
			RasterSupport.Unlock(RasterSupportType.RasterJbig2, "UNLOCK_KEY_30");
			RasterSupport.Unlock(RasterSupportType.PrintCore, "UNLOCK_KEY_31");
			RasterSupport.Unlock(RasterSupportType.AnnotationsInkObjectRecognition, "UNLOCK_KEY_03");
			RasterSupport.Unlock(RasterSupportType.PdfDocument, "UNLOCK_KEY_32");
		}
		/////////////////////////////////////////////////////////////////////
		public static bool KernelExpired
		{
			get
			{
				// Reading this property has a side effect: when the library kernel has expired, it
				// shows a modal message box and returns true only after the user dismisses it.
				if (RasterSupport.KernelExpired)
				{
					MessageBox.Show(null, "This library has expired.  Contact LEAD Technologies, Inc. at (704) 332-5532 to order a new version.", "LEADTOOLS for .NET 14.0 Evalutation Notice", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return true;
				}
				return false;
			}
		}
	}
}
