/*
 * A templated WPF overlay that steps through a view model's tutorial images and tips and records
 * when the user dismisses it. The constructor reads the stored dismissal flag and collects the
 * ordered media and tip keys from the configuration. OnApplyTemplate finds the template parts and
 * wires their buttons. Toggle, Next and Previous change the index and call Refresh, which clamps
 * the index and sets each part's visibility and content. Refresh does nothing until every part is
 * found, so the template must supply all seven.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Control = System.Windows.Controls.Control;
using MvvmCross.ViewModels;
using garriTra.Utils;
using Vanara.Extensions.Reflection;

namespace garriTra.Themes.Extensions.Controls
{
    [TemplatePart(Name = "PART_ButtonGotIt", Type = typeof(Button))]
    [TemplatePart(Name = "PART_ButtonNext", Type = typeof(Button))]
    [TemplatePart(Name = "PART_ButtonDone", Type = typeof(Button))]
    [TemplatePart(Name = "PART_TextBlockTip", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_ButtonPrevious", Type = typeof(Button))]
    [TemplatePart(Name = "PART_Image", Type = typeof(Image))]
    [TemplatePart(Name = "PART_ButtonMore", Type = typeof(Button))]
    public class Tutorial:Control
    {
        static Tutorial()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Tutorial), new FrameworkPropertyMetadata(typeof(Tutorial)));
        }

        /// <summary>
        /// Set from the stored flag: false once the flag reads as bool.TrueString, and false if the
        /// read throws.
        /// </summary>
        private readonly bool TutorialEnabled;       

        private readonly bool HasMedia;

        private readonly bool HasTips;

        private readonly List<string> Images;

        private readonly int ImagesCount;


        private readonly string RegPath;

        private readonly string Key;


        private readonly List<string> Tips;

        private readonly int TipsCount;

        private Button PART_ButtonGotIt;
        private Button PART_ButtonNext;
        private Button PART_ButtonDone;
        private Button PART_ButtonPrevious;
        private Button PART_ButtonMore;
        private Image PART_Image;
        private int index = 0;
        private TextBlock PART_TextBlockTip;

        /// <summary>
        /// Starts hidden; Toggle shows it. RegPath is the view model type's namespace and name, and
        /// Key is its MediaFolder property value, or empty when that is null.
        /// </summary>
        public Tutorial(IMvxViewModel viewModel)
        {
            Visibility = Visibility.Hidden;
            RegPath = viewModel.GetType().Namespace + "." + viewModel.GetType().Name;
            var key = viewModel.GetPropertyValue<string>(ViewModelsPropertyNames.MediaFolder, null);
            
            Key = key ?? "";

            try
            {
                TutorialEnabled = Registry.Read(RegPath, Key, "") != bool.TrueString;
            }
            catch 
            {
                TutorialEnabled = false;
            }
           
            
            // string.Concat treats a null key as empty, so these prefixes match the ones built
            // from Key.
            Images = GetOrderedTipKeys(string.Concat("Tutorial.", key, ".media_tip_"));
            HasMedia = Images.Any();
            ImagesCount = Images.Count;

            Tips = GetOrderedTipKeys(string.Concat("Tutorial.", key, ".tip_"));
            HasTips = Tips.Any();
            TipsCount = Tips.Count();
        }

        /// <summary>
        /// Each handler is removed before it is added, so applying the template again to the same
        /// button does not fire it twice. Done and GotIt share one handler.
        /// </summary>
        public override void OnApplyTemplate()
        {

            PART_Image = GetTemplateChild("PART_Image") as Image;

            PART_ButtonMore = GetTemplateChild("PART_ButtonMore") as Button;
            if (PART_ButtonMore != null)
            {
                PART_ButtonMore.Click -= PART_ButtonMore_Click;
                PART_ButtonMore.Click += PART_ButtonMore_Click;
            }

            PART_ButtonDone = GetTemplateChild("PART_ButtonDone") as Button;
            if (PART_ButtonDone != null)
            {
                PART_ButtonDone.Click -= PART_ButtonGotIt_Click;
                PART_ButtonDone.Click += PART_ButtonGotIt_Click;
            }

            PART_ButtonNext = GetTemplateChild("PART_ButtonNext") as Button;
            if (PART_ButtonNext != null)
            {
                PART_ButtonNext.Click -= PART_ButtonNext_Click;
                PART_ButtonNext.Click += PART_ButtonNext_Click;
            }


            PART_ButtonPrevious = GetTemplateChild("PART_ButtonPrevious") as Button;
            if (PART_ButtonPrevious != null)
            {
                PART_ButtonPrevious.Click -= PART_ButtonPrevious_Click;
                PART_ButtonPrevious.Click += PART_ButtonPrevious_Click;
            }


            PART_ButtonGotIt = GetTemplateChild("PART_ButtonGotIt") as Button;
            if (PART_ButtonGotIt != null)
            {
                PART_ButtonGotIt.Click -= PART_ButtonGotIt_Click;
                PART_ButtonGotIt.Click += PART_ButtonGotIt_Click;
            }

            PART_TextBlockTip = GetTemplateChild("PART_TextBlockTip") as TextBlock;

            Refresh();
            
        }

        private void PART_ButtonMore_Click(object sender, RoutedEventArgs e)
        {
            OpenOnline();
        }

        private void PART_ButtonPrevious_Click(object sender, RoutedEventArgs e)
        {
            index--;
            Refresh();
        }

        private void PART_ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            index++;
            Refresh();
        }

        /// <summary>
        /// Writes true under RegPath and Key.
        /// </summary>
        private void PART_ButtonGotIt_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            Registry.Write(RegPath, Key, true);
        }

        /// <summary>
        /// With no media keys it opens the online page instead; otherwise it restarts at the first
        /// image and flips visibility.
        /// </summary>
        public void Toggle()
        {
            if (!HasMedia)
            {
                Visibility = Visibility.Hidden;
                OpenOnline();
            }
            else
            {
                index = 0;
                Visibility = Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
                Refresh();
            }
        }

        private void OpenOnline()
        {
            // The URL argument is Key followed by ".Online".
            Browser.OpenUrl(string.Concat(Key, ".Online"), false);
        }

        /// <summary>
        /// Returns early until all template parts exist, so calls from Toggle before the template
        /// is applied only change the index and visibility.
        /// </summary>
        private void Refresh()
        {
            if (
                PART_Image == null ||
                PART_ButtonMore == null ||
                PART_ButtonPrevious == null ||
                PART_ButtonNext == null ||
                PART_ButtonGotIt == null ||
                PART_ButtonDone == null ||
                PART_TextBlockTip == null)
            {
                return;
            }

            // The index is clamped to [0, ImagesCount-1], or 0 when there are no images. With 3
            // images, index 0 shows Previous disabled and Next, and index 2 hides Next and shows
            // GotIt.
            index = Math.Max(0, Math.Min(index, ImagesCount-1));
            bool hasnext = ImagesCount > 1;
            bool islast = index == ImagesCount - 1;

            PART_ButtonPrevious.Visibility = hasnext ? Visibility.Visible : Visibility.Collapsed;
            PART_ButtonPrevious.IsEnabled = index > 0;

            bool firstorlast = !hasnext || islast;

            PART_ButtonNext.Visibility = !firstorlast && hasnext ? Visibility.Visible : Visibility.Collapsed;
            PART_ButtonNext.IsEnabled = index < ImagesCount;
            // With one image or none, Done replaces GotIt. Both buttons dismiss the overlay in the
            // same way.
            if (!hasnext)
            {
                PART_ButtonDone.Visibility = firstorlast ? Visibility.Visible : Visibility.Collapsed;
                PART_ButtonGotIt.Visibility = Visibility.Collapsed;
            }
            else
            {
                PART_ButtonGotIt.Visibility = firstorlast ? Visibility.Visible : Visibility.Collapsed;
                PART_ButtonDone.Visibility = Visibility.Collapsed;
            }

            // With no images, the clamped index 0 is not below ImagesCount, so no image source is
            // set.
            if (index > -1 && index < ImagesCount)
            {
                PART_Image.SetResourceReference(Image.SourceProperty,Images[index]);
            }

            // A tip is shown only when there is one tip per image. Otherwise the text is the
            // literal "Online.Tips".
            PART_TextBlockTip.Text = TipsCount == ImagesCount && HasTips &&  index > -1 && index < TipsCount ? Tips[index] : "Online.Tips";
        }

        /// <summary>
        /// Keys are ordered by the integer after their last underscore, so "tip_2" comes before
        /// "tip_10". int.Parse throws if that suffix is not a number.
        /// </summary>
        internal static List<string> GetOrderedTipKeys(string prefix)
        {
            return ConfigurationManager.Config.Keys.Where(key => key.StartsWith(prefix)).OrderBy(s => int.Parse(s.Split('_').Last())).ToList();
        }

    }


}
