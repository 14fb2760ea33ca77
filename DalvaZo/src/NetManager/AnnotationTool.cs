/*
 * Holds the settings shared by every annotation tool and moves them to and from a SodStream field
 * stream. AppendToStream writes the type id, identity strings, pen width, color, raw font bytes
 * and a zero selection status. SetFromStream reads those fields back until it meets a field in the
 * CAT_XXX category; it pushes that field back and returns true, so a subclass can read its own
 * fields through GetNextToolField. The Font property rebuilds a System.Drawing font from the
 * stored LOGFONT bytes.
 */
using System;
using System.Text;
using System.Drawing;
using SodStream;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms.Design;

namespace NetManager
{
	public class AnnotationTool 
	{
        public Color Color;
        public string GlobalId;
        /// <summary>
        /// Raw Win32 LOGFONT bytes as read from the stream; Font decodes them, and AppendToStream
        /// writes them back unchanged.
        /// </summary>
        private byte[] LogFont;
		public uint PenWidth;
        public string SiteId;
        public string SiteNm;
        public string DatagroupId;
        public string UserId;
        
        /// <summary>
        /// The high-byte category for tool-specific fields: 32256 is 0x7E00, so ids such as
        /// FID_POLYNUMPOINTS (0x7E01) fall in it.
        /// </summary>
        public const ushort CAT_XXX = 32256;
        private const ushort CAT_OBJ = 512;
        private const ushort FID_ANNOTATIONFILE = 32257;
        private const ushort FID_OBJ_DOC_ID = 516;
        private const ushort FID_OBJ_FLD_ID = 515;
        private const ushort FID_OBJ_OBJ_ID = 514;
        private const ushort FID_OBJ_USR_LG = 518;
        private const ushort FID_OBJ_STE_ID = 517;
        private const ushort FID_OBJ_STE_NM = 536;
        private const ushort FID_OBJ_DATAGROUP = 535;
        private const ushort FID_OBJ_USR_NM = 534;
        private const ushort FID_OBJ_USR_ID = 533;
        private const ushort FID_OBJ_TYPE = 523;
        private const ushort FID_OBJ_DATA = 522;
        private const ushort FID_OBJ_LABEL = 519;
        private const ushort FID_OBJ_CREATEDATE = 520;
        private const ushort FID_OBJ_CREATETIME = 521;
        private const ushort FID_OBJ_SESSION = 524;
        private const ushort FID_OBJCOUNT = 513;
        private const ushort FID_OBJFILENAME = 525;
        private const ushort FID_OBJRELPATH = 526;
        private const ushort FID_OBJLINKEDFILE = 532;
        private const ushort FID_OBJCOLOR = 527;
        private const ushort FID_OBJPENWIDTH = 528;
        private const ushort FID_OBJFONT = 529;
        private const ushort FID_OBJSELSTATUS = 530;
        private const ushort FID_OBJFILEDATA = 531;
        public const ushort FID_POLYNUMPOINTS = 32257;
        public const ushort FID_POLYPOINTS = 32258;
        private const ushort SOD_BLOCKBEGIN = 1;
        private const ushort SOD_BLOCKEND = 2;
        private const ushort SOD_ENDOFSTREAM = 0;
		
		
		public Font Font 
		{
			get {
                LOGFONT LogFontD = new LOGFONT();

                // The offsets follow the LOGFONT layout: five 4-byte integers at 0 to 16, eight
                // single bytes at 20 to 27, then a single-byte face name from 28.
                LogFontD.lfHeight = GetInt(0);
                LogFontD.lfWidth = GetInt(4);
                LogFontD.lfEscapement = GetInt(8);
                LogFontD.lfOrientation = GetInt(12);
                LogFontD.lfWeight = GetInt(16);
                LogFontD.lfItalic = LogFont[20];
                LogFontD.lfUnderline = LogFont[21];
                LogFontD.lfStrikeOut = LogFont[22];
                LogFontD.lfCharSet = LogFont[23];
                LogFontD.lfOutPrecision = LogFont[24];
                LogFontD.lfClipPrecision = LogFont[25];
                LogFontD.lfQuality = LogFont[26];
                LogFontD.lfPitchAndFamily = LogFont[27];
                LogFontD.lfFaceName = System.Text.Encoding.ASCII.GetString(LogFont, 28, LogFont.Length - 28).Trim();
                // The face name is cut at its first NUL, so the padding bytes after it are
                // dropped.
                LogFontD.lfFaceName = LogFontD.lfFaceName.Substring(0, LogFontD.lfFaceName.IndexOf('\0'));

                Font _font = null;
                try
                {
                    _font = Font.FromLogFont(LogFontD);
                }
                catch (Exception ex)
                {
                    Trace.Write(ex.ToString());
                }

                // If the LOGFONT cannot be turned into a font, a 12-point font is built from the
                // raw face-name bytes starting at offset 28.
                if (_font == null)
                {
                    int IHdr = 20;
                    _font = new Font(
                            System.Text.Encoding.ASCII.GetString(LogFont, IHdr + 8, LogFont.Length - (IHdr + 8)),
                        12
                    );
                }

                return _font;
			}
		}

