/*
 * Writes and reads a text annotation as the base annotation fields followed by a raw position
 * block and its string, and decodes an anchor point from that block.
 */
using SodStream;
using System.Drawing;

namespace NetManager
{
	#region TextAnnotation
	public class TextAnnotation : AnnotationTool, IAnnotationTool
	{
		public bool AppendToStream(SodStream.SodStream sog)
		{
			base.AppendToStream(sog);
			sog.AppendBinary(FID_TEXTP, (uint)m_Data.Length, m_Data);
			sog.AppendString(FID_TEXTSTR, this.TextString);
			return true;
		}
		public bool SetFromStream(SodStream.SodStream sog)
		{
			if (base.SetFromStream(sog))
			{
				ushort fid = 0;
				do
				{
					// Fields are read until a zero field id ends the object.
					fid = GetNextToolField(sog);   // Sets any unassigned members
					if (fid == 0) break;
					switch (fid)
					{
						case FID_TEXTP:
							{
								byte[] ba = null;
								sog.GetBinary(ref ba);
								m_Data = ba;
							}
							break;
						case FID_TEXTSTR:
							{
								string str = "";
								sog.GetStringNew(ref str);
								this.TextString = str;
							}
							break;
					}
				}
				while (fid > 0);
			}

			return false;
		}

		public Point Ancor
		{
			// Each coordinate is a little-endian 16-bit value: bytes 0 and 1 give X, bytes 4 and 5
			// give Y; bytes 0x10, 0x02 give X = 2 * 256 + 16 = 528.
			get { return new Point(m_Data[1] * 256 + m_Data[0], m_Data[5] * 256 + m_Data[4]); }
		}

		private const ushort FID_TEXTP = 32257;
		private const ushort FID_TEXTSTR = 32258;

		private byte[] m_Data;
		public string TextString;
	}	
	#endregion
}
