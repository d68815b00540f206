/*
 * Carries one window message to handlers. The four inputs are fixed at construction, while Result
 * and Cancel are the writable members a handler uses to answer.
 */
using System;

namespace Miniblink.Core
{
	public class WindowProcEventArgs : EventArgs, ICancelEventArgs
	{
		public WindowProcEventArgs(IntPtr hWnd, int message, IntPtr wParam, IntPtr lParam)
		{
			Handle = hWnd;
			Message = message;
			WParam = wParam;
			LParam = lParam;
		}

		public IntPtr Handle { get; }

		public int Message { get; }

		public IntPtr WParam { get; }

		public IntPtr LParam { get; }

		public IntPtr Result { set; get; }

		public bool Cancel { get; set; }
	}
}
