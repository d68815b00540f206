namespace ColorSpaces
{
    /// <summary>
    /// RGB colour with R, G and B from 0 to 255, kept as doubles so conversions lose nothing.
    /// </summary>
    public record Rgb : ColorSpace, IRgb
    {
        public Rgb()
        {
        }

        public Rgb(double r, double g, double b)
        {
            R = r;
            G = g;
            B = b;
        }

        public double R { get; set; }

        public double G { get; set; }

        public double B { get; set; }

        public override void Initialize(IRgb rgb)
        {
            R = rgb.R;
            G = rgb.G;
            B = rgb.B;
        }

        public override IRgb ToRgb()
        {
            return this;
        }

        public override string ToString()
        {
            return $"{{ {nameof(R)} = {R}, {nameof(G)} = {G}, {nameof(B)} = {B} }}";
        }
    }
}
