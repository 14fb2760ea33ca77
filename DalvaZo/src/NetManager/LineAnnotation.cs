/*
 * Holds a line tool's two end points as raw byte buffers and moves them to and from a SodStream
 * under FID_LINEP1 and FID_LINEP2, after the base AnnotationTool fields. SetFromStream reads tool
 * fields in any order until GetNextToolField returns 0 and ignores other IDs. It returns false on
 * every path.
 */
using System.Drawing;

namespace NetManager
{
   public class LineAnnotation : AnnotationTool, IAnnotationTool
   {
      private const ushort FID_LINEP1 = 32257;
      private const ushort FID_LINEP2 = 32258;

      private byte[] m_Ancor;
      private byte[] m_EndPt;

      public LineAnnotation()
      {
      }

      public bool AppendToStream(SodStream.SodStream sog)
      {
         base.AppendToStream(sog);
         // Both buffers must already be loaded, because their Length is read here.
         sog.AppendBinary(FID_LINEP1, (uint)m_Ancor.Length, m_Ancor);
         sog.AppendBinary(FID_LINEP2, (uint)m_EndPt.Length, m_EndPt);
         return true;
      }

      public bool SetFromStream(SodStream.SodStream sog)
      {
         if (base.SetFromStream(sog))
         {
            ushort fieldId = 0;
            do
            {
               fieldId = GetNextToolField(sog);
               if (fieldId == 0)
               {
                  break;
               }

               byte[] data;
               switch (fieldId)
               {
               case FID_LINEP1:
                  data = null;
                  sog.GetBinary(ref data);
                  m_Ancor = data;
                  break;
               case FID_LINEP2:
                  data = null;
                  sog.GetBinary(ref data);
                  m_EndPt = data;
                  break;
               }
            } while (fieldId > 0);
         }
         return false;
      }

      public System.Drawing.Point Ancor
      {
         get
         {
            // X comes from bytes 0-1 and Y from bytes 4-5, low byte first; other bytes are not
            // read. Example: {44,1,0,0,100,0} gives (300,100).
            return new System.Drawing.Point(m_Ancor[1] * 256 + m_Ancor[0], m_Ancor[5] * 256 + m_Ancor[4]);
         }
      }

      public System.Drawing.Point EndPt
      {
         get
         {
            return new System.Drawing.Point(m_EndPt[1] * 256 + m_EndPt[0], m_EndPt[5] * 256 + m_EndPt[4]);
         }
      }
   }
}
