/*
 * Empty application class; Launcher creates it and fills its resources.
 */
using System.Windows;

namespace UserRun
{
    public partial class App : Application
    {
        public App()
        {
        }
    }
}
