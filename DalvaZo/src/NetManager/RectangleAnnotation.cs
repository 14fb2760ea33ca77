/*
 * Stores a selection area as raw point bytes after the shared tool fields, written and read under
 * FID_RECTINFO. SelectionArea decodes them with the same 8-bytes-per-point layout as
 * PolygonAnnotation, building a new list on each access.
 */
using System.Collections.Generic;
using System.Drawing;

namespace NetManager
{
	public class RectangleAnnotation: AnnotationTool, IAnnotationTool 
	{ 
		/// <summary>
		/// This id has the same value as FID_POLYNUMPOINTS and lies in the CAT_XXX category, which
		/// is what makes the base reader stop and hand over.
		/// </summary>
		private const ushort FID_RECTINFO = 32257;
		private byte[] m_Data = null;
		
		public List<Point> SelectionArea
		{
			get 
			{
                List<Point> Pnts = new List<Point>();
				for (int i = 0; i < m_Data.Length; i += 8) 
				{
						Pnts.Add(new Point(m_Data[1 + i]*256+m_Data[0 + i], m_Data[5 + i]*256+m_Data[4 + i]));
				}				
				return Pnts;
			}
		}

		public bool AppendToStream(SodStream.SodStream sog)
		{
			base.AppendToStream(sog);
			sog.AppendBinary(FID_RECTINFO, (uint)m_Data.Length, m_Data);
			return true;
		}

		public bool SetFromStream(SodStream.SodStream sog)
		{
			if (base.SetFromStream(sog))
			{
                ushort key = 0;
				do 
				{
                    key = GetNextToolField(sog);
                    if (key == 0) break;
                    switch (key) 
					{
					// Any other tool field is loaded by GetNextToolField and then ignored, because
					// this switch has no other cases.
					case FID_RECTINFO:
						byte[] openSetPoints = null;
						sog.GetBinary(ref openSetPoints); 
						m_Data = openSetPoints;
						break;
					} 
				}while (key > 0);
			}
			return false;
		}
	}
}
