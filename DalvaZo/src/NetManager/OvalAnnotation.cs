/*
 * Holds an oval tool's Mode and two point buffers and moves them to and from a SodStream after the
 * base fields. Mode is written first under FID_OVALTYPE, followed by the points under FID_OVALP1
 * and FID_OVALP2. Reading loops over fields until ID 0, accepts them in any order, ignores other
 * IDs and always returns false. Ancor and EndPt decode X from bytes 0-1 and Y from bytes 4-5, low
 * byte first.
 */
using System.Drawing;

namespace NetManager
{
   public class OvalAnnotation : AnnotationTool, IAnnotationTool
   {
      private const ushort FID_OVALP1 = 32258;
      private const ushort FID_OVALP2 = 32259;
      private const ushort FID_OVALTYPE = 32257;

      private byte[] m_Ancor;
      private byte[] m_EndPt;

      /// <summary>
      /// Stays 0 when the stream has no FID_OVALTYPE field; OvalAnn uses it to pick how the two
      /// points form the ellipse box.
      /// </summary>
      public uint Mode = 0;

      public OvalAnnotation()
      {
      }

      public bool AppendToStream(SodStream.SodStream sog)
      {
         base.AppendToStream(sog);
         sog.AppendNumber(FID_OVALTYPE, Mode);
         sog.AppendBinary(FID_OVALP1, (uint)m_Ancor.Length, m_Ancor);
         sog.AppendBinary(FID_OVALP2, (uint)m_EndPt.Length, m_EndPt);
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
               case FID_OVALTYPE:
                  sog.GetNumber(ref Mode);
                  break;
               case FID_OVALP1:
                  data = null;
                  sog.GetBinary(ref data);
                  m_Ancor = data;
                  break;
               case FID_OVALP2:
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
