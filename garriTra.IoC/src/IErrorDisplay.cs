using System;

namespace garriTra.IoC
{
	/// <summary>
	/// Defines interface for displaying errors to the user.
	/// </summary>
	public interface IErrorDisplay
	{
		/// <summary>
		/// Shows a dockable error window.
		/// </summary>
		/// <param name="exception"></param>
		void ShowErrorWindow(Exception exception);

		/// <summary>
		/// Shows an error dialog.
		/// </summary>
		/// <param name="exception"></param>
		void ShowErrorDialog(Exception exception);
	}
}
