/*
 * Provides one shared uniform layout and one shared filter layout through read-only static
 * properties.
 */
using garriTra.Models.Content;

namespace garriTra.Plugins.WebsiteLibrary.Models
{
	public static class UiSettings
	{
		private static readonly UniformLayoutModel uniformLayout;

		private static readonly FilterLayoutModel filterLayout;

		public static UniformLayoutModel UniformLayout => uniformLayout;

		public static FilterLayoutModel FilterLayout => filterLayout;

		/// <summary>
		/// Runs once before the first property read, and the fields are readonly, so every caller
		/// gets these same two instances.
		/// </summary>
		static UiSettings()
		{
			uniformLayout = new UniformLayoutModel(1, 6, 420d, 80d, 64d, 64d, false);
			filterLayout = new FilterLayoutModel(true, true, false, false);
		}
	}
}
