/*
 * Describes a sound option: header key, on/off flag, value type and an MvvmCross play command.
 */
using MvvmCross.Commands;
using System;

namespace garriTra.Plugins.CountDown.Models
{
    public interface ISoundValue
    {
        string HeaderKey { get; }
        bool IsSoundEnabled { get; set; }
        Type SoundValueType { get; }
        IMvxCommand PlaySoundCommand { get; }
    }
}
