/*
 * Extends a login method with binding state and derives what may be done with that binding. When
 * Status or Permission actually changes, Update recomputes CanBind, CanChangePassword,
 * CanChangeBinding, CanUnbind and IsLocked. Each property setter goes through MvvmLight's Set, so
 * it raises a change notification for bound views. Only LoginName, Status and Permission carry
 * DataMember, so the derived flags follow from those two inputs rather than being read in
 * directly.
 */
using System.Runtime.Serialization;
using garriTra.Models.User.Login;

namespace garriTra.Models.User.Info
{
    public class BindingMethodModel : LoginMethodModel
    {
        private bool _canBind;
        private bool _canChangeBinding;
        private bool _canChangePassword;
        private bool _canUnbind;
        private bool _isLocked;
        private string _loginName;
        private BindingPermission _permission;
        private BindingStatus _status;

        [DataMember]
        public string LoginName
        {
            get { return _loginName; }
            set { Set(() => LoginName, ref _loginName, value); }
        }

        [DataMember]
        public BindingStatus Status
        {
            get { return _status; }
            set
            {
                // Set returns false when the new value equals the old one, so Update runs only on
                // a real change.
                if (Set(() => Status, ref _status, value)) Update();
            }
        }

        [DataMember]
        public BindingPermission Permission
        {
            get { return _permission; }
            set
            {
                // Status and Permission feed the same Update, so the flags stay consistent
                // whichever of the two is set last.
                if (Set(() => Permission, ref _permission, value)) Update();
            }
        }

        public bool CanBind
        {
            get { return _canBind; }
            private set { Set(() => CanBind, ref _canBind, value); }
        }

        public bool CanUnbind
        {
            get { return _canUnbind; }
            private set { Set(() => CanUnbind, ref _canUnbind, value); }
        }

        public bool CanChangePassword
        {
            get { return _canChangePassword; }
            private set { Set(() => CanChangePassword, ref _canChangePassword, value); }
        }

        public bool CanChangeBinding
        {
            get { return _canChangeBinding; }
            set { Set(() => CanChangeBinding, ref _canChangeBinding, value); }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            private set { Set(() => IsLocked, ref _isLocked, value); }
        }

        /// <summary>
        /// An unbound (None) status allows only adding, and only with the Add flag; any other status
        /// allows password, binding and unbind changes per their own permission flags.
        /// </summary>
        private void Update()
        {
            // Example: Status None with Permission Add|Delete gives CanBind true and CanUnbind
            // false; any other status with the same flags gives CanBind false and CanUnbind true.
            CanBind = Status == BindingStatus.None && Permission.HasFlag(BindingPermission.Add);
            CanChangePassword = Status != BindingStatus.None &&
                                Permission.HasFlag(BindingPermission.ModifyPassword);
            CanChangeBinding = Status != BindingStatus.None &&
                               Permission.HasFlag(BindingPermission.ModifyBinding);
            CanUnbind = Status != BindingStatus.None && Permission.HasFlag(BindingPermission.Delete);
            // Locked counts as bound in the checks above, so a locked binding can still report
            // change or unbind rights when its flags allow them; IsLocked is set on its own.
            IsLocked = Status == BindingStatus.Locked;
        }
    }
}
