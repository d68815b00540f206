/*
 * Provides an Initialize method and a static constructor, both with empty bodies.
 */
using System.Windows.Forms;

namespace garriTra.Plugins.MatrixCrop.Internal
{
	internal class ModuleInitializer
	{
		private static bool initialized;
		
		internal static void Initialize()
		{
		}

		static ModuleInitializer()
		{
		}
	}
}
