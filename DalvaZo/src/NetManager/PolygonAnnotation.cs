/*
 * Adds a point list to the shared tool fields. After the base fields, AppendToStream writes the
 * point count and the raw point bytes, and SetFromStream reads them back once the base reports
 * that tool fields follow. Points decodes the bytes into a new list on each access.
 */
using System.Collections.Generic;
using System.Drawing;

namespace NetManager
{
	public class PolygonAnnotation : AnnotationTool, IAnnotationTool
    {
        private const ushort CONNECT_THRESHOLD = 6;

        /// <summary>
        /// An incoming point count above this is stored as 300.
        /// </summary>
        private const ushort MAX_POLYPOINTS = 300;
        private byte[] m_Data = null;
        public uint NumPoints = 0;

        public List<Point> Points
        {
            get
            {
                List<Point> Points = new List<Point>();
                // Each point takes 8 bytes: X is the little-endian 16-bit value in bytes 0 and 1,
                // Y in bytes 4 and 5. For example, 10 01 00 00 2C 00 00 00 gives (272, 44). The
                // number of points comes from the byte length, not from NumPoints.
                for (int i = 0; i < m_Data.Length; i += 8)
                    Points.Add(new Point(m_Data[1 + i] * 256 + m_Data[0 + i], m_Data[5 + i] * 256 + m_Data[4 + i]));
                return Points;
            }
        }

        public bool AppendToStream(SodStream.SodStream sog)
        {
            base.AppendToStream(sog);
            sog.AppendNumber(FID_POLYNUMPOINTS, NumPoints);
            sog.AppendBinary(FID_POLYPOINTS, (uint)m_Data.Length, m_Data);
            return true;
        }

        public bool SetFromStream(SodStream.SodStream sog)
        {
            // Tool fields are read only when the base stopped at one; unknown ids are loaded and
            // ignored.
            if (base.SetFromStream(sog))
            {
                ushort key = 0;
                do
                {
                    key = GetNextToolField(sog);
                    if (key == 0) break;
                    switch (key)
                    {
                        case FID_POLYNUMPOINTS:
                            uint val = 0;
                            sog.GetNumber(ref val);
                            if (val <= MAX_POLYPOINTS)
                                NumPoints = val;
                            else
                                NumPoints = MAX_POLYPOINTS;
                            break;
                        case FID_POLYPOINTS:
                            byte[] openSetPoints = null;
                            sog.GetBinary(ref openSetPoints);
                            m_Data = openSetPoints;
                            break;
                    }
                } while (key > 0);
            }
            return false;
        }
    }

    /// <summary>
    /// Serialized like a polygon; MeasuringPolygonAnn adds the area measurement on top of it.
    /// </summary>
    public class MeasuringPolygonAnnotation : PolygonAnnotation, IAnnotationTool
    { }
}
