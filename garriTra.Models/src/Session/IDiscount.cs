/*
 * A discount with a title, a description, a StartAt-to-EndAt window, a visibility flag and a
 * format string.
 */
using System;

namespace garriTra.Models.Session
{
    public interface IDiscount
    {
        string Title { get; }
        string Description { get; }
        DateTime StartAt { get; }
        DateTime EndAt { get; }
        bool Visible { get; }
        string StringFormat { get; }
    }
}
