namespace garriTra.Plugins.UniformFont.ViewModels
{
	public enum UniformFontMode
	{
		Theme,
		Force
	}
	public class UserSettings
	{
		private readonly string eastAsianFontName;

		private readonly string latinFontName;

		private readonly UniformFontMode uniformFontMode;

		public string EastAsianFontName => eastAsianFontName;

		public string LatinFontName => latinFontName;

		public UniformFontMode UniformFontMode => uniformFontMode;

		/// <summary>
		/// The mode keeps its default, Theme.
		/// </summary>
		public UserSettings()
		{
			eastAsianFontName = tZph2sritoKFr2x0iF.D8G5F5RqXlRBgrKcDo.l5BaI3bys(824);
			latinFontName = tZph2sritoKFr2x0iF.D8G5F5RqXlRBgrKcDo.l5BaI3bys(858);
		}

		/// <summary>
		/// Newtonsoft matches JSON properties to these parameters by name; a missing property
		/// arrives as null, or as Theme for the mode.
		/// </summary>
		[Newtonsoft.Json.JsonConstructor]
		public UserSettings(string eastAsianFontName, string latinFontName, UniformFontMode uniformFontMode)
		{
			this.eastAsianFontName = eastAsianFontName;
			this.latinFontName = latinFontName;
			this.uniformFontMode = uniformFontMode;
		}
	}
}
