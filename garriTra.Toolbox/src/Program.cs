using System;
using System.Windows;
using garriTra.Toolbox.Windows;

namespace garriTra.Toolbox
{
    /// <summary>
    /// Toolkit.exe: the repair window, on its own.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new Application();
            new ToolboxWindow().ShowDialog();
        }
    }
}
