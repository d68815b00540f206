/*
 * Backs the count-down settings window. It loads the record stored under "CountDownSettings", or
 * builds defaults when none exists, and exposes the total and warning TimeValue objects for
 * editing. Whenever the total's CurrentValue changes, the warning's MaxValue is set from the
 * total, converted to the warning's own unit. The save command writes the same objects back under
 * that key and then closes the window passed as its parameter.
 */
using garriTra.Controls.Controls;
using garriTra.Controls.Models;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.CountDown.Models;
using garriTra.Plugins.CountDown.Views;
using System;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Plugins.CountDown.ViewModels
{
    public partial class CountDownSettingsViewModel : MetroFuncWindowModel
    {
        #region constructor.

        public CountDownSettingsViewModel() : this(null)
        {
            
        }

        public CountDownSettingsViewModel(IDialogCoordinator dialogCoordinator = null) : base(dialogCoordinator)
        {
            // This is set before InitializeData because GenerateDefaultValue leaves IsWarningTime
            // alone, so warning stays on when nothing has been saved.
            _isWarningTime = true;
            Header = Properties.Resources.RibbonButtonCountDownSettings_Label;
            ContentType=typeof(CountDownSettingsView);
            InitializeData();
        }

        #endregion
        #region property.

        /// <summary>
        /// 时间单位值。
        /// </summary>
        public int TotalTimeInterval
        {
            get { return 1; }
        }

        /// <summary>
        /// 时间字符串格式化。
        /// </summary>
        public string TotalTimeStringFormat
        {
            // The custom numeric format "0" shows whole numbers with no decimals, so 2.6 is shown
            // as 3.
            get { return "0"; }
        }

        /// <summary>
        /// 是否提示时间。
        /// </summary>
        public bool IsWarningTime
        {
            get { return _isWarningTime; }
            set { Set(() => IsWarningTime, ref _isWarningTime, value); }
        }

        /// <summary>
        /// 时间单位样本。
        /// </summary>
        public Array TimeUnits { get { return Enum.GetValues(typeof (TimeUnit)); } }

        #endregion
        #region command.
        
        public RelayCommand<MetroToolWindow> SaveCommand
        {
            // The command is created on first read and cached, so every binding gets the same
            // instance.
            get { return _saveCommand?? (_saveCommand= new RelayCommand<MetroToolWindow>(ExecuteSaveCommand)); }
        }

        #endregion
        #region private method.

        /// <summary>
        /// 初始化数据。
        /// </summary>
        private void InitializeData()
        {
            CountDownUserSettings settings = SettingsHelper.LoadSettings<CountDownUserSettings>(Properties.Settings.Default, "CountDownSettings");
            if (settings != null)
            {
                // These are the deserialized objects themselves, so edits in the view change them
                // directly and SaveSettings stores them back.
                TotalTimeValue = settings.TotalTimeValue;
                WarningTimeValue = settings.WarningTimeValue;
                IsWarningTime = settings.IsWarningTime;
            }
            else
            {
                GenerateDefaultValue();
            }
            // This subscribes to whichever TotalTimeValue instance is current at this point, after
            // either branch has assigned one.
            TotalTimeValue.PropertyChanged += TotalTimeValue_PropertyChanged;
        }

        /// <summary>
        /// 生成缺省值。
        /// </summary>
        private void GenerateDefaultValue()
        {
            TotalTimeValue = new TimeValue(TimeUnit.Minute, 10, 0, 60);
            WarningTimeValue = new TimeValue(TimeUnit.Minute, 1, 0, 60);
        }

        /// <summary>
        /// 总时间改变处理方法。
        /// </summary>
        private void TotalTimeValue_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of the entered number triggers the recompute; other notifications from
            // the total are ignored.
            if (e.PropertyName == "CurrentValue")
            {
                UpdateWarningTimeMaxValue();   
            }
        }

        /// <summary>
        /// 更新WarningTime最大值。
        /// </summary>
        private void UpdateWarningTimeMaxValue()
        {
            // ActualValue is in seconds, so the cap is converted to the warning's unit. With a 600
            // s total and the warning in seconds, MaxValue becomes 600; in minutes the total goes
            // through SecondToMinute. Any other unit leaves MaxValue unchanged.
            switch (WarningTimeValue.CurrentUnit)
            {
                case TimeUnit.Second:
                    WarningTimeValue.MaxValue = TotalTimeValue.ActualValue;
                    break;
                case TimeUnit.Minute:
                    WarningTimeValue.MaxValue = TimeValue.SecondToMinute(TotalTimeValue.ActualValue);
                    break;
            }
        }

        /// <summary>
        /// 执行保存设置命令。
        /// </summary>
        private void ExecuteSaveCommand(MetroToolWindow metroWindow)
        {
            SaveSettings();
            metroWindow.Close();
        }

        private void SaveSettings()
        {
            CountDownUserSettings settings=new CountDownUserSettings()
            {
                TotalTimeValue = TotalTimeValue,
                WarningTimeValue = WarningTimeValue,
                IsWarningTime = IsWarningTime
            };
            // This is the same key that CountDownViewModel.LoadSettings reads, so the next
            // count-down uses these values.
            SettingsHelper.SaveSettings(Properties.Settings.Default, "CountDownSettings", settings);
        }
        #endregion
    }
}
