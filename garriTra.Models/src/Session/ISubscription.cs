/*
 * A named subscription with a URL icon, a StartAt-to-EndAt period and an Expired flag. It also has
 * long and short format strings and descriptions.
 */
using System;

namespace garriTra.Models.Session
{
    public interface ISubscription : INameWithId
    {
        IUrlIcon Icon { get; }
        DateTime StartAt { get; }
        DateTime EndAt { get; }
        bool Expired { get; }
        string StringFormat { get; }
        string Description { get; }
        string ShortStringFormat { get; }
        string ShortDescription { get; }
    }
}
