using garriTra.Plugins.UniformFont.Models;

namespace garriTra.Plugins.UniformFont.ViewModels
{
	public class UserSettings
	{
		private readonly string eastAsianFontName;

		private readonly string latinFontName;

		private readonly UniformFontMode uniformFontMode;

		public string EastAsianFontName => eastAsianFontName;

		public string LatinFontName => latinFontName;

		public UniformFontMode UniformFontMode => uniformFontMode;

		/// <summary>
		/// The mode keeps its default, Theme; the fonts have none (their defaults were hidden
		/// strings).
		/// </summary>
		public UserSettings()
		{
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
