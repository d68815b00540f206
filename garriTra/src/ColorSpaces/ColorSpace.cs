namespace ColorSpaces
{
    /// <summary>
    /// Base of every colour space: a space is filled from RGB and converted back to RGB, so any two
    /// spaces convert into each other through RGB.
    /// </summary>
    public abstract record ColorSpace : IColorSpace
    {
        public abstract void Initialize(IRgb rgb);

        public abstract IRgb ToRgb();

        /// <summary>
        /// A conversion to the same type returns a copy; any other goes through RGB.
        /// </summary>
        public T To<T>() where T : IColorSpace, new()
        {
            if (this is T same)
            {
                return (T)(object)(same as ColorSpace with { });
            }

            var result = new T();
            result.Initialize(ToRgb());
            return result;
        }
    }
}
