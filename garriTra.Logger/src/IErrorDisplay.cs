/*
 * Declares a contract with two methods, each taking an exception to display.
 */
using System;

namespace garriTra.Logger
{
    public interface IErrorDisplay
    {
        void ShowErrorWindow(Exception exception);
        void ShowErrorDialog(Exception exception);
    }
}
