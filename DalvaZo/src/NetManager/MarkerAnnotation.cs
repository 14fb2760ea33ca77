/*
 * Stores a marker tool's anchor and number, written to a SodStream after the base fields as a
 * binary point buffer and a number. SetFromStream decodes Ancor from the buffer as soon as it is
 * read, using bytes 0-1 for X and 4-5 for Y with the low byte first, and always returns false.
 */
using System.Drawing;

namespace NetManager
{
   public class MarkerAnnotation : AnnotationTool, IAnnotationTool
   {
      private const ushort FID_MARKERNUM = 32258;
      private const ushort FID_MARKERP = 32257;

      /// <summary>
      /// Assigning Ancor directly does not change m_Ancor, which is what AppendToStream writes.
      /// </summary>
      public System.Drawing.Point Ancor;
      private byte[] m_Ancor;
      public uint Num;

      public MarkerAnnotation()
      {
      }

      public bool AppendToStream(SodStream.SodStream sog)
      {
         base.AppendToStream(sog);
         sog.AppendBinary(FID_MARKERP, (uint)m_Ancor.Length, m_Ancor);
         sog.AppendNumber(FID_MARKERNUM, Num);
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

               switch (fieldId)
               {
               case FID_MARKERP:
                  byte[] data = null;
                  sog.GetBinary(ref data);
                  m_Ancor = data;
                  Ancor = new System.Drawing.Point(m_Ancor[1] * 256 + m_Ancor[0], m_Ancor[5] * 256 + m_Ancor[4]);
                  break;
               case FID_MARKERNUM:
                  sog.GetNumber(ref Num);
                  break;
               }
            } while (fieldId > 0);
         }
         return false;
      }
   }
}
