using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using garriTra.Toolbox.Models;
using garriTra.Toolbox.ViewModels;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace garriTra.Core.ViewModels
{
    /// <summary>
    /// The toolbox window's list: one entry per fix, in FixType order; CheckCommand runs every
    /// check, each entry's FixCommand its repair.
    /// </summary>
    public class CommonViewModel : ViewModelBase
    {
        private RelayCommand _checkCommand;

        public CommonViewModel()
        {
            FixItems = new ObservableCollection<FixItemInfo>
            {
                new FixDotNetFramework(),
                new FixVisualStudioToolsForOffice(),
                new FixVisualCPlusPlus2010(),
                new FixNetwork(),
                new FixApiNetWork(),
                new FixMicrosoftOffice(),
                new FixWindowsInfomation(),
                new FixComAddIn(),
                new FixTrustAddIn(),
                new FixInstallDirectory(),
                new FixEncryption(),
                new FixWindowsManagementInstrumentation(),
                new FixRegAsm(),
                new FixRegAsmAdmin()
            };
        }

        public ObservableCollection<FixItemInfo> FixItems { get; }

        public RelayCommand CheckCommand => _checkCommand ?? (_checkCommand = new RelayCommand(() => CheckAsync()));

        /// <summary>
        /// The checks wait on the network, WMI and the registry, so each runs on the thread pool;
        /// one that throws is shown as Failed with its exception, and the others go on.
        /// </summary>
        public Task CheckAsync() => Task.WhenAll(FixItems.Select(item => Task.Run(() =>
        {
            try
            {
                item.Check();
            }
            catch (Exception ex)
            {
                item.Information = ex.ToString();
                item.Status = StatusType.Failed;
            }
        })));
    }
}
