using System;

namespace AppLauncher
{
    internal static class Program
    {
        /// <summary>Starts the run-time panel; the first argument is the layout file to open.</summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Launcher.StartApp(args);
        }
    }
}
