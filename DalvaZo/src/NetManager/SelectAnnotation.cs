/*
 * Declares the select tool as a RectangleAnnotation with nothing added, so its stream format is
 * the rectangle's.
 */
namespace NetManager
{
	public class SelectAnnotation: RectangleAnnotation, IAnnotationTool 
	{ } 
}
