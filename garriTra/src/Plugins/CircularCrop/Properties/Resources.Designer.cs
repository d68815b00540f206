using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
namespace garriTra.Plugins.CircularCrop.Properties
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	public class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("garriTra.Plugins.CircularCrop.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		public static string CircularCrop_CountHeader => ResourceManager.GetString("CircularCrop_CountHeader", resourceCulture);

		public static string CircularCrop_EmptyDescription => ResourceManager.GetString("CircularCrop_EmptyDescription", resourceCulture);

		public static string CircularCrop_EmptyTitle => ResourceManager.GetString("CircularCrop_EmptyTitle", resourceCulture);

		public static string CircularCrop_FromCenter => ResourceManager.GetString("CircularCrop_FromCenter", resourceCulture);

		public static string CircularCrop_SpaceHeader => ResourceManager.GetString("CircularCrop_SpaceHeader", resourceCulture);

		public static string RibbonButtonCircularCrop_Label => ResourceManager.GetString("RibbonButtonCircularCrop_Label", resourceCulture);

		internal Resources()
		{
		}
	}
}
