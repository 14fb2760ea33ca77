/*
 * Declares the highlighter tool as a PolygonAnnotation with nothing added, so it stores and
 * exposes its points the same way.
 */
namespace NetManager
{
	public class HighlighterAnnotation: PolygonAnnotation, IAnnotationTool 
	{ }
}
