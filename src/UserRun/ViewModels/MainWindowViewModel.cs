/*
 * Loads a saved layout from JSON into docked pages, builds each control from the type name stored
 * with it, and binds DSP controls to module parameters shared through CommonData. It then connects
 * over WebSocketHelper to every device address found on those controls. Socket events feed
 * StatusDict, the status LEDs and the reconnect list ChangeStatus, which a 5000 ms timer works
 * through; a 2000 ms heartbeat timer starts once a connection completes. Meter, preset and
 * parameter messages from MsgManager are moved onto the dispatcher and routed either to every
 * module of the sending device or to one meter under an "address:module" key. The constructor
 * needs Application.Current.MainWindow to already be a MainWindow, and DocPane must be assigned
 * before a layout is opened.
 */
using SimpleMvvmToolkit;
using System;
using System.Timers;
using Newtonsoft.Json.Linq;
using quadaNix.Theme;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Input;
using System.Net;
using quadaNix.Protocol;
using Newtonsoft.Json;
using quadaNix.GFigure.Controls;
using quadaNix.GFigure.Models;
using quadaNix.GFigure;
using quadaNix.GFigure.Models.DSP;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Media;
using quadaNix.Common;
using System.Windows.Threading;
using quadaNix.Theme.CDock.Layout;
using System.Dynamic;

