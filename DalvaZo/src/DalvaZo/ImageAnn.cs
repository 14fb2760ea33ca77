using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using SodStream;
using Leadtools.Annotations;
using Leadtools;
using NetManager;
using System.Collections.Generic;
using System.Windows.Forms;
using Leadtools.WinForms;


namespace DalvaZo
{
	public class ImageAnn
	{
	#region Public Methods
		#region Construction
		public ImageAnn ()
		{
		}

		#endregion

		#region Annotations
		public bool ReadInAnnotations(List<AnnotationTool> annotationList, string file)
		{
			SodStream.SodStream sog = new SodStream.SodStream();
			// ReadFromFile returns 0 on success; any other result ends the read at once with
			// false.
			if (sog != null && 0 == sog.ReadFromFile(file))
			{
				// A field id of 0 marks the end of the stream and ends the loop below.
				ushort nfid = 0;
				do
				{
					// A nonzero result from GoToNextField stops the read with false, and
					// annotations already added stay in the list.
					if (sog.GoToNextField(ref nfid) != 0)
						return false;
					if (nfid > 0)
					{
						sog.LoadFieldData();
						// Ids 1, 257 (1 | CAT_DOC) and 513 (1 | CAT_OBJ) are handled the same way.
						// Other field ids are loaded and then ignored.
						switch (nfid)
						{
							case SOD_BLOCKBEGIN:
								{
									ushort bt = 0;
									sog.GetBlockType(ref bt);
									// Only object blocks hold annotations; every other block is
									// skipped whole so the next field lines up.
									if (bt == CAT_OBJ)
										GetSingleDocumentObject(sog, ref annotationList);
									else sog.SkipBlock();
								}
								break;
							case SOD_BLOCKBEGIN | CAT_DOC:
								{
									ushort bt = 0;
									sog.GetBlockType(ref bt);
									if (bt == CAT_OBJ)
										GetSingleDocumentObject(sog, ref annotationList);
									else sog.SkipBlock();
								}
								break;
							case SOD_BLOCKBEGIN | CAT_OBJ:
								{
									ushort bt = 0;
									sog.GetBlockType(ref bt);
									if (bt == CAT_OBJ)
										GetSingleDocumentObject(sog, ref annotationList);
									else sog.SkipBlock();
								}
								break;
						}
					}
				}
				while (nfid > 0);
				sog.Close();
				return true;
			}
			return false;
		}
		#endregion
		#region Plugin Management
		/// <summary>
		/// Returns null for unknown ids, for "tPan" and "tCalibrateTool", and for mapped names with
		/// no case here, such as "tPointingLine". A null id matches no case.
		/// </summary>
		private object CreateTool(string tool)
		{
			object the_ann_object = null;
			try
			{
				switch (GetToolIdMap(tool))
				{
					case "tLine":
						return new LineAnn();
                    case "tOval":
                        return new OvalAnn();
                    case "tRectangle":
                        return new RectangleAnn();
                    case "tSelector":
                        return new SelectAnn();
                    case "tPolygon":
                        return new PolygonAnn();
                    case "tPen":
                        return new PenAnn();
                    case "tHighlighter":
                        return new HighlighterAnn();
                    case "tText":
                        return new TextAnn();
                    case "tPan":
						break;
                    case "tMeasuringLine":
                        // Measuring tools need Doc to be set first. If it is null, the thrown
                        // exception is caught below and null is returned.
                        return new MeasuringLineAnn(new AnnDocument(Doc.pxpermm, Doc.pypermm, Doc.mag_power));
                    case "tMeasuringPolygon":
                        return new MeasuringPolygonAnn(new AnnDocument(Doc.pxpermm, Doc.pypermm, Doc.mag_power));
                    case "tCalibrateTool":
						break;
					case "tMarker":
						return new MarkerAnno();
				}
			}
			catch (SystemException e)
			{
				System.Diagnostics.Trace.Write(e.ToString());
			}
			catch (System.Exception e)
			{
				System.Diagnostics.Trace.Write(e.ToString());
				the_ann_object = null;
			}
			return the_ann_object;
		}

		/// <summary>
		/// Compares two annotation tool ids (global ids)
		/// </summary>
		/// <returns>Returns True if the annotation tool exists with the same id</returns>
		private bool ExistsID(List<AnnotationTool> AnnotationList, string GlobalId)
		{
			// Linear scan over the list; the first match wins.
			foreach(AnnotationTool at in AnnotationList)
			{
				if ( at.GlobalId == GlobalId)
				{
					return true;
				}
			}
			return false;
		}

		#endregion
		#region Document IO
		/// <summary>
		/// Builds a list for each loaded annotation
		/// </summary>
		private void GetSingleDocumentObject(SodStream.SodStream sog, ref List<AnnotationTool> annotationList)
		{
			// An object block must start with its type field (11 | CAT_OBJ = 0x20B).
			ushort cat = 0;
			if (sog.GoToNextField(ref cat) == 0)
			{
				// The field is pushed back so the next reader still sees it.
				if (cat != FID_OBJ_TYPE)
					sog.UngetFieldId();   // We are just passing this.
				else
				{
					sog.LoadFieldData();
					string ann = "";
					sog.GetStringNew(ref ann);
					// The stored string is a tool id, mapped by GetToolIdMap. Unknown types yield
					// null and are dropped.
					object anno = CreateTool(ann);
					if (anno != null)
					{
						IAnnotationTool  iat = (IAnnotationTool)anno;
						if (iat != null)
						{
							// The object is added whatever SetFromStream returns.
							iat.SetFromStream(sog);
							annotationList.Add((AnnotationTool)anno);
						}
					}
				}
			}
		}


