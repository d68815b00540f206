/*
 * Gives read-only access to a column's header WPF CheckBox.
 */
using System.Windows.Controls;

namespace garriTra.Themes.Core.Controls.Helper
{
    public interface ISelectColumn
    {
        CheckBox HeaderCheckBox
        {
            get;
        }
    }
}
