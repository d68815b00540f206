/*
 * Logging contract with five severity levels; Error and Fatal also have overloads that take an
 * exception along with the message.
 */
using System;
using GalaSoft.MvvmLight.Views;

namespace garriTra.Models.Log
{
    public interface ILogService 
    {
        void Trace(string message);

        void Error(string message);


        void Warn(string message);

        void Info(string message);

        void Fatal(string message);

        void Fatal(string message, Exception e);

        void Error(string message, Exception e);
    }
}
