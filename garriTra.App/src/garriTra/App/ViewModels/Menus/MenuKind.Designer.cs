using IWshRuntimeLibrary;

namespace garriTra.App.ViewModels.Menus
{
	public enum MenuKind
	{
		Recent,
		New,
		Open,
		Support,
		Website,
		Toolbox,
	}
}
