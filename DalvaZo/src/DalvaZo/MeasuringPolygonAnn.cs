/*
 * Draws a measuring polygon and its area label into a LEADTOOLS annotation container. Bind copies
 * the stored points into a closed, lightly filled polygon and runs a scan-line fill to count the
 * enclosed pixels into PolygonSize. It then converts that count to square millimetres with the
 * AnnDocument scale and adds a text label beside the last point. The scan-line code shares fields:
 * LoadTable fills the edge arrays through InsertEdge, then CalculateSize walks scan lines from the
 * largest y downward and FillScanLine adds up each line's spans.
 */
using System.Collections.Generic;
using NetManager;
using System.Drawing;
using Leadtools.Annotations;

namespace DalvaZo
{
    public class MeasuringPolygonAnn : MeasuringPolygonAnnotation, IAnnTool
    {
        
        private AnnDocument aDoc;

        public MeasuringPolygonAnn(AnnDocument aDoc)
        {
            this.aDoc = aDoc;
        }
        
        public bool Bind(ref Leadtools.Annotations.AnnContainer container)
        {
            double totalSurfaceSize;
            AnnPolygonObject polygon = new AnnPolygonObject();
            // The label is anchored at the last point; with an empty point list this index is out
            // of range and Bind throws before adding anything.
            Point textPoint = Points[Points.Count - 1];
            foreach (System.Drawing.Point point in Points)
            {
                polygon.Points.Add(new AnnPoint(point));
            }
            
            // The outline is fully opaque while the fill uses alpha 20 of 255, so the image stays
            // visible under the polygon.
            polygon.Pen = new AnnPen(Color.FromArgb(255, Color), new AnnLength(1f, AnnUnit.Pixel));
            polygon.Brush = new AnnSolidBrush(Color.FromArgb(20, Color));
            polygon.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
            polygon.Closed = true;
            container.Objects.Add(polygon);

            // The vertex count passed is one less than the point count, so the last stored point
            // is not a vertex in the area. Because CalculateSize also refuses fewer than three
            // vertices, fewer than four points give an area of 0.
            if ((Points.Count >= 2) && (CalculateSize(Points.Count - 1, Points)))
            {
                // Example: PolygonSize 40000 with 10 px/mm on both axes and Mag_power 2 gives
                // 40000 / (20 * 20) = 100 sq mm.
                double xPerMu = aDoc.PixelsXPerMM * aDoc.Mag_power;
                double yPerMu = aDoc.PixelsYPerMM * aDoc.Mag_power;
                // A zero scale or a zero Mag_power would divide by zero, so the area is reported
                // as 0 instead.
                if ((xPerMu == 0) || (yPerMu == 0))
                {
                    totalSurfaceSize = 0;
                }
                else
                {
                    totalSurfaceSize = PolygonSize / (xPerMu * yPerMu);
                }
            }
            else
            {
                totalSurfaceSize = 0;
            }

            AnnTextObject text = new AnnTextObject();
            text.Pen = null;
            // The format keeps at most two decimals and drops a bare decimal point, so 100 prints
            // as 100 and 12.3456 as 12.35.
            text.Text = totalSurfaceSize.ToString("###0.##") + " sq mm";
            text.TextColor = Color.FromArgb(255, Color);
            text.Brush = null;
            text.Font = new AnnFont(Font.FontFamily, new AnnLength(Font.Size, AnnUnit.Pixel), Font.Style);
            text.EdgeMargin = AnnLength.Empty;
            text.Alignment = StringAlignment.Near;
            text.LineAlignment = StringAlignment.Near;
            text.TextRotate = 0;
            // The text starts 7 pixels right of and below the last point, and uses the whole
            // container size as its box.
            text.Bounds = new AnnRectangle(textPoint.X + 7, textPoint.Y + 7, container.Bounds.Width, container.Bounds.Height, AnnUnit.Pixel);
            container.Objects.Add(text);

            return true;
        }
  
       
        #region Calculate polygon size
        /// <summary>
        /// One edge record: ymin is the y where the edge ends, x is its crossing on the current
        /// scan line, and dx is the change in x for each one-step drop in y.
        /// </summary>
        private struct TEdgeType
        {
            public double ymin;
            public double dx;
            public double x;
        }

        /// <summary>
        /// The edge table is 1-based and kept sorted by ymax descending by InsertEdge; slot 0 of ed
        /// serves as a sentinel while sorting.
        /// </summary>
        private double[] ymax;
        private TEdgeType[] ed;
        private double xstart, ystart, xend, yend;
        /// <summary>
        /// The pixel count added up by FillScanLine; CalculateSize resets it on each call.
        /// </summary>
        private long PolygonSize;
        