namespace UserRun.ViewModels
{
    /// <summary>
    /// View model of the runtime window. Nearly all of its state is per opened layout and is
    /// cleared at the start of InitDrawAreas; DicDefaultPreset and ChangeStatus are not cleared
    /// there.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase<MainWindowViewModel>
    {
        #region 成员变量

        /// <summary>
        /// Created in the constructor and filled through AddLayouts, which keeps only the first
        /// anchorable registered for each layout type.
        /// </summary>
        Dictionary<Enum_LayoutType, LayoutAnchorable> LayoutDict;

        /// <summary>
        /// 文档列表
        /// </summary>
        public List<LayoutDocument> ListDoc = new List<LayoutDocument>();

        /// <summary>
        /// 文档面板
        /// </summary>
        public LayoutDocumentPane DocPane;

        /// <summary>
        /// 混音路由右键菜单
        /// </summary>
        ContextMenu cmenuGain = new ContextMenu();

        /// <summary>
        /// 当前编辑的路由按钮
        /// </summary>
        EditCornerToggleButton ecBtn;

        /// <summary>
        /// 复制的增益值
        /// </summary>
        object copyValue = null;

        /// <summary>
        /// 粘贴菜单项
        /// </summary>
        MenuItem miPaste = new MenuItem();

        /// <summary>
        /// 心跳包定时器
        /// </summary>
        private System.Timers.Timer heartbeatTimer;

        /// <summary>
        /// 自动加载默认方案定时器
        /// </summary>
        private System.Timers.Timer autoPresetTimer;

        /// <summary>
        /// 默认方案字典
        /// </summary>
        private Dictionary<string, bool> DicDefaultPreset = new Dictionary<string, bool>();

        /// <summary>
        /// 全屏可见按钮
        /// </summary>
        private Visibility screenButtonVisible = Visibility.Collapsed;

        /// <summary>
        /// 退出全屏可见按钮
        /// </summary>
        private Visibility exitScreenButtonVisible = Visibility.Visible;

        /// <summary>
        /// 全屏可见按钮
        /// </summary>
        public Visibility ScreenButtonVisible
        {
            // Plain read of the backing field; the setter below keeps this button and the exit
            // button from both being visible.
            get { return screenButtonVisible; }
            set
            {
                screenButtonVisible = value;
                // Making this button visible collapses the exit button through its property
                // setter. That setter only reacts to Visible, so the two setters never call each
                // other more than once. Setting Collapsed here does not make the other button
                // visible.
                if (value == Visibility.Visible)
                {
                    ExitScreenButtonVisible = Visibility.Collapsed;
                }
                // Raised after any change notification for the exit button, so bindings see both
                // values already updated.
                NotifyPropertyChanged(x => x.ScreenButtonVisible);
            }
        }

        /// <summary>
        /// 退出全屏可见按钮
        /// </summary>
        public Visibility ExitScreenButtonVisible
        {
            // Plain read of the backing field for the exit-full-screen button.
            get { return exitScreenButtonVisible; }
            set
            {
                exitScreenButtonVisible = value;
                // Mirror of the rule in ScreenButtonVisible: Visible here collapses the other
                // button, while Collapsed leaves the other button as it is.
                if (value == Visibility.Visible)
                {
                    ScreenButtonVisible = Visibility.Collapsed;
                }
                // Notifies after the partner property, if it changed, has already raised its own
                // notification.
                NotifyPropertyChanged(x => x.ExitScreenButtonVisible);
            }
        }

        /// <summary>
        /// 状态绑定字典
        /// </summary>
        private Dictionary<IPAddress, bool> StatusDict = new Dictionary<IPAddress, bool>();

        /// <summary>
        /// 状态变化字典
        /// </summary>
        private List<IPAddress> ChangeStatus = new List<IPAddress>();

        /// <summary>
        /// 重连进行中
        /// </summary>
        private bool reconnecting;

        /// <summary>
        /// 电平表列表
        /// </summary>
        private Dictionary<string, IMeterReciver> DicMeter = new Dictionary<string, IMeterReciver>();

        /// <summary>
        /// 界面上所有控件
        /// </summary>
        private List<UIElement> ItemList = new List<UIElement>();

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindowViewModel()
        {
            //注册相应消息事件
            RegisterMsgEvents();

            // Builds the right-click menu for mixer route buttons. Its click handlers only read
            // ecBtn when they fire, so nothing about the current button is needed yet.
            ConfigMenu();

            // Only creates the reconnect timer; it stays stopped until SetActiveStatus reports a
            // lost device.
            StartDefaultProjAutoConn();

            // Must exist before AddLayouts is called; AddLayouts does not create it itself.
            LayoutDict = new Dictionary<Enum_LayoutType, LayoutAnchorable>();

            //启动心跳包定时器
            heartbeatTimer = new System.Timers.Timer();
            // System.Timers.Timer counts in milliseconds, so a heartbeat round goes out every 2
            // seconds once started. The timer is started only by ClientSocketHelper_LoadedEvent.
            heartbeatTimer.Interval = 2000;
            // With no SynchronizingObject set, Elapsed is raised on a thread-pool thread, so
            // OnTimerEvent must not touch UI objects.
            heartbeatTimer.Elapsed += new ElapsedEventHandler(OnTimerEvent);

        }

        /// <summary>
        /// 自动加载默认预设值
        /// </summary>
        private void StartDefaultProjAutoConn()
        {
            // AutoReset keeps its default of true, but OnAutoConnTimer stops the timer on entry
            // and restarts it only while devices are still pending.
            autoPresetTimer = new System.Timers.Timer();
            // A pending device is retried 5 seconds after it is queued, and then every 5 seconds
            // until it connects.
            autoPresetTimer.Interval = 5000;
            autoPresetTimer.Elapsed += new ElapsedEventHandler(OnAutoConnTimer);
        }

        /// <summary>
        /// 心跳包发送
        /// </summary>
        /// <param name="c"></param>
        /// <param name="d"></param>
        private void OnTimerEvent(object c, ElapsedEventArgs d)
        {
            // The try only covers enumerating the keys and queuing the tasks. An exception thrown
            // inside a queued task happens later, on that task, and is not caught here.
            try
            {
                // One heartbeat is sent per client listed in WSclientsHeartBeat on each tick,
                // whatever the device's state in StatusDict.
                foreach (IPAddress ip in WebSocketHelper.WSclientsHeartBeat.Keys)
                {
                    // Each send is queued as its own task, so the timer callback returns without
                    // waiting for any socket write.
                    Task.Run(() =>
                    {
                        JsonMsg msg = new JsonMsg();
                        msg.msg_type = JsonMsgType.WS_HeartBeat;
                        // The payload is the local time of day with milliseconds, for example
                        // "14:03:07.250". A new message object is built for each client.
                        msg.contents = DateTime.Now.ToString("HH:mm:ss.fff");
                        // The message is serialized to a JSON string with Json.NET here, while the
                        // preset button handlers pass the JsonMsg object itself to SendMessage.
                        WebSocketHelper.SendMessage(ip,  JsonConvert.SerializeObject(msg));
                    });
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 配置菜单
        /// </summary>
        private void ConfigMenu()
        {
            // The first item opens the separate gain panel popup for the button that was
            // right-clicked.
            MenuItem miGainPanel = new MenuItem();
            miGainPanel.Header = System.Windows.Application.Current.TryFindResource("UCADDPAGE").ToString();
            cmenuGain.Items.Add(miGainPanel);
            miGainPanel.Click += (c, d) =>
            {
                // Every handler in this menu returns early until routeButton_Click has stored a
                // button in ecBtn.
                if (ecBtn == null) { return; }
                // Detaches this menu from the button before the gain panel popup is placed on that
                // same button.
                cmenuGain.PlacementTarget = null;
                var mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;
                // BindingListButton set the button's DataContext to its InputGain value, so the
                // gain panel edits that same gain cell.
                mainWindow.menu_gainpanel.DataContext = ecBtn.DataContext;
                mainWindow.menu_gainpanel.PlacementTarget = ecBtn;
                mainWindow.menu_gainpanel.Placement = PlacementMode.Bottom;
                // Opening the panel raises Menu_gainpanel_Opened, which focuses tbox_gain and
                // marks the button active.
                mainWindow.menu_gainpanel.IsOpen = true;
            };

            // Copy item: keeps the current gain of the right-clicked button for a later paste.
            MenuItem miCopy = new MenuItem();
            miCopy.Header = System.Windows.Application.Current.TryFindResource("SYSADDNEXTPAGE").ToString();
            cmenuGain.Items.Add(miCopy);
            miCopy.Click += (c, d) =>
            {
                if (ecBtn == null) { return; }
                // The value is stored boxed as a float. The as-cast gives null for any DataContext
                // other than NotifyValue<float>, and reading Value on null throws.
                copyValue = (ecBtn.DataContext as NotifyValue<float>).Value;
            };

            // Paste item, kept in a field so CmenuGain_Opened can enable it.
            miPaste.Header = System.Windows.Application.Current.TryFindResource("UCCOPY").ToString();
            cmenuGain.Items.Add(miPaste);
            // Disabled until the first copy. CmenuGain_Opened enables it once copyValue is set,
            // and nothing in this class disables it again.
            miPaste.IsEnabled = false;

            miPaste.Click += (c, d) =>
            {
                // Unboxes the stored float into the current button's gain; the copy item only ever
                // stores a boxed float.
                if (ecBtn == null) { return; }
                (ecBtn.DataContext as NotifyValue<float>).Value = (float)copyValue;
            };

            // The next four items switch a whole row or column of the mixer that owns the clicked
            // button.
            MenuItem miRowOn = new MenuItem();
            miRowOn.Header = System.Windows.Application.Current.TryFindResource("UCTORECALL").ToString();
            cmenuGain.Items.Add(miRowOn);
            miRowOn.Click += (c, d) =>
            {
                if (ecBtn == null) { return; }
                // The module ID is used as the key both in CommonData.DicDSPModuleParam and in
                // that module's DicDSPParams. This matches how InitDSPParams registers a module
                // under its own ID.
                if (CommonData.DicDSPModuleParam.ContainsKey(ecBtn.ModuelID))
                {
                    var param = CommonData.DicDSPModuleParam[ecBtn.ModuelID];
                    if (param.DicDSPParams.ContainsKey(ecBtn.ModuelID))
                    {
                        // The as-cast yields a MainMixer only for mixer modules; the cast is not
                        // checked before use.
                        var mixer = param.DicDSPParams[ecBtn.ModuelID] as MainMixer;
                        // Row items are given the button's OutIndex, while column items below are
                        // given its InIndex.
                        mixer.ToggleRow(ecBtn.OutIndex, true);
                    }
                }
            };

            MenuItem miRowOff = new MenuItem();
            miRowOff.Header = System.Windows.Application.Current.TryFindResource("UCBGALLGAIN").ToString();
            cmenuGain.Items.Add(miRowOff);
            miRowOff.Click += (c, d) =>
            {
                if (ecBtn == null) { return; }
                if (CommonData.DicDSPModuleParam.ContainsKey(ecBtn.ModuelID))
                {
                    var param = CommonData.DicDSPModuleParam[ecBtn.ModuelID];
                    if (param.DicDSPParams.ContainsKey(ecBtn.ModuelID))
                    {
                        var mixer = param.DicDSPParams[ecBtn.ModuelID] as MainMixer;
                        // Same lookup as the row-on item, with false passed to switch that row
                        // off.
                        mixer.ToggleRow(ecBtn.OutIndex, false);
                    }
                }
            };

            MenuItem miColumnOn = new MenuItem();
            miColumnOn.Header = System.Windows.Application.Current.TryFindResource("UCUNLGAIN").ToString();
            cmenuGain.Items.Add(miColumnOn);
            miColumnOn.Click += (c, d) =>
            {
                if (ecBtn == null) { return; }
                if (CommonData.DicDSPModuleParam.ContainsKey(ecBtn.ModuelID))
                {
                    var param = CommonData.DicDSPModuleParam[ecBtn.ModuelID];
                    if (param.DicDSPParams.ContainsKey(ecBtn.ModuelID))
                    {
                        var mixer = param.DicDSPParams[ecBtn.ModuelID] as MainMixer;
                        // Column items pass the button's InIndex instead of its OutIndex.
                        mixer.ToggleColumn(ecBtn.InIndex, true);
                    }
                }
            };

            MenuItem miColumnOff = new MenuItem();
            miColumnOff.Header = System.Windows.Application.Current.TryFindResource("SYSBGNEXTCHNGAIN").ToString();
            cmenuGain.Items.Add(miColumnOff);
            miColumnOff.Click += (c, d) =>
            {
                if (ecBtn == null) { return; }
                if (CommonData.DicDSPModuleParam.ContainsKey(ecBtn.ModuelID))
                {
                    var param = CommonData.DicDSPModuleParam[ecBtn.ModuelID];
                    if (param.DicDSPParams.ContainsKey(ecBtn.ModuelID))
                    {
                        var mixer = param.DicDSPParams[ecBtn.ModuelID] as MainMixer;
                        // Same column lookup, passing false.
                        mixer.ToggleColumn(ecBtn.InIndex, false);
                    }
                }
            };

            MenuItem miAllOff = new MenuItem();
            miAllOff.Header = System.Windows.Application.Current.TryFindResource("SYSUNNEXTCHNLGAIN").ToString();
            cmenuGain.Items.Add(miAllOff);
            miAllOff.Click += (c, d) =>
            {
                if (ecBtn == null) { return; }
                if (CommonData.DicDSPModuleParam.ContainsKey(ecBtn.ModuelID))
                {
                    var param = CommonData.DicDSPModuleParam[ecBtn.ModuelID];
                    if (param.DicDSPParams.ContainsKey(ecBtn.ModuelID))
                    {
                        var mixer = param.DicDSPParams[ecBtn.ModuelID] as MainMixer;
                        // Only the module is taken from the button; its indices are ignored and
                        // the whole mixer is switched off.
                        mixer.ToggleAll(false);
                    }
                }
            };

            MenuItem miResetGains = new MenuItem();
            miResetGains.Header = System.Windows.Application.Current.TryFindResource("SYSBGALLGAIN").ToString();
            cmenuGain.Items.Add(miResetGains);

            miResetGains.Click += (c, d) =>
            {
                if (ecBtn == null) { return; }
                if (CommonData.DicDSPModuleParam.ContainsKey(ecBtn.ModuelID))
                {
                    var param = CommonData.DicDSPModuleParam[ecBtn.ModuelID];
                    if (param.DicDSPParams.ContainsKey(ecBtn.ModuelID))
                    {
                        var mixer = param.DicDSPParams[ecBtn.ModuelID] as MainMixer;
                        // Resets every gain of the mixer, again using only the module ID of the
                        // clicked button.
                        mixer.resetAllGainsValue();
                    }
                }
            };
        }

        /// <summary>
        /// 注册消息事件
        /// </summary>
        private void RegisterMsgEvents()
        {
            //绑定打开图纸事件
            MsgManager.DocOpened += MsgManager_DocOpened;

            //TCP连接队列
            quadaNix.Protocol.WebSocketHelper.WebSocketOpened += ClientSocketHelper_ConnectEvent;
            // Closed, error and connected events reach this class from socket threads. Their
            // handlers update StatusDict directly and leave UI work to the dispatcher.
            quadaNix.Protocol.WebSocketHelper.WebSocketClosed += ClientSocketHelper_ClosedEvent;
            quadaNix.Protocol.WebSocketHelper.WebSocketError += ClientSocketHelper_LoseEvent;
            // This "connected" event only starts the heartbeat timer; the status flag is set by
            // the "opened" handler.
            quadaNix.Protocol.WebSocketHelper.WebSocketConnected += ClientSocketHelper_LoadedEvent;

            //接受meter
            MsgManager.MeterGetted += MsgManager_MeterGetted;

            //拉取预设数据
            MsgManager.PresetDataPulled += MsgManager_PresetDataPulled;

            //打设参数
            MsgManager.ParamItemsSetted += MsgManager_ParamItemsSetted;

            //预设呼叫
            MsgManager.PresetCallEvent += MsgManager_PresetCallEvent;

            // The cast gives null if the main window is not a MainWindow, so the view model must
            // be created after the main window has been assigned.
            var mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;

            // These handlers keep ecBtn.IsActive in step with whichever of the two menus is
            // showing.
            mainWindow.menu_gainpanel.Opened += Menu_gainpanel_Opened;
            mainWindow.menu_gainpanel.Closed += Menu_gainpanel_Closed;
            mainWindow.menu_gainpanel.IsVisibleChanged += Menu_gainpanel_IsVisibleChanged;
            cmenuGain.Opened += CmenuGain_Opened;
            // CmenuGain_Opened enables paste; CmenuGain_Closed clears the active mark unless the
            // gain panel took over.
            cmenuGain.Closed += CmenuGain_Closed;
        }

        /// <summary>
        /// Applies each parameter of a called preset to every module that belongs to the device
        /// which sent the message.
        /// </summary>
        private void MsgManager_PresetCallEvent(object sender, NetEventArgs e)
        {
            DSPPreset param = e.obj as DSPPreset;
            // Anything other than a DSPPreset is ignored.
            if (param == null) return;
            System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                // Runs on the UI thread because SetParam changes values that controls are bound
                // to.
                if (param.Params != null && param.Params.Count() > 0)
                {
                    param.Params.ForEach(c =>
                    {
                        // The module query runs again for each parameter. A device with no modules
                        // yields an empty sequence, and then nothing is set.
                        var modules = CommonData.DicDSPModuleParam.Values.Where(d => { return d.DevIP.Equals(e.IP); });
                        if (modules != null)
                        {
                            foreach (var item in modules)
                            {
                                // Each module of the device receives every parameter in the
                                // preset.
                                item.SetParam(c);
                            }
                        }
                    });
                }
            });
        }

        /// <summary>
        /// 设备连接完成，启动心跳
        /// </summary>
        /// <param name="e"></param>
        /// <param name="args"></param>
        private void ClientSocketHelper_LoadedEvent(object e, NetEventArgs args)
        {
            // Starts the heartbeat at the first completed connection; later connections call Start
            // on the already running timer.
            heartbeatTimer.Start();
        }

        private void Menu_gainpanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The popup's PlacementTarget is cleared as soon as it hides, so it no longer refers
            // to the route button it was placed on.
            if (!(bool)e.NewValue)
            {
                var menu = sender as ContextMenu;
                menu.PlacementTarget = null;
            }
        }

        /// <summary>
        /// Closing the route menu clears the active mark only when the gain panel is not showing.
        /// When the menu closed because "gain panel" was chosen, the panel keeps the button
        /// highlighted.
        /// </summary>
        private void CmenuGain_Closed(object sender, RoutedEventArgs e)
        {
            var mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;
            if (!mainWindow.menu_gainpanel.IsVisible)
            {
                if (ecBtn != null)
                {
                    ecBtn.IsActive = false;
                }
            }
        }

        /// <summary>
        /// Paste stays disabled until something has been copied.
        /// </summary>
        private void CmenuGain_Opened(object sender, RoutedEventArgs e)
        {
            //已有复制值时允许粘贴
            if (copyValue != null)
            {
                miPaste.IsEnabled = true;
            }
        }

        /// <summary>
        /// The gain panel always clears the active mark of the current button when it closes.
        /// </summary>
        private void Menu_gainpanel_Closed(object sender, RoutedEventArgs e)
        {
            if (ecBtn != null)
            {
                ecBtn.IsActive = false;
            }
        }

        private void Menu_gainpanel_Opened(object sender, RoutedEventArgs e)
        {
            var mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;

            // Focus moves to the gain text box so the value can be typed straight away.
            mainWindow.tbox_gain.Focus();

            if (ecBtn != null)
            {
                ecBtn.IsActive = true;
            }
        }

        /// <summary>
        /// 添加窗口布局
        /// </summary>
        /// <param name="layoutType"></param>
        /// <param name="layout"></param>
        public void AddLayouts(Enum_LayoutType layoutType, LayoutAnchorable layout)
        {
            // A second registration for the same layout type is ignored; the first anchorable
            // stays in LayoutDict.
            if (!LayoutDict.ContainsKey(layoutType))
            {
                LayoutDict.Add(layoutType, layout);
            }
        }

        /// <summary>
        /// 添加系统管理图纸
        /// </summary>
        /// <param name="title"></param>
        public LayoutDocument AddSystemDiagramDoc(string title)
        {
            // Builds one page: a document that cannot be closed, holding a fresh DrawingHost,
            // added to both ListDoc and DocPane.
            LayoutDocument layoutDocument = new LayoutDocument();
            layoutDocument.Title = title;

            // Because system pages cannot be closed, ldoc_Closed is not attached here.
            layoutDocument.CanClose = false;

            // Each page gets its own host with a new ID from Lib.NewGuid16.
            // layoutDocument_IsActiveChanged compares these IDs.
            DrawingHost drawingHost = new DrawingHost(Enum_ComponentType.DEVICE, Lib.NewGuid16());

            layoutDocument.Content = drawingHost;
            layoutDocument.LayoutType = Enum_LayoutType.SYSTEM;
            // Activating the page makes its host the current drawing host in CommonData.
            layoutDocument.IsActiveChanged += new EventHandler(layoutDocument_IsActiveChanged);

            // ListDoc is walked by SetActiveStatus and the close handler to reach the controls of
            // every page.
            ListDoc.Add(layoutDocument);

            // DocPane has to be assigned by the window before any page is added.
            DocPane.Children.Add(layoutDocument);

            return layoutDocument;
        }

        /// <summary>
        /// 结合图纸与drawing
        /// </summary>
        /// <param name="layoutDocument"></param>
        private void SetDocToDrawing(LayoutDocument layoutDocument)
        {
            // Marks a document as a device drawing and wires activation and closing to the hosted
            // drawing.
            layoutDocument.LayoutType = Enum_LayoutType.DEVICE;
            layoutDocument.IsActiveChanged += new EventHandler(layoutDocument_IsActiveChanged);
            // Closing such a document disposes its DrawingHost.
            layoutDocument.Closed += new EventHandler(ldoc_Closed);
        }

        /// <summary>
        /// 关闭文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ldoc_Closed(object sender, EventArgs e)
        {
            // The as-cast to DrawingHost assumes the document's Content is a host.
            var ldoc = sender as LayoutDocument;
            if (ldoc != null)
            {
                (ldoc.Content as DrawingHost).Dispose();
            }
        }

        /// <summary>
        /// 文档激活，切换当前绘图区
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void layoutDocument_IsActiveChanged(object sender, EventArgs e)
        {
            var ldoc = sender as LayoutDocument;
            if (ldoc != null)
            {
                // Only activation matters here; when a document becomes inactive the current host
                // stays as it is.
                DrawingHost host = ldoc.Content as DrawingHost;
                if (ldoc.IsActive)
                {
                    // Reactivating the page that is already current does nothing, so
                    // SetCurrentDrawingHost only runs when the host actually changes.
                    if (CommonData.MCurrentDrawingHost != null && CommonData.MCurrentDrawingHost.ID == host.ID)
                    {
                        return;
                    }
                    CommonData.SetCurrentDrawingHost(host);
                }
            }
        }

        /// <summary>
        /// 打开文档
        /// </summary>
        /// <param name="fileName"></param>
        public void OpenJsonFile(string fileName)
        {
            // A missing file is ignored without any message.
            if (File.Exists(fileName))
            {
                string strJson = File.ReadAllText(fileName);
                // Files may hold either plain JSON or a Base64 string that ZipHelper decompresses
                // into the JSON text.
                if (Lib.IsBase64(strJson))
                {
                    strJson = ZipHelper.Decompress(strJson);
                }
                // MsgManager raises DocOpened, and MsgManager_DocOpened receives this JSON text as
                // its sender argument.
                MsgManager.Notify_DocOpened(strJson);
            }
        }

        #endregion

        #region Private 文档操作方法

        /// <summary>
        /// 打开文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MsgManager_DocOpened(object sender, EventArgs e)
        {
            // async void: an exception from InitDrawAreas is not observed by any caller and
            // surfaces on the dispatcher.
            await InitDrawAreas(sender);
        }

        /// <summary>
        /// 初始化绘图区域
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task InitDrawAreas(object data)
        {
            // The whole parse and page build runs on the UI thread at Render priority. Awaiting
            // the DispatcherOperation waits until that queued work has finished.
            await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (data != null)
                {
                    // The text must be a JSON object; JObject.Parse throws on anything else.
                    JObject jobj = JObject.Parse(data.ToString());
                    if (jobj != null)
                    {
                        // Opening a layout clears the document pane, the device status map and
                        // the pages, controls and meters of a previously opened layout, so its
                        // devices are not reconnected and its controls are not set up again.
                        DocPane.Children.Clear();

                        // StatusDict is cleared, so OpenAllDevice only connects to addresses found
                        // in the new layout. ChangeStatus is not cleared here.
                        StatusDict.Clear();
                        ListDoc.Clear();
                        ItemList.Clear();
                        DicMeter.Clear();

                        // The layout must contain a pages array; each entry becomes one document,
                        // in file order.
                        var pages = jobj[Constants.PAGES].Select(p => p);

                        foreach (var p in pages)
                        {
                            //图纸内容信息初始化
                            LayoutDocument ldoc = AddSystemDiagramDoc(p[Constants.NAME] == null ?
                                "" : p[Constants.NAME].ToString());
                            ldoc.CanFloat = false;
                            // The page must have a controls array, since Select on a missing token
                            // throws before AddPanels can check for null.
                            var ctrls = p[Constants.CONTROLS].Select(c => c);

                            DrawingHost host = ldoc.Content as DrawingHost;

                            //宽度
                            if (p[Constants.WIDTH] != null)
                            {
                                // Stored width is reduced by 3, e.g. a width of "1024" becomes
                                // 1021. double.Parse uses the current culture.
                                host.DrawingControl.DisplayPageWidth = double.Parse(p[Constants.WIDTH].ToString()) - 3;
                            }

                            //高度
                            if (p[Constants.HEIGHT] != null)
                            {
                                // Height is treated the same way, e.g. "768" becomes 765.
                                host.DrawingControl.DisplayPageHeight = double.Parse(p[Constants.HEIGHT].ToString()) - 3;
                            }

                            if (p[Constants.DOC_MODE] != null)
                            {
                                // The stored integer is cast to Enum_ScreenScale without checking
                                // that it names a defined value.
                                host.DrawingControl.ScreenScale = (Enum_ScreenScale)int.Parse(p[Constants.DOC_MODE].ToString());
                            }

                            if (p[Constants.BK_GROUND] != null && !string.IsNullOrEmpty(p[Constants.BK_GROUND].ToString()))
                            {
                                BrushConverter bc = new BrushConverter();
                                // BrushConverter accepts color text such as "#FF202020" or a named
                                // color and throws on anything it cannot parse. An empty value
                                // keeps the host's default background.
                                host.DrawingControl.Bkground = (Brush)bc.ConvertFromString(p[Constants.BK_GROUND].ToString());
                            }

                            // Adds the controls to this page's host and records their device
                            // addresses before the next page is read.
                            AddPanels(ctrls, host, pages);
                        }

                        //连接全部设备
                        OpenAllDevice();
                    }
                }
            }), DispatcherPriority.Render);
        }

        /// <summary>
        /// 添加内容插件
        /// </summary>
        /// <param name="p"></param>
        /// <param name="dwHost"></param>
        /// <param name="pages"></param>
        private void AddPanels(IEnumerable<JToken> p, DrawingHost dwHost, IEnumerable<JToken> pages)
        {
            // Returns only when the whole control list is null.
            if (p == null) return;
            //清空全部
            dwHost.DrawingControl.InitDrawing(true);

            foreach (var it in p)
            {
                Type type;
                string strType = it[Constants.TYPE].ToString();

                // The control types are looked up in the first loaded assembly whose name contains
                // ".Controls". This search is repeated for each control.
                var controlsAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => { return x.GetName().Name.Contains(".Controls"); });

                // The stored type name must be a full type name that exists in that assembly.
                type = controlsAssembly.GetType(strType);

                // An unknown type ends the whole page, not just this control. Later controls on
                // the page are skipped, and DelayItemList and the ActionManager clear do not run
                // for it.
                if (type == null) { return; }

                // The control's own JSON is deserialized straight into that type, so its
                // properties come from the stored fields.
                var newPanel = JsonConvert.DeserializeObject(it.ToString(), type);

                if (newPanel == null) { return; }

                //添加项目全局
                var ui = (UIElement)newPanel;

                // ItemList collects the controls of every page in this layout; it is only cleared
                // when a layout is opened.
                ItemList.Add(ui);

                if (newPanel is IUserBase)
                {
                    // Position and stacking order on the canvas come from the control's stored
                    // Pt_X, Pt_Y and ZIndex.
                    Canvas.SetLeft(ui, (newPanel as IUserBase).Pt_X);
                    Canvas.SetTop(ui, (newPanel as IUserBase).Pt_Y);
                    Canvas.SetZIndex(ui, (newPanel as IUserBase).ZIndex);
                }

                //设置readonly为true
                if (newPanel is UserEditLabel)
                {
                    (newPanel as UserEditLabel).IsReadOnly = true;
                }

                // The control must be on the page before CheckIPAddrToDict runs, because
                // routeButton_Checked later looks at its Parent.
                dwHost.DrawingControl.Children.Add(ui);

                // Records the control's device address and wires the handlers it needs for its
                // type.
                CheckIPAddrToDict(newPanel);
            }
            // Runs over ItemList, which at this point holds the controls of this page and of every
            // page added before it in the same layout.
            DelayItemList();
            if (dwHost.DrawingControl.Drawing != null)
            {
                // The drawing's ActionManager is cleared after the page has been filled.
                dwHost.DrawingControl.Drawing.ActionManager.Clear();
            }
        }

        private void DelayItemList()
        {
            // Only controls implementing IDSPUserBase get parameters bound and mixer handlers
            // attached.
            if (ItemList.Count > 0)
            {
                var dsplist = ItemList.Where(c => { return c is IDSPUserBase; });
                dsplist.ForEach(InitDSPItem);
            }
        }

        #endregion

        #region Private 全局操作

        /// <summary>
        /// 检查IP地址存入字典BIND状态
        /// </summary>
        /// <param name="newPanel"></param>
        private void CheckIPAddrToDict(object newPanel)
        {
            // This test stands on its own, and the chain below still runs for the same control. A
            // DSP control that is also, for example, a UserGain passes through both.
            if (newPanel is IDSPUserBase)
            {
                IDSPUserBase ctrl = newPanel as IDSPUserBase;
                // The default address marks a control with no device. Such controls, and those
                // whose address text does not parse, are never added to StatusDict.
                IPAddress address = IPAddress.Parse(Constants.DEFAULT_IPADDRESS);
                if (ctrl.IPAddr != Constants.DEFAULT_IPADDRESS && IPAddress.TryParse(ctrl.IPAddr, out address))
                {
                    lock (StatusDict)
                    {
                        // Several controls can share a device; only the first adds it, with the
                        // connection flag false until the device connects.
                        if (!StatusDict.ContainsKey(address))
                        {
                            StatusDict.Add(address, false);
                        }
                    }
                    if (newPanel is IMeterReciver)
                    {
                        // MsgManager_MeterGetted builds its key from IPAddress.ToString(). A meter
                        // only receives data if its IPAddr text matches that form exactly, e.g. no
                        // leading zeros or spaces.
                        string key = ctrl.IPAddr + Constants.COLON + ctrl.ModuelID;
                        if (!DicMeter.ContainsKey(key))
                        {
                            // Only the first meter for an address and module pair is kept; a
                            // second control with the same pair never receives meter data.
                            DicMeter.Add(key, newPanel as IMeterReciver);
                        }
                    }
                }
            }
            // In the else-if chain below, the first matching type wins, so a control that matches
            // several tests is only handled by the earliest branch.
            if (newPanel is PresetButton)
            {
                PresetButton ctrl = newPanel as PresetButton;
                // Preset buttons send call or save messages on click; see presetButton_Click.
                ctrl.Click += new RoutedEventHandler(presetButton_Click);
                IPAddress address = IPAddress.Parse(Constants.DEFAULT_IPADDRESS);
                if (ctrl.IPAddr != Constants.DEFAULT_IPADDRESS && IPAddress.TryParse(ctrl.IPAddr, out address))
                {
                    lock (StatusDict)
                    {
                        if (!StatusDict.ContainsKey(address))
                        {
                            StatusDict.Add(address, false);
                        }
                    }
                }
            }
            else if (newPanel is StatusLED)
            {
                StatusLED ctrl = newPanel as StatusLED;
                IPAddress address = IPAddress.Parse(Constants.DEFAULT_IPADDRESS);
                if (ctrl.IPAddr != Constants.DEFAULT_IPADDRESS && IPAddress.TryParse(ctrl.IPAddr, out address))
                {
                    lock (StatusDict)
                    {
                        if (!StatusDict.ContainsKey(address))
                        {
                            StatusDict.Add(address, false);
                        }
                    }
                }
            }
            else if (newPanel is RoutePageButton)
            {
                RoutePageButton ctrl = (RoutePageButton)newPanel;
                // Checking a route page button rebinds the crosspoints, mutes and labels of its
                // mixer to a new index range.
                ctrl.Checked += new RoutedEventHandler(routeButton_Checked);        //绑定值变化路由按钮
            }
            else if (newPanel is UserPresetButton)
            {
                UserPresetButton ctrl = (UserPresetButton)newPanel;
                ctrl.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(userPresetButton_Click);
                // The handler is removed before it is added, so it is attached only once even if
                // this control is processed again.
                ctrl.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(userPresetButton_Click);
                IPAddress address = IPAddress.Parse(Constants.DEFAULT_IPADDRESS);
                if (ctrl.IPAddr != Constants.DEFAULT_IPADDRESS && IPAddress.TryParse(ctrl.IPAddr, out address))
                {
                    lock (StatusDict)
                    {
                        if (!StatusDict.ContainsKey(address))
                        {
                            StatusDict.Add(address, false);
                        }
                    }
                }
            }
            else if (newPanel is UserMuteButton)
            {
                UserMuteButton ctrl = (UserMuteButton)newPanel;
                // Glass button style from the application resources.
                ctrl.Style = (Style)System.Windows.Application.Current.TryFindResource(Constants.ID_STYLE_GLASS_BUTTON);
                IPAddress address = IPAddress.Parse(Constants.DEFAULT_IPADDRESS);
                if (ctrl.IPAddr != Constants.DEFAULT_IPADDRESS && IPAddress.TryParse(ctrl.IPAddr, out address))
                {
                    lock (StatusDict)
                    {
                        if (!StatusDict.ContainsKey(address))
                        {
                            StatusDict.Add(address, false);
                        }
                    }
                }
            }
            else if (newPanel is UserLevel)
            {
                UserLevel ctrl = (UserLevel)newPanel;
                // Meter modules and other level modules use different styles.
                if (ctrl.DSPModuleType == Enum_DSPModuleType.Meter)
                {
                    ctrl.Style = (Style)System.Windows.Application.Current.TryFindResource("ID_STYLE_METER");
                }
                else
                {
                    ctrl.Style = (Style)System.Windows.Application.Current.TryFindResource("ID_STYLE_METER_LEVEL");
                }
                IPAddress address = IPAddress.Parse(Constants.DEFAULT_IPADDRESS);
                if (ctrl.IPAddr != Constants.DEFAULT_IPADDRESS && IPAddress.TryParse(ctrl.IPAddr, out address))
                {
                    lock (StatusDict)
                    {
                        if (!StatusDict.ContainsKey(address))
                        {
                            StatusDict.Add(address, false);
                        }
                    }
                }
            }
            else if (newPanel is UserGain)
            {
                UserGain ctrl = (UserGain)newPanel;
                ctrl.Style = (Style)System.Windows.Application.Current.TryFindResource(Constants.ID_STYLE_MIXER_GAIN);
                IPAddress address = IPAddress.Parse(Constants.DEFAULT_IPADDRESS);
                if (ctrl.IPAddr != Constants.DEFAULT_IPADDRESS && IPAddress.TryParse(ctrl.IPAddr, out address))
                {
                    lock (StatusDict)
                    {
                        if (!StatusDict.ContainsKey(address))
                        {
                            StatusDict.Add(address, false);
                        }
                    }
                }
            }
            else if (newPanel is UserChan)
            {
                UserChan ctrl = (UserChan)newPanel;
                ctrl.Style = (Style)System.Windows.Application.Current.TryFindResource(Constants.ID_STYLE_USER_CHAN);
                IPAddress address = IPAddress.Parse(Constants.DEFAULT_IPADDRESS);
                if (ctrl.IPAddr != Constants.DEFAULT_IPADDRESS && IPAddress.TryParse(ctrl.IPAddr, out address))
                {
                    lock (StatusDict)
                    {
                        if (!StatusDict.ContainsKey(address))
                        {
                            StatusDict.Add(address, false);
                        }
                    }
                }
            }
            else if (newPanel is UserMixerButton)
            {
                UserMixerButton ctrl = (UserMixerButton)newPanel;
                ctrl.Style = (Style)System.Windows.Application.Current.TryFindResource("ID_STYLE_MIXER_MODULE");
                IPAddress address = IPAddress.Parse(Constants.DEFAULT_IPADDRESS);
                if (ctrl.IPAddr != Constants.DEFAULT_IPADDRESS && IPAddress.TryParse(ctrl.IPAddr, out address))
                {
                    lock (StatusDict)
                    {
                        if (!StatusDict.ContainsKey(address))
                        {
                            StatusDict.Add(address, false);
                        }
                    }
                }
            }
            else if (newPanel is UserMixerGain)
            {
                // Mixer gain controls only get a style; their address is not registered.
                UserMixerGain ctrl = (UserMixerGain)newPanel;
                ctrl.Style = (Style)System.Windows.Application.Current.TryFindResource("ID_STYLE_MIXER_GAINMODULE");
            }
            else if (newPanel is UserCheckButton)
            {
                UserCheckButton ctrl = (UserCheckButton)newPanel;
                // Check buttons and plain buttons are always enabled at run time.
                ctrl.IsEnabled = true;
            }
            else if (newPanel is UserButton)
            {
                UserButton ctrl = (UserButton)newPanel;
                ctrl.IsEnabled = true;
            }
        }

        /// <summary>
        /// 初始化DSP控件参数与事件
        /// </summary>
        /// <param name="item"></param>
        private void InitDSPItem(UIElement item)
        {
            // Parameters are bound first, so the DataContext used by the interlock below already
            // exists.
            InitDSPParams(item as IDSPUserBase);
            IDSPUserBase ctrl = item as IDSPUserBase;
            // Only mixer crosspoints, with both an input and an output index of zero or more, get
            // extra handling.
            if (ctrl.DSPModuleType == Enum_DSPModuleType.Mixer && ctrl.InIndex >= 0 && ctrl.OutIndex >= 0)
            {
                //混音路由按钮
                if (item is EditCornerToggleButton)
                {
                    (item as EditCornerToggleButton).PreviewMouseRightButtonUp += new MouseButtonEventHandler(routeButton_Click);
                }
                else if (item is UserMixerButton)
                {
                    //选中互锁列
                    if ((item as UserMixerButton).RowInterlock)
                    {
                        // With row interlock on, switching one input on for an output switches off
                        // every other input on that output of the same module and device.
                        if ((item as UserMixerButton).DataContext is NotifyValue<bool>)
                        {
                            ((item as UserMixerButton).DataContext as NotifyValue<bool>).PropertyChanged +=
                                (s, e) =>
                                {
                                    // The interlock only acts once a default preset has been
                                    // recorded for the device in MsgManager_PresetDataPulled.
                                    if (DicDefaultPreset.ContainsKey((item as UserMixerButton).IPAddr))
                                    {
                                        // Looks up the button whose bound value raised the change.
                                        var crsbtn = ItemList.FirstOrDefault(o =>
                                        {
                                            return o is UserMixerButton && (o as UserMixerButton).DataContext == s;
                                        });

                                        // Only a switch to true triggers the interlock. The
                                        // switch-offs below raise false, so they do not cascade.
                                        if (crsbtn != null && (s as NotifyValue<bool>).Value)
                                        {
                                            var source = (UserMixerButton)crsbtn;
                                            // Other buttons count only if they share module,
                                            // device and output, have a different input, and are
                                            // currently on.
                                            var others = ItemList.Where(o =>
                                            {
                                                return o is UserMixerButton &&
                                                (o as UserMixerButton).ModuelID == source.ModuelID &&
                                                (o as UserMixerButton).IPAddr == source.IPAddr &&
                                                (o as UserMixerButton).OutIndex == source.OutIndex &&
                                                (o as UserMixerButton).InIndex != source.InIndex &&
                                                (o as UserMixerButton).DataContext != null &&
                                                (o as UserMixerButton).DataContext is NotifyValue<bool> &&
                                                ((o as UserMixerButton).DataContext as NotifyValue<bool>).Value;
                                            }).ToList();
                                            if (others.Count > 0)
                                            {
                                                others.ForEach(d =>
                                                {
                                                    // Each switch-off is queued through Task.Run and
                                                    // then Dispatcher.Invoke, so it runs after the
                                                    // current change notification has finished on the UI
                                                    // thread.
                                                    Task.Run(() =>
                                                    {
                                                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                                        {
                                                            ((d as UserMixerButton).DataContext as NotifyValue<bool>).Value = false;
                                                            ((d as UserMixerButton).DataContext as NotifyValue<bool>).OnPropertyChanged();
                                                        });
                                                    });
                                                });
                                            }
                                        }
                                    }
                                };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 初始化Dsp参数
        /// </summary>
        /// <param name="ctrl"></param>
        private void InitDSPParams(IDSPUserBase ctrl)
        {
            // Controls with an empty module ID are left unbound.
            if (!string.IsNullOrEmpty(ctrl.ModuelID))
            {
                // The first control of a module creates and registers the parameters; later
                // controls with the same ID reuse them.
                if (!CommonData.DicDSPModuleParam.ContainsKey(ctrl.ModuelID))
                {
                    DSPModuleParam modPara = new DSPModuleParam();
                    // The module's device is taken from the first control seen for it;
                    // IPAddress.Parse throws on address text that does not parse.
                    modPara.DevIP = IPAddress.Parse(ctrl.IPAddr);
                    BaseParam AddParam;
                    switch (ctrl.DSPModuleType)
                    {
                        case Enum_DSPModuleType.Mixer:
                        case Enum_DSPModuleType.Router:
                            // Mixer and router modules start from DEFAULT_MIXER, every other type
                            // from DEFAULT_PARAM.
                            AddParam = modPara.InitParam(ctrl.DSPModuleType, ctrl.ModuelID, 0, Constants.DEFAULT_MIXER);
                            break;

                        default:
                            AddParam = modPara.InitParam(ctrl.DSPModuleType, ctrl.ModuelID, 0, Constants.DEFAULT_PARAM);
                            break;
                    }
                    // When InitParam returns null nothing is registered, so the next control with
                    // the same ID tries again.
                    if (AddParam != null)
                    {
                        // Notify values are set up before the control binds, so the control binds
                        // to its final value objects.
                        modPara.InitNotifyValue();
                        ctrl.BindData(AddParam);
                        // From here on this object is what SetParam, SetPreset and the meter
                        // subscription find by device address.
                        CommonData.DicDSPModuleParam.Add(ctrl.ModuelID, modPara);
                    }
                }
                else
                {
                    // All controls of one module bind to the same parameter object and so show
                    // each other's changes.
                    ctrl.BindData(CommonData.DicDSPModuleParam[ctrl.ModuelID].DicDSPParams[ctrl.ModuelID]);
                }
            }
        }

        /// <summary>
        /// 全部设备呼叫
        /// </summary>
        private async void OpenAllDevice()
        {
            // Walks every device address collected while the layout was built; each Connect is
            // awaited in turn with an 8000 value, so one slow device delays the connect of every
            // device after it. Only devices that connect get their status LED lit, their meters
            // subscribed and a default preset requested. The loop walks a copy of the addresses, as
            // a layout opened meanwhile clears and refills StatusDict.
            foreach (var s in StatusDict.Keys.ToList())
            {
                //连接是否成功
                if (await WebSocketHelper.Connect(s, 8000))
                {
                    // Only lights the status LEDs; the connection flag in StatusDict is set by
                    // ClientSocketHelper_ConnectEvent.
                    SetActiveStatus(s, true);

                    //发送所有Sub请求
                    SubScribeAllMeterAddress(s);

                    //获取默认预设
                    GetDefaultPreset(s);
                }
            }
        }

        /// <summary>
        /// 获取默认预设
        /// </summary>
        /// <param name="ip"></param>
        private void GetDefaultPreset(IPAddress ip)
        {
            // Only sends the request; any preset that comes back arrives through
            // MsgManager_PresetDataPulled.
            CmdManager.GetDefaultPreset(ip);
        }

        /// <summary>
        /// 设备客户端连接关闭
        /// </summary>
        /// <param name="e"></param>
        /// <param name="args"></param>
        private void ClientSocketHelper_ClosedEvent(object e, NetEventArgs args)
        {
            // Addresses not in the current layout are ignored.
            if (StatusDict.ContainsKey(args.IP))
            {
                StatusDict[args.IP] = false;
                // Besides turning the LEDs off, this queues the device for reconnection and starts
                // the reconnect timer.
                SetActiveStatus(args.IP, false);
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //电平表复位
                    float[] fval = new float[128];
                    for (int i = 0; i < fval.Length; i++)
                    {
                        fval[i] = -98f;
                    }
                    foreach (var layout in ListDoc)
                    {
                        foreach (var ctr in (layout.Content as DrawingHost).DrawingControl.Children)
                        {
                            // The device is matched by comparing IPAddr text with the address's
                            // ToString().
                            if (ctr is Meter && (ctr as Meter).IPAddr == args.IP.ToString())
                            {
                                (ctr as Meter).ReceiveMeter(fval);
                            }
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// 设备客户端连接失败
        /// </summary>
        /// <param name="e"></param>
        /// <param name="args"></param>
        private void ClientSocketHelper_LoseEvent(object e, NetEventArgs args)
        {
            // Same handling as a closed connection, except that meters are not reset.
            if (StatusDict.ContainsKey(args.IP))
            {
                StatusDict[args.IP] = false;
                SetActiveStatus(args.IP, false);
            }
        }

        /// <summary>
        /// 设备客户端连接成功
        /// </summary>
        /// <param name="e"></param>
        /// <param name="args"></param>
        private void ClientSocketHelper_ConnectEvent(object e, NetEventArgs args)
        {
            //标记为连接成功
            if (StatusDict.ContainsKey(args.IP))
            {
                // Only the flag changes here; the LEDs are set by whoever awaited Connect.
                StatusDict[args.IP] = true;
            }
        }

        /// <summary>
        /// 全屏显示
        /// </summary>
        public void FullScreen()
        {
            // ResizeMode and the max/restore button are locked so the full-screen window cannot be
            // resized until EndFullScreen.
            FullScreenHelper.StartFullScreen(System.Windows.Application.Current.MainWindow);
            // The setter also collapses the full-screen button.
            ExitScreenButtonVisible = Visibility.Visible;
            System.Windows.Application.Current.MainWindow.ResizeMode = ResizeMode.NoResize;
            (System.Windows.Application.Current.MainWindow as QuadaNixWindow).ShowMaxRestoreButton = false;
        }

        /// <summary>
        /// 退出全屏
        /// </summary>
        public void EndFullScreen()
        {
            FullScreenHelper.EndFullScreen(System.Windows.Application.Current.MainWindow);
            // The setter also collapses the exit button, and the window becomes resizable again.
            ScreenButtonVisible = Visibility.Visible;
            System.Windows.Application.Current.MainWindow.ResizeMode = ResizeMode.CanResize;
            (System.Windows.Application.Current.MainWindow as QuadaNixWindow).ShowMaxRestoreButton = true;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand RefreshCmd
        {
            get
            {
                // A new command is built on each read. Refresh runs OpenAllDevice again for every
                // address in the layout, including devices that are already connected.
                return new DelegateCommand(() => OpenAllDevice());
            }
        }

        /// <summary>
        /// 全屏
        /// </summary>
        public ICommand FullScreenCmd
        {
            get
            {
                return new DelegateCommand(() => FullScreen());
            }
        }

        /// <summary>
        /// 退出全屏
        /// </summary>
        public ICommand EndFullScreenCmd
        {
            get
            {
                return new DelegateCommand(() => EndFullScreen());
            }
        }

        /// <summary>
        /// 状态处理
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="v"></param>
        private void SetActiveStatus(IPAddress ip, bool v)
        {
            // The LED update is queued to the dispatcher, so this method can be called from socket
            // threads.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (var layout in ListDoc)
                {
                    foreach (var ctr in (layout.Content as DrawingHost).DrawingControl.Children)
                    {
                        if (ctr is StatusLED && (ctr as StatusLED).IPAddr == ip.ToString())
                        {
                            (ctr as StatusLED).IsOn = v;
                        }
                    }
                }
            }));

            //加入重连列表
            if (!v)
            {
                // A device already waiting for reconnection is not added twice. Each new entry
                // restarts the reconnect timer.
                if (!ChangeStatus.Contains(ip))
                {
                    lock (ChangeStatus)
                    {
                        ChangeStatus.Add(ip);
                        // Starting an already running timer leaves it running. A tick that arrives
                        // while a pass is busy returns at once.
                        autoPresetTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// 断线设备自动重连
        /// </summary>
        /// <param name="c"></param>
        /// <param name="d"></param>
        private async void OnAutoConnTimer(object c, ElapsedEventArgs d)
        {
            // The timer is stopped before the await loop, and a pass that starts while another is
            // still waiting on connections (SetActiveStatus restarts the timer) returns at once.
            // The timer is restarted at the end only if some devices are still pending.
            autoPresetTimer.Stop();

            // Collects the devices that reconnected in this pass; they are removed from
            // ChangeStatus afterwards.
            var success = new List<IPAddress>();

            // This loop walks a copy of ChangeStatus taken under the lock, as SetActiveStatus may add
            // to it from socket events. Removals of reconnected devices are collected in a separate
            // list and applied after the loop.
            List<IPAddress> pending;
            lock (ChangeStatus)
            {
                if (reconnecting) { return; }
                reconnecting = true;
                pending = ChangeStatus.ToList();
            }
            foreach (var item in pending)
            {
                // Devices are tried one after another, so the pass lasts as long as all the
                // Connect calls together.
                if (await WebSocketHelper.Connect(item, 8000))
                {
                    success.Add(item);

                    // Same follow-up as OpenAllDevice: LEDs on, meters subscribed, default preset
                    // requested.
                    SetActiveStatus(item, true);

                    //发送所有Sub请求
                    SubScribeAllMeterAddress(item);

                    //获取默认预设
                    GetDefaultPreset(item);
                }
            }

            lock (ChangeStatus)
            {
                // Example: A and B are pending, A connects and B fails. A is removed here, one
                // entry remains, and the timer tries B again 5 seconds later.
                success.ForEach(UnBindingSocket);
                reconnecting = false;
            }

            if (ChangeStatus.Count > 0)
            {
                autoPresetTimer.Start();
            }
        }

        /// <summary>
        /// 注册电平表
        /// </summary>
        /// <param name="item"></param>
        private void SubScribeAllMeterAddress(IPAddress item)
        {
            // Every module registered for the device is subscribed, whatever its type.
            var parames = CommonData.DicDSPModuleParam.
                Where(c => { return c.Value.DevIP.Equals(item); });
            if (parames != null)
            {
                foreach (var p in parames)
                {
                    // The module ID is the key of CommonData.DicDSPModuleParam, and true is passed
                    // for each subscription.
                    CmdManager.SubsMeter(p.Value.DevIP, p.Key, true);
                }
            }
        }

        /// <summary>
        /// 电平获取处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MsgManager_MeterGetted(object sender, NetEventArgs e)
        {
            // Meter updates are queued at Background priority, below input and rendering work.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ModuleParamList list = e.obj as ModuleParamList;

                if (list != null && list.level != null && list.level.Count > 0)
                {
                    foreach (var item in list.level)
                    {
                        if (item.datas != null && item.datas.Count > 0)
                        {
                            // Only the first data item of each level entry is read. Its p_value
                            // must be a JSON float array as text, e.g. "[-20.5,-30]" gives two
                            // values.
                            string strV = item.datas[0].p_value.ToString();
                            var fval = JsonConvert.DeserializeObject<float[]>(strV);
                            if (fval != null && fval.Length > 0)
                            {
                                // Same key form as in CheckIPAddrToDict; meters without a
                                // registered key are skipped.
                                string key = e.IP.ToString() + Constants.COLON + item.m_id;
                                if (DicMeter.ContainsKey(key))
                                {
                                    DicMeter[key].ReceiveMeter(fval);
                                }
                            }
                        }
                    }
                }
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// 拉取远程预设数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MsgManager_PresetDataPulled(object sender, NetEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DSPPreset preset = e.obj as DSPPreset;

                if (preset != null)
                {
                    // The whole preset is applied to every module of the sending device.
                    var modules = CommonData.DicDSPModuleParam.Values.Where(c => { return c.DevIP.Equals(e.IP); });
                    if (modules != null)
                    {
                        foreach (var item in modules)
                        {
                            item.SetPreset(preset);
                        }
                    }
                }

                //如果是默认预设，那么就进行记录
                if (preset != null && preset.IsDefault == 1)
                {
                    // A default preset marks the device in DicDefaultPreset, which turns on the
                    // row interlock in InitDSPItem. Nothing in this class clears or unsets that
                    // mark, and opening a new layout does not clear it.
                    if (!DicDefaultPreset.ContainsKey(e.IP.ToString()))
                    {
                        DicDefaultPreset.Add(e.IP.ToString(), true);
                    }
                    else
                    {
                        DicDefaultPreset[e.IP.ToString()] = true;
                    }
                }
            }));
        }

        /// <summary>
        /// 参数值设置处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MsgManager_ParamItemsSetted(object sender, NetEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ModuleParam param = e.obj as ModuleParam;

                if (param != null)
                {
                    // A parameter change is given to every module of the sending device on the UI
                    // thread.
                    var modules = CommonData.DicDSPModuleParam.Values.Where(c => { return c.DevIP.Equals(e.IP); });
                    if (modules != null)
                    {
                        foreach (var item in modules)
                        {
                            item.SetParam(param);
                        }
                    }
                }
            }));
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised on right mouse button release over a mixer crosspoint; it makes that button the
        /// target of the route menu.
        /// </summary>
        private void routeButton_Click(object c, MouseButtonEventArgs d)
        {
            EditCornerToggleButton ctrl = (EditCornerToggleButton)c;
            if (ecBtn != null)
            {
                // The previously edited button loses its highlight before the new one takes over.
                ecBtn.IsActive = false;
            }
            cmenuGain.PlacementTarget = ctrl;
            cmenuGain.Placement = PlacementMode.Bottom;
            // ecBtn must be set before the menu opens, because every menu item acts on it.
            ecBtn = ctrl;
            ecBtn.IsActive = true;
            cmenuGain.IsOpen = true;
        }

        /// <summary>
        /// 设置混音桥接路由按钮
        /// </summary>
        /// <param name="c"></param>
        /// <param name="d"></param>
        private void routeButton_Checked(object c, RoutedEventArgs d)
        {
            RoutePageButton ctrl = (RoutePageButton)c;
            // Nothing happens unless the route button sits directly on a DrawingControl.
            DrawingControl drawingCtrl = ctrl.Parent as DrawingControl;
            if (drawingCtrl != null)
            {
                List<Control> ctrls = new List<Control>();
                // The controls are collected from CommonData.MCurrentDrawingHost, the page last
                // activated, and not from drawingCtrl.
                foreach (UIElement u in CommonData.MCurrentDrawingHost.DrawingControl.Children)
                {
                    if (u is Control)
                    {
                        ctrls.Add((Control)u);
                    }
                }

                if (CommonData.DicDSPModuleParam.ContainsKey(ctrl.ModuelID))
                {
                    var appParam = CommonData.DicDSPModuleParam[ctrl.ModuelID];

                    if (appParam.DicDSPParams.ContainsKey(ctrl.ModuelID))
                    {
                        // Crosspoints are bound first, then mutes, then labels, all against the
                        // same mixer.
                        var mixer = appParam.DicDSPParams[ctrl.ModuelID] as MainMixer;

                        //绑定所有按键
                        BindingListButton(ctrls, ctrl, mixer);

                        //绑定所有静音按键
                        BindMuteButton(ctrls, ctrl, mixer);

                        //绑定所有LABEL
                        BindingLabel(ctrls, ctrl);
                    }
                }
            }
        }

        /// <summary>
        /// 用户预设按钮单击
        /// </summary>
        /// <param name="c"></param>
        /// <param name="d"></param>
        private void userPresetButton_Click(object c, MouseButtonEventArgs d)
        {
            // The direct cast throws for any other sender, so the null check below is only reached
            // with a real button.
            UserPresetButton ctrl = (UserPresetButton)c;
            if (ctrl == null)
            {
                return;
            }
            // Buttons with no address or with the default address send nothing.
            if (!string.IsNullOrEmpty(ctrl.IPAddr) && ctrl.IPAddr != Constants.DEFAULT_IPADDRESS)
            {
                if (ctrl.ActionType == Enum_PresetActionType.CALL)
                {
                    JsonMsg msg = new JsonMsg();
                    msg.msg_type = JsonMsgType.PRESET_CALL;
                    PresetItem item = new PresetItem();
                    item.name = ctrl.Title;
                    msg.contents = item;

                    // A call request carries only the button title as the preset name.
                    WebSocketHelper.SendMessage(IPAddress.Parse(ctrl.IPAddr), msg);
                }
                else if (ctrl.ActionType == Enum_PresetActionType.SAVE)
                {
                    JsonMsg msg = new JsonMsg();
                    msg.msg_type = JsonMsgType.PRESET_SAVE;
                    PresetItem item = new PresetItem();
                    item.name = ctrl.Title;
                    msg.contents = item;

                    // A save request has the same shape as a call; only the message type differs.
                    WebSocketHelper.SendMessage(IPAddress.Parse(ctrl.IPAddr), msg);
                }
            }
        }

        /// <summary>
        /// 预设按钮单击
        /// </summary>
        /// <param name="c"></param>
        /// <param name="d"></param>
        private void presetButton_Click(object c, RoutedEventArgs d)
        {
            // Unlike the user preset button, this one sends even when the address is empty or the
            // default, and IPAddress.Parse throws on text it cannot parse.
            if ((c as PresetButton).ActionType == Enum_PresetActionType.CALL)
            {
                PresetButton presetButton = (PresetButton)c;
                JsonMsg msg = new JsonMsg();
                msg.msg_type = JsonMsgType.PRESET_CALL;
                PresetItem item = new PresetItem();
                // Uses PresetName rather than the button title.
                item.name = presetButton.PresetName;
                msg.contents = item;

                WebSocketHelper.SendMessage(IPAddress.Parse(presetButton.IPAddr), msg);
            }
            else if ((c as PresetButton).ActionType == Enum_PresetActionType.SAVE)
            {
                PresetButton presetButton = (PresetButton)c;
                JsonMsg msg = new JsonMsg();
                msg.msg_type = JsonMsgType.PRESET_SAVE;
                PresetItem item = new PresetItem();
                item.name = presetButton.PresetName;
                msg.contents = item;

                WebSocketHelper.SendMessage(IPAddress.Parse(presetButton.IPAddr), msg);
            }
        }

        /// <summary>
        /// 绑定所有静音按键
        /// </summary>
        /// <param name="ctrls"></param>
        /// <param name="ctrl"></param>
        /// <param name="mixer"></param>
        private void BindMuteButton(List<Control> ctrls, RoutePageButton ctrl, MainMixer mixer)
        {
            // Mute buttons are this module's mixer toggle buttons with a negative input or output
            // index.
            var btns = ctrls.Where(c => c is EditCornerToggleButton &&
            (c as EditCornerToggleButton).DSPModuleType == Enum_DSPModuleType.Mixer &&
               ((c as EditCornerToggleButton).InIndex < 0 ||
                (c as EditCornerToggleButton).OutIndex < 0) && (c as EditCornerToggleButton).ModuelID == ctrl.ModuelID).OfType<EditCornerToggleButton>().ToList();

            if (btns == null || btns.Count < 0) { return; }

            // Route page buttons of any input type other than INPUT or OUTPUT leave the mutes
            // unchanged.
            switch (ctrl.InputType)
            {
                case Enum_InputType.INPUT:
                    // Example: StartIndex 8, EndIndex 11 and six input mute buttons. The first
                    // four bind to InputMute[8] to [11], and the last two are collapsed.
                    var list = btns.Where(c => { return c.InIndex >= 0; }).OrderBy(c => { return c.InIndex; }).ToList();
                    int ii = 0;
                    foreach (var b in list)
                    {
                        if (ii > ctrl.EndIndex - ctrl.StartIndex)
                        {
                            b.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            Binding ibind = new Binding()
                            {
                                Source = mixer.InputMute[ii + ctrl.StartIndex],
                                Path = new PropertyPath(Constants.VALUE),
                                Mode = BindingMode.TwoWay,
                                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                            };
                            BindingOperations.SetBinding(b, ToggleButton.IsCheckedProperty, ibind);
                            b.Visibility = System.Windows.Visibility.Visible;
                        }
                        // Indices are rewritten even on collapsed buttons, 8 to 13 in the example,
                        // which keeps the same sort order on the next page switch.
                        b.InIndex = ii + ctrl.StartIndex;
                        ii++;
                    }
                    break;

                case Enum_InputType.OUTPUT:
                    // Output mutes follow the same scheme, using OutIndex and OutputMute.
                    var olist = btns.Where(c => { return c.OutIndex >= 0; }).OrderBy(c => { return c.OutIndex; }).ToList();
                    int oi = 0;
                    foreach (var b in olist)
                    {
                        if (oi > ctrl.EndIndex - ctrl.StartIndex)
                        {
                            b.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            Binding obind = new Binding()
                            {
                                Source = mixer.OutputMute[oi + ctrl.StartIndex],
                                Path = new PropertyPath(Constants.VALUE),
                                Mode = BindingMode.TwoWay,
                                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                            };
                            BindingOperations.SetBinding(b, ToggleButton.IsCheckedProperty, obind);
                            b.Visibility = System.Windows.Visibility.Visible;
                        }
                        b.OutIndex = oi + ctrl.StartIndex;
                        oi++;
                    }
                    break;
            }
        }

        /// <summary>
        /// 绑定所有列表按键
        /// </summary>
        /// <param name="ctrls"></param>
        /// <param name="ctrl"></param>
        /// <param name="mixer"></param>
        private void BindingListButton(List<Control> ctrls, RoutePageButton ctrl, MainMixer mixer)
        {
            // Crosspoints are this module's mixer toggle buttons with both indices zero or more.
            var btns = ctrls.Where(c => c is EditCornerToggleButton &&
            (c as EditCornerToggleButton).DSPModuleType == Enum_DSPModuleType.Mixer &&
               ((c as EditCornerToggleButton).InIndex >= 0 &&
                (c as EditCornerToggleButton).OutIndex >= 0) && (c as EditCornerToggleButton).ModuelID == ctrl.ModuelID).OfType<EditCornerToggleButton>().ToList();

            // With no crosspoints, Min and Max below would throw, so the method returns first.
            if (btns == null || btns.Count == 0) { return; }

            switch (ctrl.InputType)
            {
                case Enum_InputType.INPUT:
                    // In input mode each output column, from the lowest to the highest OutIndex,
                    // is rebound separately.
                    var minOut = btns.Min(c => c.OutIndex);
                    var maxOut = btns.Max(c => c.OutIndex);
                    for (int outindex = minOut; outindex <= maxOut; outindex++)
                    {
                        // The buttons of one column are ordered by their current InIndex; the i-th
                        // one is assigned input StartIndex + i.
                        var list = btns.Where(c => { return c.OutIndex == outindex; }).OrderBy(c => { return c.InIndex; }).ToList();

                        int ii = 0;
                        foreach (var b in list)
                        {
                            if (ii > ctrl.EndIndex - ctrl.StartIndex)
                            {
                                b.Visibility = System.Windows.Visibility.Collapsed;
                            }
                            else
                            {
                                // Example: StartIndex 16, EndIndex 23. Button 0 of output 2 binds
                                // to MixMatrix[16, 2], button 7 to MixMatrix[23, 2], and any
                                // further buttons are collapsed.
                                Binding ibind = new Binding()
                                {
                                    Source = mixer.MixMatrix[ii + ctrl.StartIndex, b.OutIndex],
                                    Path = new PropertyPath(Constants.VALUE),
                                    Mode = BindingMode.TwoWay,
                                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                };

                                BindingOperations.SetBinding(b, ToggleButton.IsCheckedProperty, ibind);

                                Binding iibind = new Binding()
                                {
                                    Source = mixer.InputGain[ii + ctrl.StartIndex, b.OutIndex],
                                    Path = new PropertyPath(Constants.VALUE),
                                    Mode = BindingMode.TwoWay,
                                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                };

                                // The button's text shows the gain of the same crosspoint.
                                BindingOperations.SetBinding(b, CornerToogleButton.TextProperty, iibind);

                                // DataContext is set to the gain value; the gain context menu reads
                                // and writes through it.
                                b.DataContext = mixer.InputGain[ii + ctrl.StartIndex, b.OutIndex];
                                b.Visibility = System.Windows.Visibility.Visible;
                            }

                            // The new input index is stored, so the button's own index always
                            // matches the cell it is bound to.
                            b.InIndex = ii + ctrl.StartIndex;

                            ii++;
                        }
                    }
                    break;

                case Enum_InputType.OUTPUT:
                    var minIn = btns.Min(c => c.InIndex);
                    var maxIn = btns.Max(c => c.InIndex);
                    // Output mode swaps the roles: each input row is rebound, and the i-th button
                    // gets output StartIndex + i.
                    for (int inIndex = minIn; inIndex <= maxIn; inIndex++)
                    {
                        var list = btns.Where(c => c.InIndex == inIndex).OrderBy(c => c.OutIndex).ToList();
                        int oi = 0;
                        foreach (var b in list)
                        {
                            if (oi > ctrl.EndIndex - ctrl.StartIndex)
                            {
                                b.Visibility = System.Windows.Visibility.Collapsed;
                            }
                            else
                            {
                                Binding obind = new Binding()
                                {
                                    Source = mixer.MixMatrix[b.InIndex, ctrl.StartIndex + oi],
                                    Path = new PropertyPath(Constants.VALUE),
                                    Mode = BindingMode.TwoWay,
                                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                };

                                BindingOperations.SetBinding(b, ToggleButton.IsCheckedProperty, obind);

                                Binding oobind = new Binding()
                                {
                                    Source = mixer.InputGain[b.InIndex, ctrl.StartIndex + oi],
                                    Path = new PropertyPath(Constants.VALUE),
                                    Mode = BindingMode.TwoWay,
                                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                                };

                                BindingOperations.SetBinding(b, CornerToogleButton.TextProperty, oobind);

                                b.DataContext = mixer.InputGain[b.InIndex, ctrl.StartIndex + oi];
                                b.Visibility = System.Windows.Visibility.Visible;
                            }
                            // OutIndex is rewritten and InIndex kept, the mirror of the input
                            // case.
                            b.OutIndex = oi + ctrl.StartIndex;
                            oi++;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 绑定Label
        /// </summary>
        /// <param name="ctrls"></param>
        /// <param name="ctrl"></param>
        private void BindingLabel(List<Control> ctrls, RoutePageButton ctrl)
        {
            // Labels are this module's LabelExt controls with a negative input or output index;
            // their module type is not checked.
            var btns = ctrls.Where(c => c is LabelExt &&
               ((c as LabelExt).InIndex < 0 ||
                (c as LabelExt).OutIndex < 0) && (c as LabelExt).ModuelID == ctrl.ModuelID).OfType<LabelExt>().ToList();

            if (btns == null || btns.Count < 0) { return; }

            switch (ctrl.InputType)
            {
                case Enum_InputType.INPUT:
                    var list = btns.Where(c => { return c.InIndex >= 0; }).OrderBy(c => { return c.InIndex; }).ToList();
                    int ii = 0;
                    foreach (var b in list)
                    {
                        // The index is set before the range check, so collapsed labels are
                        // renumbered too.
                        b.InIndex = ii + ctrl.StartIndex;
                        if (ii > ctrl.EndIndex - ctrl.StartIndex)
                        {
                            b.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            // Labels are numbered from one, e.g. InIndex 8 shows "IN9".
                            b.Text = "IN" + (b.InIndex + 1).ToString();
                            b.Visibility = System.Windows.Visibility.Visible;
                        }
                        ii++;
                    }
                    break;

                case Enum_InputType.OUTPUT:
                    var olist = btns.Where(c => { return c.OutIndex >= 0; }).OrderBy(c => { return c.OutIndex; }).ToList();
                    int oi = 0;
                    foreach (var b in olist)
                    {
                        b.OutIndex = oi + ctrl.StartIndex;
                        if (oi > ctrl.EndIndex - ctrl.StartIndex)
                        {
                            b.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            // Output labels are likewise numbered from one, e.g. OutIndex 0 shows
                            // "OUT1".
                            b.Text = "OUT" + (b.OutIndex + 1).ToString();
                            b.Visibility = System.Windows.Visibility.Visible;
                        }
                        oi++;
                    }
                    break;
            }
        }

        /// <summary>
        /// 移出重连列表
        /// </summary>
        /// <param name="c"></param>
        private void UnBindingSocket(IPAddress c)
        {
            // Called for each reconnected device while OnAutoConnTimer holds the lock on
            // ChangeStatus.
            ChangeStatus.Remove(c);
        }

        #endregion
    }
}
