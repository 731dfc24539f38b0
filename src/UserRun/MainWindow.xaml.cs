/*
 * Main application window. The constructor builds the XAML, starts shared data and message
 * receiving, binds the shared view model, applies icon, logo and language from package info, and
 * loads UI config. On Loaded it opens the path it was given, if any, and collapses the top menu
 * bar; moving the mouse to the top edge shows the bar again. The bar works as a title bar: a
 * double click toggles maximize and a left press starts a native window drag. Closing stops
 * message receiving and shuts the application down.
 */
using quadaNix.Common;
using quadaNix.GFigure;
using quadaNix.Theme;
using quadaNix.Theme.CDock.Controls;
using quadaNix.Theme.CDock.Layout;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Linq;
using System.Collections.Generic;
using quadaNix.GFigure.Controls;

namespace UserRun
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : QuadaNixWindow
    {
        /// <summary>
        /// Path handed in by the launcher; it is kept until Loaded, where a non-empty value is
        /// opened as a JSON file through the view model.
        /// </summary>
        private string _filePath;

        /// <summary>
        /// 用作窗口移動
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        // 发送消息
        /// <summary>
        /// 用作移動窗口大小小
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="wMsg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);


        public MainWindow(string filePath)
        {
            // An empty handler makes the event non-null from the start, so the delegate passed to
            // the drawing in Dc_system_DrawingAttach holds at least this one.
            UnhandledException += (sender, e) =>
            {
            };

            // Display Window
            InitializeComponent();

            _filePath = filePath;

            // These run after InitializeComponent because they use elements it creates, such as
            // DocumentPane and borer_logo.
            InitData();
            PreLoadSetting();
            LoadPG();
        }


        #region --- Private method ---
        /// <summary>
        /// 初始化資料
        /// </summary>
        private void InitData()
        {
            CommonData.Init();
            quadaNix.GFigure.CommonData.Init();

            MsgManager.StartRecieve();
            CommonData.CMainWindowViewModel.DocPane = DocumentPane;
            // The view model gets DocPane before it becomes the DataContext, so bindings see it
            // already wired to the document pane.
            this.DataContext = CommonData.CMainWindowViewModel;
            // 預設展開
            CommonData.CMainWindowViewModel.FullScreen();
        }

        /// <summary>
        /// 讀取組態
        /// </summary>
        private void PreLoadSetting()
        {
            // Any exception, from reading package info to decoding images or switching language,
            // is caught and ignored, and whatever was not yet applied keeps its XAML default.
            try
            {
                ConfigHelper.ReadPackageInfoData();
                if (ConfigHelper.PackageInfoData == null)
                    return;

                // Convert.FromBase64String throws on null or malformed text, so a bad icon string
                // jumps to the catch and skips the logo and the language.
                byte[] imgByte = System.Convert.FromBase64String(ConfigHelper.PackageInfoData.logo.iconData);
                if (imgByte != null)
                    this.Icon = Lib.ByteArrayToBitmapImage(imgByte);

                imgByte = System.Convert.FromBase64String(ConfigHelper.PackageInfoData.logo.logoData);
                if (imgByte != null)
                {
                    BitmapImage myBitmapImage = Lib.ByteArrayToBitmapImage(imgByte);

                    ImageBrush myBrush = new ImageBrush(myBitmapImage);
                    myBrush.Stretch = Stretch.UniformToFill;

                    this.borer_logo.Background = myBrush;

                    // A height of zero or less is written back to the package info as 40; for
                    // example, a height of -5 gives a 40-pixel logo border.
                    if (ConfigHelper.PackageInfoData.logo.height <= 0)
                        ConfigHelper.PackageInfoData.logo.height = 40;

                    this.borer_logo.Height = ConfigHelper.PackageInfoData.logo.height;
                    this.borer_logo.Margin = new Thickness(0, ConfigHelper.PackageInfoData.logo.margin_top, 0, 0);
                }

                // Only EN maps to ENGLISH; TW maps to TRADITIONALCHINESE and every other value
                // maps to CHINESE, and ChangeLanguage loads the _TW file for both of those.
                switch (ConfigHelper.PackageInfoData.defaultLanguage)
                {
                    case Enum_Language.EN:
                        ChangeLanguage(Enum_LaguageType.ENGLISH);
                        break;
                    case Enum_Language.TW:
                        ChangeLanguage(Enum_LaguageType.TRADITIONALCHINESE);
                        break;
                    default:
                        ChangeLanguage(Enum_LaguageType.CHINESE);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 讀取組態
        /// </summary>
        private void LoadPG()
        {
            LoadUIConfig();
        }

        /// <summary>
        /// 讀取UI組態
        /// </summary>
        private void LoadUIConfig()
        {
            // A null result leaves the existing CommonData.MUIConfig unchanged.
            UIConfig uiConfig = ConfigHelper.LoadUIConfigData();
            if (uiConfig != null)
            {
                CommonData.MUIConfig = uiConfig;
            }
        }

        /// <summary>
        /// 控制UI語系
        /// </summary>
        /// <param name="pLanguageType"></param>
        private void ChangeLanguage(Enum_LaguageType pLanguageType)
        {
            CommonData.CurrentLanguage = pLanguageType;

            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                dictionaryList.Add(dictionary);
            }

            string requestedCulture = string.Empty;
            switch (pLanguageType)
            {
                case Enum_LaguageType.CHINESE:
                    requestedCulture = @"LanguageDictionary_TW.xaml";
                    break;
                case Enum_LaguageType.ENGLISH:
                    requestedCulture = @"LanguageDictionary_EN.xaml";
                    break;
                default:
                    requestedCulture = @"LanguageDictionary_TW.xaml";
                    break;
            }
            // The dictionary is the one whose Source ends with the requested file name.
            var resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source.OriginalString.EndsWith(requestedCulture));
            // Removing and re-adding moves the found dictionary to the end of the merged list, and
            // WPF resolves keys from the last merged dictionary first. For example, if the EN file
            // is last, choosing CHINESE moves the TW file after it.
            Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
            Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
        }

        #endregion

        #region --- Event ---
        /// <summary>
        /// 右側Dock
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void anchorablepane_right_ChildrenCollectionChanged(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LayoutAnchorable LayAnchorable = sender as LayoutAnchorable;

            if (LayAnchorable != null)
            {
            }
        }
        #endregion

        #region --- Public event ---

        public event EventHandler ReadyForInteraction;

        public event EventHandler<UnhandledExceptionNotificationEventArgs> UnhandledException;
        #endregion

        #region --- Public Method ---

        /// <summary>
        /// 設定Dc_system的事件
        /// </summary>
        /// <param name="dw_system"></param>
        protected virtual void Dc_system_DrawingAttach(quadaNix.GFigure.Drawing dw_system)
        {
            dw_system.BehaviorChanged += new Action<Behavior>(Dc_system_BehaviorChanged);
            // This adds the event's current invocation list, so handlers attached to this window's
            // UnhandledException after this call never reach the drawing.
            dw_system.UnhandledException += UnhandledException;
        }

        #endregion

        #region --- Event handler ---

        private void Dc_system_BehaviorChanged(Behavior behavior)
        {
        }

        private void dc_system_Loaded(object sender, System.EventArgs e)
        {
            if (ReadyForInteraction != null)
                ReadyForInteraction(sender, e);
        }

        private void btn_logout_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void btn_maxrestore_Click(object sender, RoutedEventArgs e)
        {
            DoChangWindowSize();
        }

        private void btn_minicmal_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        protected IntPtr CriticalHandle
        {
            get
            {
                // Reads the non-public CriticalHandle property of the WPF Window by reflection to
                // get the native window handle; the lookup repeats on every access.
                return (IntPtr)typeof(Window).GetProperty("CriticalHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(this, new object[0]);
            }
        }

        private void grid_menu_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The double-click test comes first, so a second press of any button toggles the size;
            // a single left press drags, and other single presses do nothing.
            if (e.ClickCount == 2)
                DoChangWindowSize();
            else if (e.ChangedButton == MouseButton.Left)
            {
                ReleaseCapture();
                // 0xA1 is WM_NCLBUTTONDOWN and 0x2 is HTCAPTION, so Windows treats the press as a
                // title-bar press and drags the window once ReleaseCapture has freed the mouse.
                SendMessage(CriticalHandle, 0xA1, 0x2, 0);
            }
        }

        /// <summary>
        /// 處理正常與最大化
        /// </summary>
        private void DoChangWindowSize()
        {
            if (this.WindowState == System.Windows.WindowState.Normal)
                this.WindowState = System.Windows.WindowState.Maximized;
            else
                this.WindowState = System.Windows.WindowState.Normal;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // PreviewMouseDown tunnels down from the window, so a press anywhere in it hides the
            // color picker before the clicked control sees the press.
            quadaNix.GFigure.CommonData.WndColorPicker.Hide();
        }

        /// <summary>
        /// 主頁面載入時開啟傳入的 Json 檔
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(_filePath)) CommonData.CMainWindowViewModel.OpenJsonFile(_filePath);
            // The bar starts hidden with tab state HIDE, so the top-edge check in OnMouseMove
            // works from load.
            HideGridMenu();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Two thresholds give hysteresis: while the bar is hidden it shows once the pointer is
            // above Y=8, and while it is shown it hides only below Y=80. At Y=50 neither state
            // changes.
            switch (dockManager.LayoutDocumentPaneControl.IsTabItemHeaderFloatting)
            {
                case Enum_TabStatus.HIDE:
                    if (e.GetPosition(this).Y < 8)
                        ShowGridMenu();
                    break;
                case Enum_TabStatus.FLOATTING:
                    if (e.GetPosition(this).Y > 80)
                        HideGridMenu();
                    break;
            }
        }


        private void HideGridMenu()
        {
            grid_menu.Height = 0;
            if (dockManager.LayoutDocumentPaneControl != null) dockManager.LayoutDocumentPaneControl.IsTabItemHeaderFloatting = Enum_TabStatus.HIDE;
        }

        private void ShowGridMenu()
        {
            grid_menu.Height = 33;
            dockManager.LayoutDocumentPaneControl.IsTabItemHeaderFloatting = Enum_TabStatus.FLOATTING;
        }

        #endregion

        #region --- Closing ---

        protected override void OnClosing(CancelEventArgs e)
        {
            // 關閉當開啟的 windows
            quadaNix.GFigure.CommonData.WndColorPicker.Close();
            MsgManager.EndRecieve();

            // Shutdown runs before base.OnClosing and ends the application even if other windows
            // are open.
            Application.Current.Shutdown();
            base.OnClosing(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Escape)
            {
                // Escape leaves the full-screen mode that InitData turned on.
                CommonData.CMainWindowViewModel.EndFullScreen();
            }
        }


        #endregion
    }
}