        private bool CalculateSize(int number_vertices, List<Point> points)
        {
            int number_entered_edges;
            int i, j;
            int left_most_edge, right_most_edge;
            int max_x;
            double x;
            double dx;
            double ymin;
            PolygonSize = 0;
            if (number_vertices < 3) return false;

            number_entered_edges = LoadTable(number_vertices, points);

            // The active edges are the range left_most_edge to right_most_edge; starting with
            // right below left means the range is empty.
            left_most_edge = 1;
            right_most_edge = 0;

            // max_x holds the current scan line's y; it starts one above the highest edge top and
            // drops by one at the start of each pass.
            max_x = (int)ymax[1] + 1;

            while (left_most_edge < number_entered_edges)
            {
                max_x = max_x - 1;
                j = left_most_edge;
                while (j <= right_most_edge)
                {
                    // An edge whose ymin lies above this scan line has ended; the entries to its
                    // left shift one slot right over it, and left_most_edge advances.
                    if (ed[j].ymin > max_x)
                    {
                        left_most_edge = left_most_edge + 1;
                        i = j;
                        while (i >= left_most_edge)
                        {
                            ed[i].ymin = ed[i - 1].ymin;
                            ed[i].x = ed[i - 1].x;
                            ed[i].dx = ed[i - 1].dx;
                            i = i - 1;
                        }
                    }
                    j = j + 1;
                }
                j = left_most_edge;
                while (j <= right_most_edge)
                {
                    // Still-active edges step down one line before new edges join, because a new
                    // edge's x is already set for this line.
                    ed[j].x = ed[j].x + ed[j].dx;
                    j = j + 1;
                }

                while ((right_most_edge < number_entered_edges) &&
                 (ymax[right_most_edge + 1] > max_x))
                    right_most_edge = right_most_edge + 1;

                // The sentinel lies far left of any coordinate, so the insertion sort below stops
                // without a bounds check.
                ed[left_most_edge - 1].x = -30000;
                for (i = left_most_edge + 1; i <= right_most_edge; i++)
                {
                    x = ed[i].x;
                    dx = ed[i].dx;
                    ymin = ed[i].ymin;
                    j = i - 1;
                    while (ed[j].x > x)
                    {
                        ed[j + 1].x = ed[j].x;
                        ed[j + 1].dx = ed[j].dx;
                        ed[j + 1].ymin = ed[j].ymin;
                        j = j - 1;
                    }
                    ed[j + 1].x = x;
                    ed[j + 1].dx = dx;
                    ed[j + 1].ymin = ymin;
                }

                FillScanLine(max_x, left_most_edge, right_most_edge);
            }
            return true;
        }

        void FillScanLine(int scan, int left_most_edge, int right_most_edge)
        {
            TEdgeType ed1_tmp = new TEdgeType();
            ed1_tmp.x = 0;
            int halfOfPairs, iPair;

            // Sorted edges are paired first with second, third with fourth; an odd leftover edge
            // is dropped by the shift.
            halfOfPairs = (right_most_edge - left_most_edge + 1) >> 1;

            for (iPair = 1; iPair <= halfOfPairs; iPair++)
            {
                ed1_tmp = ed[left_most_edge + 2 * iPair - 2];
                // Each span width is truncated to a whole number before it is added.
                PolygonSize += (long)(ed[left_most_edge + 2 * iPair - 1].x - ed1_tmp.x);
            }
        }

        void InsertEdge(int number_entered_edges)
        {
            int i;
            double ept_temp;

            i = number_entered_edges;
            // ymax is the higher endpoint; the new edge slides past entries with a smaller ymax,
            // which keeps the table sorted.
            if (ystart > yend) ept_temp = ystart; else ept_temp = yend;
            while ((i != 1) && (ymax[i - 1] < ept_temp))
            {
                ymax[i] = ymax[i - 1];
                ed[i].ymin = ed[i - 1].ymin;
                ed[i].x = ed[i - 1].x;
                ed[i].dx = ed[i - 1].dx;
                i = i - 1;
            }

            ymax[i] = ept_temp;
            ed[i].dx = -(xend - xstart) / (yend - ystart);
            // x starts at the upper endpoint plus half a step, because ymax sits 0.5 above the
            // integer scan line it first crosses.
            if (ept_temp == ystart)
            {
                ed[i].ymin = yend;
                ed[i].x = xstart + ed[i].dx / 2.0;
            }
            else
            {
                ed[i].ymin = ystart;
                ed[i].x = xend + ed[i].dx / 2.0;
            }
        }

        int LoadTable(int number_vertices, List<Point> points)
        {
            int number_entered_edges;
            int i;

            ed = new TEdgeType[number_vertices + 10];
            ymax = new double[number_vertices + 10];

            xstart = (int)points[number_vertices - 1].X;
            // Every y is shifted by 0.5 so that no vertex lies exactly on an integer scan line,
            // and starting from the last vertex makes the first edge the closing one.
            ystart = (int)points[number_vertices - 1].Y + 0.5;

            number_entered_edges = 0;
            for (i = 0; i < number_vertices; i++)
            {
                xend = (int)points[i].X;
                yend = (int)points[i].Y + 0.5;

                // A horizontal edge never crosses a scan line and would make InsertEdge divide by
                // zero, so it is skipped.
                if (ystart == yend)
                {
                    xstart = xend;
                    continue;
                }
                number_entered_edges = number_entered_edges + 1;
                InsertEdge(number_entered_edges);
                ystart = yend;
                xstart = xend;
            }
            return number_entered_edges;
        }


        #endregion
    }



}
