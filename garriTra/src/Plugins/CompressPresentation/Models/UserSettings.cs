/*
 * Holds bindable image-compression choices that raise change notifications when set. It also
 * exposes fixed slider bounds and a support flag computed once from the host application's
 * version.
 */
using System.Runtime.Serialization;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Plugins.CompressPresentation.Models
{
    [DataContract]
    public class UserSettings : MvxNotifyPropertyChanged
    {
        private int imageQuality;
        private bool isCompressImage;
        private readonly bool isSupport;

        [JsonConstructor]
        public UserSettings(bool? isCompressImage, int? imageQuality)
        {
            // True only when an IAddin resolves, its Application is non-null, and its version's
            // integer value is below PowerPoint2010. The flag has no DataMember, so it is
            // recomputed on each construction rather than serialized.
            this.isSupport = MvvmCross.Mvx.IoCProvider.TryResolve(out garriTra.Models.Plugin.IAddin addin) && addin.Application != null
                && (int)garriTra.Helpers.ApplicationHelper.VersionHelper.GetVersion(addin.Application) < (int)garriTra.Helpers.ApplicationHelper.Version.PowerPoint2010;
            this.isCompressImage = isCompressImage ?? false;
            // The constructor does not clamp, so a passed 150 stays 150 despite the 1 to 100
            // bounds below.
            this.imageQuality = imageQuality ?? 80;
        }

        public int ImageQualityMaximum => 100;
        public int ImageQualityMinimum => 1;
        public int ImageQualityInterval => 1;
        /// <summary>
        /// Formats a quality of 80 as "80%".
        /// </summary>
        public string ImageQualityStringFormat => "{0}%";

        public bool IsSupport => isSupport;

        /// <summary>
        /// SetProperty raises PropertyChanged only when the new value differs from the current one.
        /// </summary>
        [DataMember]
        public bool IsCompressImage { get => isCompressImage; set => SetProperty(ref this.isCompressImage, value); }
        [DataMember]
        public int ImageQuality { get => imageQuality; set => SetProperty(ref this.imageQuality, value); }
    }
}
