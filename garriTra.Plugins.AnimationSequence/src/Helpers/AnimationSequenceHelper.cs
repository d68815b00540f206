/*
 * Gathers a slide's animation effects as EffectInfo items, main sequence first and then each
 * interactive sequence in order, each tagged with a localized group label. The two extension
 * methods then walk such a list, either pushing preview values into each item or applying a value
 * type to each one.
 */
using garriTra.Helpers.Converters;
using garriTra.Helpers.ComHelper;
using garriTra.Plugins.AnimationSequence.Models;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Data;
using garriTra.Plugins.AnimationSequence.Views;
using garriTra.Plugins.AnimationSequence.ViewModels;

namespace garriTra.Plugins.AnimationSequence.Helpers
{
    public static class AnimationSequenceHelper
    {
        /// <summary>
        /// Lazy iterator: nothing runs until the result is enumerated, including the late-bound
        /// read of the slide's TimeLine property. A null slide yields an empty sequence.
        /// </summary>
        public static IEnumerable<Models.EffectInfo> GetEffectInfos(object slide)
        {
            if (slide == null)
            {
                yield break;
            }

            Microsoft.Office.Interop.PowerPoint.TimeLine timeLine = InvokeHelper.InvokeGetProperty<Microsoft.Office.Interop.PowerPoint.TimeLine>(slide, "TimeLine", true);

            foreach (Microsoft.Office.Interop.PowerPoint.Effect effect in timeLine.MainSequence.Cast<Microsoft.Office.Interop.PowerPoint.Effect>())
            {
                yield return new EffectInfo(effect, EnumToStringConverter.ToLocalString(EffectGroupType.MainSequence, Properties.Resources.ResourceManager));
            }

            // Interactive sequences are numbered from 1 in the label, followed by the localized
            // group name and the trigger shape's name. For example, the second sequence triggered
            // by shape "Oval 3" gives "2 <group name> Oval 3".
            for (int index = 0; index < timeLine.InteractiveSequences.Cast<Microsoft.Office.Interop.PowerPoint.Sequence>().ToList().Count; index++)
            {
                Microsoft.Office.Interop.PowerPoint.Sequence sequence = timeLine.InteractiveSequences.Cast<Microsoft.Office.Interop.PowerPoint.Sequence>().ToList()[index];

                foreach (Microsoft.Office.Interop.PowerPoint.Effect effect in sequence.Cast<Microsoft.Office.Interop.PowerPoint.Effect>())
                {
                    yield return new EffectInfo(effect, string.Format("{0} {1} {2}",
                        index + 1,
                        EnumToStringConverter.ToLocalString(EffectGroupType.InteractiveSequence, Properties.Resources.ResourceManager),
                        effect.Timing.TriggerShape.Name));
                }
            }
        }

        public static void Preview(this IEnumerable<EffectInfo> effectInfos, Models.ValueType valueType, ViewModels.ValueSetting valueSetting)
        {
            // Each item receives the count of selected items before it, so selections [yes, no,
            // yes] receive 0, 1, 1.
            int index = 0;
            foreach (EffectInfo effectInfo in effectInfos)
            {
                effectInfo.Refresh(valueType, valueSetting, index);
                if (effectInfo.IsSelected) index++;
            }
        }

        public static void Apply(this IEnumerable<EffectInfo> effectInfos, Models.ValueType type)
        {
            foreach (EffectInfo effectInfo in effectInfos)
            {
                effectInfo.Apply(type);
            }
        }
    }
}
