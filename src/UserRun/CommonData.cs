/*
 * Holds static state shared across the application: canvas size, the DSP module parameter table,
 * language and UI settings, the current drawing host, shared brushes and a style, clipboard text,
 * a running flag and a stopwatch. Init must run after the WPF Application and its resources exist.
 * It must also run before DicDSPModuleParam or CMainWindowViewModel is read, since both stay null
 * until then. DPI values are read from the main window on first access.
 */
using quadaNix.Common;
using quadaNix.GFigure.Models;
using quadaNix.Theme;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using UserRun.ViewModels;



namespace UserRun
{
	/// <summary>编译所用的共有数据区</summary>
	public class CommonData
    {
        public static readonly int CanvasHeight = 2400;
        public static readonly int CanvasWidth = 5760;

        /// <summary>当前使用的所有模块参数表</summary>
        public static Dictionary<string, DSPModuleParam> DicDSPModuleParam;

        /// <summary>当前选择的语言</summary>
        public static Enum_LaguageType CurrentLanguage;

        /// <summary>用户界面配置</summary>
        public static UIConfig MUIConfig = new UIConfig();

        private static DrawingHost mCurrentDrawingHost;
        public static DrawingHost MCurrentDrawingHost { get => mCurrentDrawingHost; }
        public static double DPIX
        {
            get
            {
                // Zero means the value has not been read yet, so the first get calls GetDPI.
                // Setting 0 through the setter forces a fresh read on the next get.
                if (dpix == 0d)
                {
                    GetDPI();
                }
                return dpix;
            }
            set => dpix = value;
        }
        public static double DPIY
        {
            get
            {
                // Follows the same rule as DPIX; one GetDPI call fills both values.
                if (dpiy == 0d)
                {
                    GetDPI();
                }
                return dpiy;
            }
            set => dpiy = value;
        }

        /// <summary>
        /// 设置当前DrawingHost
        /// </summary>
        /// <param name="host"></param>
        public static void SetCurrentDrawingHost(DrawingHost host)
        {
            // This is the only writer of mCurrentDrawingHost; MCurrentDrawingHost exposes it
            // read-only.
            mCurrentDrawingHost = host;
        }

        // 常用刷子
        public static SolidColorBrush Background80;
        public static SolidColorBrush PrimaryBrush;

        /// <summary>剪贴板 - 文本</summary>
        public static string ClipBoradForTxt;

        public static Style ExtendDSPModuleStyle;

        /// <summary>// 当前工程是否正在模拟</summary>
        public static bool IsProjectRunning = false;

        public static Stopwatch StopwatchTimer = new Stopwatch();

        public static int TickNumMax = 40;

        public static MainWindowViewModel CMainWindowViewModel;
        private static double dpix;
        private static double dpiy;

        /// <summary>
        /// 初始化函数
        /// </summary>
        public static void Init()
        {
            DicDSPModuleParam = new Dictionary<string, DSPModuleParam>();
            CMainWindowViewModel = new MainWindowViewModel();
            // The stopwatch is started here, so elapsed time counts from Init rather than from
            // class load.
            StopwatchTimer.Start();
            ExtendDSPModuleStyle = Application.Current.TryFindResource("Style.IcoBtnDspModule") as Style; //拓展模块样式
            Background80 = Application.Current.TryFindResource("A3Color.Background80") as SolidColorBrush;
            PrimaryBrush = Application.Current.TryFindResource("A3Color.Primary") as SolidColorBrush;
            // Frozen brushes become read-only and can be shared across threads without being
            // cloned.
            Background80.Freeze();
            PrimaryBrush.Freeze();
        }

        public static void GetDPI()
        {
            // Needs Application.Current.MainWindow to be set. PixelsPerInchX is 96 at 100% display
            // scaling and 144 at 150%.
            DpiScale dpi = VisualTreeHelper.GetDpi(Application.Current.MainWindow);
            dpix = dpi.PixelsPerInchX;
            dpiy = dpi.PixelsPerInchY;
        }
    }
}
