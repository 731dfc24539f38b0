/*
 * Starts the WPF application. It creates the UserRun App, fills its merged resource dictionaries
 * and sets the default cultures to invariant. It then runs MainWindow as the main window, passing
 * an optional file path from the first argument. The dictionaries must be in place before the
 * window is built, because the window's constructor switches language by searching them.
 */
using System;

namespace AppLauncher
{
    internal static class Launcher
    {
        /// <summary>
        /// Replaces all app-level dictionaries with a fixed list of absolute URIs; ChangeLanguage
        /// later locates the language file among these by the file name that ends its Source.
        /// </summary>
        internal static void StartApp(string[] args) {
            UserRun.App app = new UserRun.App();
            // Clearing first leaves the merged list holding exactly the dictionaries added below,
            // in this order.
            app.Resources.MergedDictionaries.Clear();
            string[] dictionarySources = new string[] { Strings.JsonKeyLookup.Qt3DdKYG62(492), Strings.JsonKeyLookup.Qt3DdKYG62(658), Strings.JsonKeyLookup.Qt3DdKYG62(832), Strings.JsonKeyLookup.Qt3DdKYG62(1026), Strings.JsonKeyLookup.Qt3DdKYG62(1218), Strings.JsonKeyLookup.Qt3DdKYG62(1372), Strings.JsonKeyLookup.Qt3DdKYG62(1552), Strings.JsonKeyLookup.Qt3DdKYG62(1720) };
            foreach (string source in dictionarySources) {
                System.Windows.ResourceDictionary dictionary = new System.Windows.ResourceDictionary();
                dictionary.Source = new System.Uri(source, System.UriKind.Absolute);
                app.Resources.MergedDictionaries.Add(dictionary);
            }
            string filePath = string.Empty;
            // Only the first argument is used; with null or empty args the path stays empty and no
            // file is opened on load.
            if (args != null && args.Length > 0) {
                filePath = args[0];
            }
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
            UserRun.MainWindow mainWindow = new UserRun.MainWindow(filePath);
            app.Run(mainWindow);
        }
    }
}
