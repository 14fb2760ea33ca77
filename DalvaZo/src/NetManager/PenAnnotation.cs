/*
 * A PolygonAnnotation subtype with no added members, used as PenAnn's base.
 */
namespace NetManager
{
   public class PenAnnotation : PolygonAnnotation, IAnnotationTool
   {
      public PenAnnotation()
      {
      }
   }
}
