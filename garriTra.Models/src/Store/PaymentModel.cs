/*
 * A selectable payment option made of its method and whether it is chosen; both raise
 * PropertyChanged through Set only when the new value differs from the stored one.
 */
using System;
using GalaSoft.MvvmLight;

namespace garriTra.Models.Store
{
    public class PaymentModel : ViewModelBase
    {
        private bool _isSelected;
        private PaymentMethod _type;
        public PaymentMethod Type
        {
            get
            {
                return _type;
            }
            set
            {
                Set(() => Type, ref _type, value);
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                Set(() => IsSelected, ref _isSelected, value);
            }
        }
    }
}
