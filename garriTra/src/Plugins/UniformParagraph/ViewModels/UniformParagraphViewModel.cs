/*
 * A view model holds three paragraph spacing values (within, before and after) and applies them to
 * Office text frames. On initialization it runs the base setup, then loads the values from the
 * "UniformParagraph" section of UPConfig.json. Each apply call turns off the frame's auto-size,
 * writes the three values to the frame's whole text range, and saves them back to the same section
 * on a background task.
 */
using System.Threading.Tasks;
using garriTra.Helpers;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.UniformParagraph.Models;
using garriTra.Plugins.UniformTextFrame.Shared;
using Microsoft.Extensions.Logging;

namespace garriTra.Plugins.UniformParagraph.ViewModels
{
    /// <summary>
    /// Extends the shared text-frame view model, which calls ApplyUniformTextFrame for the
    /// paragraph spacing case.
    /// </summary>
    public class UniformParagraphViewModel : UniformTextFrameViewModel
    {
        #region Fields

        private double _spaceAfter;
        private double _spaceBefore;
        private double _spaceWithin;
        private readonly double _spaceMinimum;
        private readonly double _spaceMaximum;
        private readonly double _spaceInterval;
        private readonly double _spaceIntervalLarge;
        private readonly string _spaceStringFormat;

        #endregion

        #region Constructors

        public UniformParagraphViewModel(ILogger logger) : base(logger)
        {
            // These bounds and steps are fixed here and only exposed read-only; the SpaceWithin,
            // SpaceBefore and SpaceAfter setters do not clamp to them.
            _spaceMinimum = 0;
            _spaceMaximum = 5;
            _spaceInterval = 0.01;
            _spaceIntervalLarge = 0.1;
            // Shows at most one decimal and keeps the trailing space, so 1.5 formats as "1.5 " and
            // 2 as "2 ".
            _spaceStringFormat = "0.# ";
        }

        #endregion

        #region Properties

        /// <summary>
        /// 行距最小值
        /// </summary>
        public double SpaceMinimum => _spaceMinimum;
        /// <summary>
        /// 行距最大值
        /// </summary>
        public double SpaceMaximum => _spaceMaximum;
        /// <summary>
        /// 行距刻度大小
        /// </summary>
        public double SpaceInterval => _spaceInterval;
        /// <summary>
        /// 行距大刻度大小
        /// </summary>
        public double SpaceIntervalLarge => _spaceIntervalLarge;
        /// <summary>
        /// 行距标签格式
        /// </summary>
        public string SpaceStringFormat => _spaceStringFormat;

        public double SpaceWithin
        {
            get => _spaceWithin;
            set => SetProperty(ref _spaceWithin, value);
        }

        public double SpaceBefore
        {
            get => _spaceBefore;
            set => SetProperty(ref _spaceBefore, value);
        }

        public double SpaceAfter
        {
            get => _spaceAfter;
            set => SetProperty(ref _spaceAfter, value);
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// 读取用户配置
        /// </summary>
        private void ReadUserSetting()
        {
            // When the section is absent or reads as null, a default UserSettings supplies the
            // starting values.
            var userSetting = SettingsHelper.GetJsonValue<UserSettings>(
                "UPConfig.json", "UniformParagraph") ?? new UserSettings();
            SpaceWithin = userSetting.SpaceWithin;
            SpaceBefore = userSetting.SpBfVal;
            SpaceAfter = userSetting.SpAfVal;
        }

        /// <summary>
        /// 保存用户配置
        /// </summary>
        private void SaveUserSetting()
        {
            // The file name and section match ReadUserSetting, so values saved here are the ones
            // loaded on the next initialization.
            SettingsHelper.SetJsonValue(
                "UPConfig.json", "UniformParagraph", new UserSettings(
                    spaceWithin: SpaceWithin,
                    spBfVal: SpaceBefore, spAfVal: SpaceAfter));
        }

        #endregion

        #region Public Methods

        public override async Task InitializeViewModel()
        {
            // The base initialization finishes before the saved spacing is loaded.
            await base.InitializeViewModel();
            // 读取用户配置
            ReadUserSetting();
        }

        /// <summary>
        /// The frame is dynamic, so its members such as AutoSize and TextRange are resolved at run
        /// time.
        /// </summary>
        public override void ApplyUniformTextFrame(dynamic textFrame)
        {
            //判断文本框是否为空
            if (textFrame == null) return;
            //文本框关闭文本自动调整
            if (textFrame.AutoSize !=
                Microsoft.Office.Core.MsoAutoSize.msoAutoSizeNone)
                textFrame.AutoSize =
                    Microsoft.Office.Core.MsoAutoSize.msoAutoSizeNone;

            //统一文本框内段落行距
            textFrame.TextRange.ParagraphFormat.SpaceWithin 
                = (float)SpaceWithin;
            // The values are cast to float before they are written to the frame's ParagraphFormat.
            textFrame.TextRange.ParagraphFormat.SpaceBefore 
                = (float)SpaceBefore;
            // The save that follows is started with Task.Run and not awaited, so this method
            // returns before the file write finishes.
            textFrame.TextRange.ParagraphFormat.SpaceAfter 
                = (float)SpaceAfter;

            //保存用户配置
            Task.Run(SaveUserSetting);
        }

        #endregion
    }
}