		#endregion
		#region Misc
		/// <summary>
		/// Returns null for any id not listed. Callers treat that as an unsupported tool.
		/// </summary>
		public string GetToolIdMap(string Id)
		{
			switch (Id)
			{
				case "97ATA420": return "tPen";
				case "97ATA421": return "tHighlighter";
				case "97ATA422": return "tText";
				case "97ATA423": return "tLine";
				case "97ATA424": return "tRectangle";
				case "97ATA425": return "tOval";
				case "97ATA426": return "tPolygon";
				case "97ATA427": return "tMarker";
				case "97ATA428": return "tPointingLine";
				case "97ATA429": return "tMeasuringLine";
				case "97ATA430": return "tMeasuringPolygon";
			}
			return null;
		}
		#endregion
		#endregion


		const ushort CAT_FID = (0);  // Field ID for enumerating fields only
		const ushort CAT_DOC = (0x100);   // Key field for enumerating Document fields only.
		const ushort CAT_OBJ = (0x200);   // Key field for enumerating Document Object fields only.
		const ushort CAT_STE = (0x300);   // Key field for enumerating Steno Index fields only.
		const ushort CAT_FLD = (0x400);   // Key field for enumerating Folder Object fields only.
		const ushort CAT_COM = (0x600);	// Key field for Complex inheritance objects.
		const ushort CAT_EXT = (0x800);   // Extended Key area passed specialty items.
		const ushort CAT_SYS = (0x700);	// Passed items in the system category
		const ushort CAT_USR = (0x500);	// Passed items in the User category
		const ushort CAT_ANN = (0xB00);
		const ushort CAT_DEF = (0x900);
		const ushort CAT_MED = (0xA00);
		const ushort CAT_STA = (0xC00);   // Stack section
		const ushort CAT_SOF = (0xD00);   // Start of File section

		const ushort CAT_XXX = (0x7E00);		// Not to be used.

		/* SOD control Tags */
		const ushort SOD_ENDOFSTREAM = 0;
		const ushort SOD_BLOCKBEGIN = 1;     //This is changed on write.
		const ushort SOD_BLOCKEND = 2;       //Not used, see the SOD_INDEX.

		/* Document Field Definitions */
		const ushort FID_ANNOTATIONFILE = (0x7E01);

		/* Document Field Definitions */
		const int FID_DOC_DOC_ID = (1 | CAT_DOC);

		/* Object Field Definitions */
		const ushort FID_OBJ_OBJ_ID = (2 | CAT_OBJ);
		/// <summary>
		/// Each field id is the field index ORed into its category's high byte, e.g. 3 | 0x200 =
		/// 0x203.
		/// </summary>
		const ushort FID_OBJ_FLD_ID = (3 | CAT_OBJ);
		const ushort FID_OBJ_DOC_ID = (4 | CAT_OBJ);
		const ushort FID_OBJ_STE_ID = (5 | CAT_OBJ);
		const ushort FID_OBJ_USR_LG = (6 | CAT_OBJ);
		const ushort FID_OBJ_LABEL = (7 | CAT_OBJ);
		const ushort FID_OBJ_CREATEDATE = (8 | CAT_OBJ);
		const ushort FID_OBJ_CREATETIME = (9 | CAT_OBJ);
		const ushort FID_OBJ_DATA = (10 | CAT_OBJ);
		const ushort FID_OBJ_TYPE = (11 | CAT_OBJ);
		const ushort FID_OBJ_SESSION = (12 | CAT_OBJ);

		const ushort FID_OBJFILENAME = (13 | CAT_OBJ);
		const ushort FID_OBJRELPATH = (14 | CAT_OBJ);
		const ushort FID_OBJCOLOR = (15 | CAT_OBJ);
		const ushort FID_OBJPENWIDTH = (16 | CAT_OBJ);
		const ushort FID_OBJFONT = (17 | CAT_OBJ);
		const ushort FID_OBJSELSTATUS = (18 | CAT_OBJ);
		const ushort FID_OBJFILEDATA = (19 | CAT_OBJ);
		const ushort FID_OBJLINKEDFILE = (20 | CAT_OBJ);

		const ushort FID_OBJ_USR_ID = (21 | CAT_OBJ);
		const ushort FID_OBJ_USR_NM = (22 | CAT_OBJ);
		const ushort FID_OBJ_DATAGROUP = (23 | CAT_OBJ);
		const ushort FID_OBJ_STE_NM = (24 | CAT_OBJ);

		const ushort FID_OBJCOUNT = (1 | CAT_OBJ);	// Sum of objects saved in this total time. 

		const string ANNFILE_EXTENSION = "SOA";

		public cDoc Doc;  // Doc has-a 

	}
}
