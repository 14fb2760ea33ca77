/*
 * A LineAnnotation subtype with no added members; MeasuringLineAnn builds on it.
 */
namespace NetManager
{
   public class MeasuringLineAnnotation : LineAnnotation, IAnnotationTool
   {
      public MeasuringLineAnnotation()
      {
      }
   }
}
