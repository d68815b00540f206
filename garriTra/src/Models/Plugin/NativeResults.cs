namespace garriTra.Models.Plugin
{
    /// <summary>
    /// Reply data sent to pages: one value, or a pair of a selection's ranges and its child
    /// ranges; null members mean nothing of that kind.
    /// </summary>
    public record Result<T>(T Value);

    public record ResultBox<T>(T Value) : Result<T>(Value);

    public record SlidesResult<T>(T Slides);

    public record ShapesPairResult<TShapes, TChildShapes>(TShapes Shapes, TChildShapes ChildShapes);

    public record TextsPairResult<TTexts, TChildTexts>(TTexts Texts, TChildTexts ChildTexts);
}