		public string GetId()
		{
			return ToolManager.GetToolID(GetType().ToString());
		}

		protected void AppendToStream(SodStream.SodStream sog)
		{
			// SetFromStream reads back the fields written here, except FID_OBJ_TYPE and
			// FID_OBJSELSTATUS, which it loads and passes over.
			sog.AppendString(FID_OBJ_TYPE, GetId());
            sog.AppendString(FID_OBJ_STE_ID, SiteId);
            sog.AppendString(FID_OBJ_STE_NM, SiteNm);
            sog.AppendString(FID_OBJ_DATAGROUP, DatagroupId);
            sog.AppendString(FID_OBJ_USR_LG, UserId);
            sog.AppendString(FID_OBJ_OBJ_ID, GlobalId);

			sog.AppendNumber(FID_OBJPENWIDTH, PenWidth);
			// The color is written as a Win32 color value with red in the low byte; for example,
			// pure red becomes 0x000000FF.
			sog.AppendNumber(FID_OBJCOLOR, (uint)ColorTranslator.ToWin32(Color)); 

			sog.AppendBinary(FID_OBJFONT, (uint)LogFont.Length, LogFont); 
			sog.AppendNumber(FID_OBJSELSTATUS, 0); 
		}

		public bool SetFromStream(SodStream.SodStream sog)
		{
            ushort key = 0;
			do 
			{
				// A nonzero result means no further field could be read, which ends the loop the
				// same way end of stream does.
				if (0 != sog.GoToNextField(ref key))
					break; 
                if (key == SOD_ENDOFSTREAM)
                    break;
                // A field in the tool category ends the shared part: pushing it back lets the
                // subclass's next read see it, and true tells the subclass that tool fields
                // follow.
                if ((key & 0xFF00) == CAT_XXX) 
                {
                    sog.UngetFieldId(); 
                    return true;
                }
				// The field data is loaded before dispatch, so each case can read it with
				// GetStringNew, GetBinary or GetNumber.
				sog.LoadFieldData();
				switch (key) 
				{
				// Nested blocks are skipped whole; the end of this object's block returns false
				// with no tool fields read.
				case SOD_BLOCKBEGIN:
					sog.SkipBlock();
					break;

				case SOD_BLOCKEND:
					return false;

				case FID_OBJ_OBJ_ID:
                    {
                        string S = "";
                        sog.GetStringNew(ref S);
                        GlobalId = S;                        
                    }
					break;
				case FID_OBJ_DOC_ID:
                    break;
				case FID_OBJ_FLD_ID:
                    break;
				case FID_OBJ_STE_ID:
                    {
                        string S = "";
                        sog.GetStringNew(ref S);
                        SiteId = S;
                    }
					break;
				case FID_OBJ_USR_LG: 
                    {
                        string S = "";
                        sog.GetStringNew(ref S);
                        UserId = S;
                    }
					break;
				case FID_OBJ_STE_NM: 
                    {
                        string S = "";
                        sog.GetStringNew(ref S);
                        SiteNm = S;
                    }
					break;
				case FID_OBJ_DATAGROUP: 
                    {
                        string S = "";
                        sog.GetStringNew(ref S);
                        DatagroupId = S;
                    }
					break;
				case FID_OBJCOLOR:
					{
                        byte[] color = null;
						sog.GetBinary(ref color);
						// The first three bytes are taken as red, green and blue, with full alpha.
						Color = Color.FromArgb(color[0], color[1], color[2]);
					}
					break; 

				case FID_OBJPENWIDTH:
					{
						uint val = 0;
						sog.GetNumber(ref val);
						PenWidth = val;
					}
					break;
				case FID_OBJFONT:
					byte[] Buf = null;
					sog.GetBinary(ref Buf);
					LogFont = Buf;
					break; 

				// Unknown ids are ignored; continue re-tests the loop condition, and since key is
				// nonzero here, reading goes on.
				default: 
					continue;
				}

			} while (key > 0);
	
		return false;
	}

        /// <summary>
        /// Reads the next tool field for a subclass, with its data already loaded. It returns 0 to
        /// mean stop, whether from a read failure, end of stream or the end of this object's block.
        /// </summary>
        public ushort GetNextToolField(SodStream.SodStream sog)
        {
            ushort key = 0;
            if (0 != sog.GoToNextField(ref key))
                return 0;
            if (key == SOD_ENDOFSTREAM)
                return 0;
            sog.LoadFieldData();
            if (key == SOD_BLOCKEND) 
                return 0; // end of this tool
            return key;
        }

		/// <summary>
		/// Copies four LogFont bytes starting at Index into an int in the machine's byte order.
		/// </summary>
		private unsafe int GetInt(short Index)
		{
			int I;
			IntPtr pnt = new IntPtr(&I);
			System.Runtime.InteropServices.Marshal.Copy(LogFont, Index, pnt, 4);
		return I;
		}
	}
}
