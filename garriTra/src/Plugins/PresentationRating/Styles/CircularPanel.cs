/*
 * Lays out its children evenly on a circle and draws a dial behind them: two rings, the Value
 * number in the centre and a gradient wedge pointing at RadarAngle. Changes to either property and
 * every arrange pass run Refresh, which arranges each child at its own angle. OnRender then draws
 * the decorations, using Width and Height for the centre, so Refresh must have given them a value
 * first. Angles are in degrees; because screen Y points down, positive angles turn clockwise from
 * the +X axis.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace garriTra.Plugins.PresentationRating.Styles
{
    public class CircularPanel : Panel
    {
        /// <summary>
        /// Changing Value or RadarAngle re-positions the children through Refresh, and the callbacks
        /// invalidate the visual so the drawing is redrawn.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register( nameof( Value ), typeof( int ), typeof( CircularPanel ), new PropertyMetadata( new PropertyChangedCallback( OnRefreshSet ) ) );
        /// <summary>
        /// A RadarAngle change runs the same Refresh-and-redraw path as Value, which moves the
        /// wedge drawn in OnRender.
        /// </summary>
        public static readonly DependencyProperty RadarAngleProperty = DependencyProperty.Register( nameof( RadarAngle ), typeof( int ), typeof( CircularPanel ), new PropertyMetadata( new PropertyChangedCallback( OnAngleChanged ) ) );

        /// <summary>
        /// Serves as the assumed child size when the radius is inset in GetCircularPoint, and as
        /// the fallback draw area in OnRender when RenderSize is empty.
        /// </summary>
        private readonly Size DefaultSize = new Size( 60, 60 );

        public CircularPanel()
        {
            Background = Brushes.Transparent;
            ClipToBounds = false;
        }

        [Category( "Circular Panel" )]
        public int Value
        {
            get => ( int ) GetValue( ValueProperty );
            set => SetValue( ValueProperty, value );
        }

        [Category( "Circular Panel" )]
        public int RadarAngle
        {
            get => ( int ) GetValue( RadarAngleProperty );
            set => SetValue( RadarAngleProperty, value );
        }

        private static void OnRefreshSet( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ( ( CircularPanel ) d ).Refresh();
            ( ( CircularPanel ) d ).InvalidateVisual();
        }

        private static void OnAngleChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ( ( CircularPanel ) d ).Refresh();
            ( ( CircularPanel ) d ).InvalidateVisual();
        }

        /// <summary>
        /// Each child gets the whole available size. The panel asks for the largest child's size
        /// only along an unbounded axis, and otherwise takes all the space offered.
        /// </summary>
        protected override Size MeasureOverride( Size availableSize )
        {
            Size size = new Size( 0, 0 );
            foreach ( UIElement item in Children )
            {
                item.Measure( availableSize );

                size.Width = Math.Max( size.Width, item.DesiredSize.Width );
                size.Height = Math.Max( size.Height, item.DesiredSize.Height );
            }

            size.Width = availableSize.Width.Equals( double.PositiveInfinity ) ? size.Width : availableSize.Width;
            size.Height = availableSize.Height.Equals( double.PositiveInfinity ) ? size.Height : availableSize.Height;
            return size;
        }

        protected override Size ArrangeOverride( Size finalSize )
        {
            // Children are placed by Refresh rather than by base.ArrangeOverride, which only
            // returns finalSize.
            InvalidateMeasure();
            Refresh();
            return base.ArrangeOverride( finalSize );
        }

        private void Refresh()
        {
            // GetCenter divides Width and Height, so an unset (NaN) size would give a NaN centre
            // and NaN child positions; 300 is used instead.
            if ( double.IsNaN( Width ) )
            {
                SetValue( WidthProperty, 300.0 );
            }

            if ( double.IsNaN( Height ) )
            {
                SetValue( HeightProperty, 300.0 );
            }

            int loop = 0;

            // With 4 children the slice is 90 degrees. Integer division truncates, so 7 children
            // get 51 degrees each.
            int slice = GetCenterAngle( Children.Count );

            foreach ( FrameworkElement item in Children )
            {
                // The -90 offset puts the first child at the top. For Width 300 and the 60-wide
                // DefaultSize, child 0 has angle -90, which becomes 270 and lands at (150, 30).
                Point p = GetCircularPoint( slice * loop, DefaultSize, -90 );
                // The child's desired size is centred on the computed point.
                item.Arrange( new Rect( p.X - item.DesiredSize.Width / 2, p.Y - item.DesiredSize.Height / 2, item.DesiredSize.Width, item.DesiredSize.Height ) );

                loop++;
            }
        }

        /// <summary>
        /// Fewer than two children gives a slice of 0, so a lone child sits at the first position.
        /// </summary>
        private int GetCenterAngle( int children = 0 )
        {
            if ( children < 2 )
            {
                return 0;
            }

            return 360 / children;
        }

        private Point GetCircularPoint( int current, Size itemSize, int decrGlobal = 0 )
        {
            // The angle is brought into the range 0 to 360. A sum of exactly 360 is left as is,
            // which gives the same point as 0.
            int d = current + decrGlobal;
            if ( d > 360 )
            {
                d %= 360;
            }

            if ( d < 0 )
            {
                d = 360 + d;
            }

            Point center = GetCenter();

            // The radius is the larger half-dimension minus half the item width, so items stay
            // inside the panel. For a 300x300 panel with 60-wide items the radius is 150 - 30 =
            // 120.
            double mid = new double[]
            {
                center.X, center.Y
            }.Max() - itemSize.Width / 2;

            double xpoint = center.X + mid * Math.Cos( ( d * Math.PI ) / 180 );
            double yPoint = center.Y + mid * Math.Sin( ( d * Math.PI ) / 180 );

            return new Point( xpoint, yPoint );
        }

        /// <summary>
        /// Unlike GetCircularPoint, the angle is used as given, with no wrapping and no inset.
        /// </summary>
        private Point GetCirclePoint( Point drecrAcum, double angle, double radius )
        {
            double xpoint = drecrAcum.X + radius * Math.Cos( angle * Math.PI / 180 );
            double yPoint = drecrAcum.Y + radius * Math.Sin( angle * Math.PI / 180 );

            return new Point( xpoint, yPoint );
        }

        private Point GetCenter()
        {
            return new Point( Width / 2, Height / 2 );
        }

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations that are directed by the layout system. The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
        /// </summary>
        /// <param name="dc">The drawing instructions for a specific element. This context is provided to the layout system.</param>
        protected override void OnRender( DrawingContext dc )
        {
            // When the panel has not been laid out yet, drawArea falls back to DefaultSize so the
            // ring radii below have a size to work from.
            Size drawArea = RenderSize;

            if ( drawArea.Height <= 0 || drawArea.Width <= 0 )
            {
                drawArea = DefaultSize;
            }

            Point center = GetCenter();
            Point start = new Point()
            {
                X = center.X - drawArea.Width / 2,
                Y = center.Y - drawArea.Height / 2
            };

            // The thin inner ring's radii are the centre minus half the draw area on each axis.
            dc.DrawEllipse( null, new Pen( Brushes.Gainsboro, 1 ), new Point( RenderSize.Width / 2, RenderSize.Height / 2 ), start.X, start.Y );

            start = new Point()
            {
                X = center.X - drawArea.Width * 1.5,
                Y = center.Y - drawArea.Height * 1.5
            };

            dc.DrawEllipse( null, new Pen( Brushes.Silver, 3 ), new Point( RenderSize.Width / 2, RenderSize.Height / 2 ), start.X, start.Y );

            // The number is formatted with the invariant culture, so its digits do not change with
            // the user's locale.
            FormattedText ft = new FormattedText( Value.ToString(), System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface( new FontFamily( "Sitka Text" ), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal ), 34, new SolidColorBrush( Colors.Gray ) );

            dc.DrawText( ft, new Point( center.X - ft.Width / 2, center.Y - ft.Height / 2 ) );

            PathGeometry pathGeometry = new PathGeometry();

            PathFigure pathFigure = new PathFigure { IsClosed = true };
            // The wedge covers RadarAngle ±22 degrees. The outer corners lie at radius center.X,
            // and the inner ones 1.5 draw-area heights closer to the centre.
            Point pointStart = GetCirclePoint( center, RadarAngle - 22, center.X );

            Point pointTop = GetCirclePoint( center, RadarAngle + 22, center.X );

            Point pointBottomLeft = GetCirclePoint( center, RadarAngle - 22, center.X - drawArea.Height * 1.5 );
            Point pointBottomRight = GetCirclePoint( center, RadarAngle + 22, center.X - drawArea.Height * 1.5 );
            pathFigure.StartPoint = pointStart;

            pathFigure.Segments.Add( new LineSegment( pointTop, true ) );
            pathFigure.Segments.Add( new LineSegment( pointBottomRight, true ) );
            // An arc with radii of a third of the centre coordinates joins the inner corners, and
            // IsClosed adds the closing edge back to pointStart.
            pathFigure.Segments.Add( new ArcSegment( pointBottomLeft, new Size( center.X / 3, center.Y / 3 ), 0, false, SweepDirection.Counterclockwise, true ) );

            pathGeometry.Figures.Add( pathFigure );

            // Offsets set the gradient's order, not the order stops are added in: it is
            // transparent up to 0.4 and fades to white at 1.
            GradientStopCollection gradientStops = new GradientStopCollection
            {
                new GradientStop( Colors.White, 1 )
            };

            gradientStops.Add( new GradientStop( Colors.Transparent, 0.4 ) );

            List<Point> points = GetGradientPoints( RadarAngle );

            // Points from GetGradientPoints lie in 0..1 relative to the wedge's bounding box,
            // which is the brush's default mapping.
            LinearGradientBrush bg = new LinearGradientBrush( gradientStops, points[0], points[1] );
            dc.DrawGeometry( bg, null, pathGeometry );

            base.OnRender( dc );
        }

        /// <summary>
        /// Maps an angle to gradient start and end points, one branch per quadrant. For 45, x is 45
        /// and the fraction is 45 × (100/90) × 0.01 = 0.5, giving (0.5, 0.5) to (0, 0). For 135 it
        /// gives (0, 0.5) to (0.5, 0).
        /// </summary>
        private List<Point> GetGradientPoints( double criterio )
        {
            Point point1 = new Point();
            Point point2 = new Point();
            // C# % keeps the sign, so a negative angle stays negative. No branch then matches, and
            // both points stay at (0, 0).
            double mod = criterio % 360;

            double unitByPers = 100.00 / 90.00;

            // x is the offset inside the current 90-degree quadrant, and unitByPers × 0.01 turns
            // it into a fraction from 0 up to just under 1.
            double x = ( mod % 90 );

            if ( mod >= 0 && mod < 90 )
            {
                point1.X = 1 - ( ( x * unitByPers ) * 0.01 );
                point1.Y = ( x * unitByPers ) * 0.01;
                point2.X = 0;
                point2.Y = 0;
            }
            else if ( mod >= 90 && mod < 180 )
            {
                point1.X = 0;
                point1.Y = 1 - ( ( x * unitByPers ) * 0.01 );
                point2.X = ( x * unitByPers ) * 0.01;
                point2.Y = 0;
            }
            else if ( mod >= 180 && mod < 270 )
            {
                point1.X = 0;
                point1.Y = 0;
                point2.X = 1 - ( x * unitByPers ) * 0.01;
                point2.Y = ( x * unitByPers ) * 0.01;
            }
            else if ( mod >= 270 && mod < 360 )
            {
                point1.X = ( x * unitByPers ) * 0.01;
                point1.Y = 0;
                point2.X = 0;
                point2.Y = 1 - ( x * unitByPers ) * 0.01;
            }

            return new List<Point>
            {
                point1, point2
            };
        }
    }
}
