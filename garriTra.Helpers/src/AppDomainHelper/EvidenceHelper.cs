/*
 * Replaces an AppDomain's evidence with a new set whose host evidence is the MyComputer zone,
 * writing it into the private _evidence field by reflection.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Policy;

namespace garriTra.Helpers.AppDomainHelper
{
    public static class EvidenceHelper
    {
        /// <summary>
        /// 改变程序运行所在区域(使它可以调系统类)
        /// </summary>
        /// <param name="currentDomain"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReplaceEvidence(this AppDomain currentDomain)
        {
            var evidence = new Evidence();
            evidence.AddHostEvidence(new Zone(System.Security.SecurityZone.MyComputer));
            // The null-conditional call makes this do nothing when the runtime type has no such
            // field.
            currentDomain.GetType()
                .GetField("_evidence", BindingFlags.NonPublic | BindingFlags.Instance)?
                .SetValue(currentDomain, evidence);
        }
    }
}
