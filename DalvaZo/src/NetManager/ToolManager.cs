/*
 * Maps an annotation type's full name in the NetManager namespace to a fixed tool ID string. Every
 * listed name has its own ID, and a name not listed gives null.
 */
namespace NetManager
{
    public static class ToolManager
    {
         public static string GetToolID(string Data)
        {
            // Matching is exact and case-sensitive, so "NetManager.TextAnnotation" gives
            // "97ATA422" while "netmanager.textannotation" falls through to null.
            switch (Data)
            {
                case "NetManager.PenAnnotation":
                    return "97ATA420";
                case "NetManager.HighlighterAnnotation":
                    return "97ATA421";
                case "NetManager.TextAnnotation":
                    return "97ATA422";
                case "NetManager.LineAnnotation":
                    return "97ATA423";
                case "NetManager.RectangleAnnotation":
                    return "97ATA424";
                case "NetManager.OvalAnnotation":
                    return "97ATA425";
                case "NetManager.PolygonAnnotation":
                    return "97ATA426";
                case "NetManager.MarkerAnnotation":
                    return "97ATA427";
                case "NetManager.":
                    return "97ATA428";
                case "NetManager.MeasuringLineAnnotation":
                    return "97ATA429";
                case "NetManager.MeasuringPolygonAnnotation":
                    return "97ATA430";
            }
            // A null argument also reaches this line, because a switch on a null string matches no
            // case, so callers must handle a null ID.
            return null;
        }      
    }
}
