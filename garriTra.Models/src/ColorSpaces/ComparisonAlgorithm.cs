namespace garriTra.Models.ColorSpaces
{
    //incredibly simple delegate implementation
    public delegate double ComparisonAlgorithm(IColorSpace a, IColorSpace b);
}
