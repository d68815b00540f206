/*
 * Holds one selectable sound of enum type T for binding in a settings view, raising change
 * notifications on each setter. It previews the selection through SoundManager.Play.
 */
using MvvmCross;
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using garriTra.Core;
using garriTra.Plugins.CountDown.Properties;

namespace garriTra.Plugins.CountDown.Models
{
    public class SoundValue<T> : MvxNotifyPropertyChanged, ISoundValue where T : Enum
    {
        private readonly SoundManager _soundManager;
        private bool _isSoundEnabled;
        private IMvxCommand _playSoundCommand;
        private T _selectedSound;

        public SoundValue()
        {
            _soundManager = Mvx.IoCProvider.Resolve<SoundManager>();
        }

        public T SelectedSound
        {
            get => _selectedSound;
            set => SetProperty(ref _selectedSound, value);
        }

        public string HeaderKey => ResourcesKeys.CountDownSettings_Sound;

        public bool IsSoundEnabled
        {
            get => _isSoundEnabled;
            set => SetProperty(ref _isSoundEnabled, value);
        }

        public Type SoundValueType => typeof(T);

        /// <summary>
        /// The command is created on first access and reused after that.
        /// </summary>
        public IMvxCommand PlaySoundCommand => _playSoundCommand ??= new MvxCommand(Play);

        private void Play()
        {
            // SelectedSound is passed as it stands, so IsSoundEnabled and the saved settings are
            // not consulted here.
            _soundManager.Play(SelectedSound);
        }
    }
}
