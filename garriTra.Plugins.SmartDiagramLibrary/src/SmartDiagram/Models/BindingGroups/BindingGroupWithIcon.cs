/*
 * Icon binding group in which executing SelectIconsCommand re-pushes InitialValue to every item
 * through the base PopulateValue. The command is created on first access, and the same instance is
 * returned afterwards.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Plugins.SmartDiagram.Models.Bindings;

namespace garriTra.Plugins.SmartDiagram.Models.BindingGroups
{
    public class BindingGroupWithIcon : BindingGroup<BindingIcon>
    {
        private RelayCommand _selectIconsCommand;

        public BindingGroupWithIcon()
        {
            Type = BindingGroupType.Icon;
        }
        
        public RelayCommand SelectIconsCommand
        {
            get
            {
                return _selectIconsCommand ??
                       (_selectIconsCommand = new RelayCommand(IconChanged));
            }
        }

        private void IconChanged()
        {
           PopulateValue();
        }
    }
}
