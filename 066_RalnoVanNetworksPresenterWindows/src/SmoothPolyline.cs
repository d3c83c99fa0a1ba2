/*
 * Draws a smooth curve through a list of points as a WPF shape. Setting Points triggers
 * OnPointsChanged, which rebuilds the cached path with BuildSmoothPath and asks the shape to
 * re-measure and redraw; DefiningGeometry then hands that path to the renderer. BuildSmoothPath
 * walks neighbouring points and has Create fill one polyline segment with sampled points of a
 * cubic between each consecutive pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

sealed class SmoothPolyline : Shape
{
    public static readonly DependencyProperty PointsDependencyProperty = Polyline.PointsProperty.AddOwner(typeof(SmoothPolyline), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(SmoothPolyline.OnPointsChanged)));
    private PathGeometry _PathGeometry;
    protected override Geometry DefiningGeometry
    {
        get
        {
            // BuildSmoothPath gives null for a null or empty list, so an empty geometry is drawn
            // instead.
            return this.ItsPathGeometry ?? Geometry.Empty;
        }
    }

    public PointCollection Points
    {
        get
        {
            return (PointCollection)this.GetValue(SmoothPolyline.PointsDependencyProperty);
        }
        set
        {
            this.SetValue(SmoothPolyline.PointsDependencyProperty, value);
        }
    }

    private PathGeometry ItsPathGeometry
    {
        get
        {
            return this._PathGeometry;
        }
        set
        {
            this._PathGeometry = value;
        }
    }

    public static PathGeometry BuildSmoothPath(IList<Point> points)
    {
        if (points != null && points.Count >= 1)
        {
            PolyLineSegment segment = new PolyLineSegment();
            PathFigure pathFigure = new PathFigure();
            pathFigure.StartPoint = points[0];
            pathFigure.Segments.Add((PathSegment)segment);
            PathGeometry pathGeometry = new PathGeometry();
            pathGeometry.Figures.Add(pathFigure);
            // A single point yields a figure with only its start point and no segment points.
            if (points.Count < 2)
                return pathGeometry;
            if (points.Count == 2)
            {
                Create(segment.Points, points[0], points[0], points[1], points[1]);
                return pathGeometry;
            }
            // The first and last points are repeated as the outer neighbours at the ends, so every
            // curve piece has four control points; for five points, index 0 uses 0,0,1,2, index 3
            // uses 2,3,4,4, and the last index adds nothing.
            for (int index = 0; index < points.Count; ++index)
            {
                if (index == 0)
                {
                    Create(segment.Points, points[0], points[0], points[1], points[2]);
                }
                else if (index == points.Count - 2)
                {
                    Create(segment.Points, points[index - 1], points[index], points[index + 1], points[index + 1]);
                }
                else if (index != points.Count - 1)
                {
                    Create(segment.Points, points[index - 1], points[index], points[index + 1], points[index + 2]);
                }
            }
            return pathGeometry;
        }
        return (PathGeometry)null;
    }

    private static void OnPointsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (!(d is SmoothPolyline Pline))
            return;
        Pline.ItsPathGeometry = BuildSmoothPath(Pline.Points);
        Pline.InvalidateMeasure();
        Pline.InvalidateVisual();
    }

    /// <summary>
    /// Samples a Hermite cubic from p1 to p2 whose tangents are p2 − p0 and p3 − p1, so
    /// neighbouring pieces meet with matching slope.
    /// </summary>
    private static void Create(ICollection<Point> pts, Point p0, Point p1, Point p2, Point p3)
    {
        double deltaX = p2.X - p0.X;
        double deltaY = p2.Y - p0.Y;
        double nextDeltaX = p3.X - p1.X;
        double nextDeltaY = p3.Y - p1.Y;
        double cubicX = deltaX + nextDeltaX + 2.0 * p1.X - 2.0 * p2.X;
        double cubicY = deltaY + nextDeltaY + 2.0 * p1.Y - 2.0 * p2.Y;
        double quadX = -2.0 * deltaX - nextDeltaX - 3.0 * p1.X + 3.0 * p2.X;
        double quadY = -2.0 * deltaY - nextDeltaY - 3.0 * p1.Y + 3.0 * p2.Y;
        double linearX = deltaX;
        double linearY = deltaY;
        double startX = p1.X;
        double startY = p1.Y;
        // One sample per 0.25 of Manhattan distance: p1 (0,0) to p2 (3,1) gives 16, so 15 points
        // are added with t from 1/15 to 1, ending on p2; pairs under 0.5 apart add none.
        int stepCount = (int)((Math.Abs(p1.X - p2.X) + Math.Abs(p1.Y - p2.Y)) / 0.25);
        int step = 1;
        while (step < stepCount)
        {
            double t = (double)step / (double)(stepCount - 1);
            Point point = new Point(cubicX * t * t * t + quadX * t * t + linearX * t + startX, cubicY * t * t * t + quadY * t * t + linearY * t + startY);
            pts.Add(point);
            ++step;
        }
    }
}
