/*
 * Main window of the client. It connects a WSClient session to the Agent and turns controller
 * state lines of the form state:<hex> <mac> <ip> into pictures, list rows and sensor updates.
 * DisplayMap checks verification and passes a line to DrawMaps, which splits it per controller and
 * redraws the 160-bay canonical layout in picture through DrawCanonicalMap. UpdateSensorsWithState
 * maps the same bits to reporter sensors and raises OnStateReported for the building map and
 * screens tabs. Session events are marshalled onto the UI thread with Invoke, and a simulation
 * mode feeds randomized dummy controller lines through the same path.
 */
using Controls;
using PGS325CL;
using PGS325CL.Provider;
using ScreenBot;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PGS325Client
{
    public partial class FrmMain : Form, IReportExchangeData
    {
        public bool IsVerified { get; private set; }

        /// <summary>
        /// The single Agent session. WireHandlers subscribes to its events and FrmMain_FormClosing
        /// removes the same set, so a new handler belongs in both.
        /// </summary>
        private readonly WSClient session = new WSClient();
        /// <summary>
        /// Loaded in the constructor. Its sensors, boxes and dummy controllers back the sensor
        /// updates, screen thumbnails and simulator.
        /// </summary>
        private Reporter reporter = new Reporter();
        public Reporter MasterReporter { get { return reporter; } }

        /// <summary>
        /// A plain delegate field combined with += by InitMap and InitScreensList;
        /// UpdateSensorsWithState invokes it on the UI thread.
        /// </summary>
        public Action<List<Sensor>> OnStateReported;

        private System.Timers.Timer drawTimer;
        private long drawCounter = 0;
        /// <summary>
        /// -1 means no column has been sorted yet, so the first click on any column sorts
        /// ascending.
        /// </summary>
        private int _lastColumn = -1;
        private SortOrder _lastOrder = SortOrder.Descending;
        private Once resizeOnce = new Once();

        /// <summary>
        /// Counts Ctrl+clicks on the login button; see tsbtnLogin_Click.
        /// </summary>
        private int pressTimes = 0;

        // ────────────────────────────────────────────────────────────────────────
        // Screens Tab
        // ────────────────────────────────────────────────────────────────────────

        public List<ScreenDeviceInfo> MasterScreensList { get { return screensList; } }
        /// <summary>
        /// Screens are requested only once, after the first state change.
        /// </summary>
        private bool firstTimeScreens = true;
        /// <summary>
        /// Guards the clone of picture.Image in DisplayNotActiveMap.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// Also serves as the lock object for screen merges and for UpdateSensorsWithState.
        /// </summary>
        private List<ScreenDeviceInfo> screensList = new List<ScreenDeviceInfo>();
        /// <summary>
        /// Building map zoom factor, loaded from and saved back to Config.clientConfig.MapZoom.
        /// </summary>
        private float zoom = 1;

        // ────────────────────────────────────────────────────────────────────────
        // Building Map
        // ────────────────────────────────────────────────────────────────────────
        private MapProject project;
        private Map curMap;
        /// <summary>
        /// The plan as loaded, never drawn on; every map draw starts from a clone of it.
        /// </summary>
        private Bitmap mapOrgImage;
        /// <summary>
        /// Holds sensor batches waiting for DrawBuildingMap; the next batch is taken only when a
        /// finished render asks for it.
        /// </summary>
        private ProcessQueu<List<object>> mapQueue = new ProcessQueu<List<object>>();
        /// <summary>
        /// Slots waiting to be painted; a non-empty list tells DrawLocations to rebuild the
        /// background.
        /// </summary>
        private List<MapLocation> toDrawLocs = new List<MapLocation>();
        private string mouseEvents = "mouseEvents";
        /// <summary>
        /// These two limit how often panning and Ctrl+wheel zoom act.
        /// </summary>
        private ElapsedTimer scrollElapsing = new ElapsedTimer(80);
        private ElapsedTimer zoomElapsing = new ElapsedTimer(100);

        // ────────────────────────────────────────────────────────────────────────
        // Simulate
        // ────────────────────────────────────────────────────────────────────────
        private bool isSimulate = false;
        /// <summary>
        /// The repeating simulation callback, set by StartSimulate and cleared by StopSimulate.
        /// </summary>
        private Timeout simulateTimeout;
        private int iSimulate = 0;

        /// <summary>
        /// Controls must exist before InitSelector and the handlers that use them. The reporter is
        /// loaded before any event can need its sensors. Connecting waits for FrmMain_Load.
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();
            CenterToScreen();

            reporter.Load();

            lvControllers.ColumnClick += lvControllers_ColumnClick;

            // Slots Ctrl drawing init
            InitSelector();

            tslbDownCount.Text = "";

            session.logSvcUrl();

            // The Heart is kept in the button's Tag and read back by ProcessHeart on every beat.
            tspctBeat.Tag = new Heart();

            WireHandlers();
        }

        private void WireHandlers()
        {
            session.OnStateChanged += OnStateChanged;
            session.OnScreensReported += OnScreens;
            session.OnConnected += OnConnect;
            session.OnDisconnected += OnDisconnect;
            session.OnHeartBeat += OnHeartBeat;
            session.OnVerificationChanged += OnVerify;
            session.OnLicenseReady += OnLicense;
            session.OnServerError += OnServerError;
            session.OnRelogin += OnRelogin;
            session.OnLoggedIn += OnLoggedIn;
        }

        /// <summary>
        /// Logs in again on the UI thread with the session's stored user and password.
        /// </summary>
        private void OnRelogin(PGSProtocol req, PGSProtocol res)
        {
            Action action = () =>
            {
                session.Login(session.User, session.Password);
            };
            if (!IsDisposed)
                this.Invoke(action);
        }

        private void OnLoggedIn(PGSProtocol req, PGSProtocol res)
        {
            Action action = () =>
            {
                setLoginMode(true);
            };
            if (!IsDisposed)
                this.Invoke(action);
        }

        // ────────────────────────────────────────────────────────────────────────
        // Main
        // ────────────────────────────────────────────────────────────────────────

        private void FrmMain_Load(object sender, EventArgs e)
        {
            // The default user is set before anything checks authority. The map and lists are
            // ready before connecting, so the first state line has somewhere to go. Connect runs
            // on a worker thread so loading does not block the window.
            setLoginMode(false);

            InitMap();

            InitControllersList();
            InitScreensList();

            Task.Run(() =>
            {
                session.Connect();
            });
        }

        private void setLoginMode(bool isLoggedin)
        {
            // Before login the current user is built from the configured credentials; after login
            // BizObject.CurrentUser is left as it is.
            if (!isLoggedin) {
                BizObject.CurrentUser = new UserNode(Config.clientConfig.User, Config.clientConfig.Password, long.MaxValue);
            }
            SimpleLog.Log($"Current User: {BizObject.CurrentUser.Text}");
            // Studio and both simulators need symenex authority, settings and copy need admin
            // authority, and all of them also need a login.
            tsbtnReportStudio.Visible = isLoggedin && BizObject.IsAuthoSYMENEX;
            tsbtnReportSimulate.Visible = isLoggedin && BizObject.IsAuthoSYMENEX;
            tsbtnPostoMotorSimulate.Visible = isLoggedin && BizObject.IsAuthoSYMENEX;
            tsbtnSettings.Visible = isLoggedin && BizObject.IsAuthoAdmin;
            tsbtnCopy.Visible = isLoggedin && BizObject.IsAuthoAdmin;
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the zoom, then removes every session handler added in WireHandlers and
            // disconnects.
            SimpleLog.Log("Manual Closing");
            // client
            Config.clientConfig.MapZoom = zoom;
            Config.Save();

            // unwire agent
            session.OnStateChanged -= OnStateChanged;
            session.OnScreensReported -= OnScreens;
            session.OnConnected -= OnConnect;
            session.OnDisconnected -= OnDisconnect;
            session.OnHeartBeat -= OnHeartBeat;
            session.OnVerificationChanged -= OnVerify;
            session.OnLicenseReady -= OnLicense;
            session.OnServerError -= OnServerError;
            session.OnRelogin -= OnRelogin;
            session.OnLoggedIn -= OnLoggedIn;

            // unwire window
            Throttling.OnBreath -= OnScreensListChanged;

            session.Disconnect();
        }

        public void SortListView(int columnIndex, SortOrder order)
        {
            // ListViewItemComparer decides the order, and Sort applies it at once.
            lvControllers.ListViewItemSorter = new ListViewItemComparer(columnIndex, order);
            lvControllers.Sort();
        }

        // ────────────────────────────────────────────────────────────────────────
        // Left Ctrl Events
        // ────────────────────────────────────────────────────────────────────────

        private void lvControllers_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine the sort order for the clicked column
            if (e.Column == _lastColumn)
            {
                // Toggle the sort order if the same column is clicked repeatedly
                _lastOrder = _lastOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                // Set the initial sort order for a new column
                _lastOrder = SortOrder.Ascending;
                _lastColumn = e.Column;
            }

            // Example: clicking column 1 sorts ascending, clicking it again sorts descending, and
            // then clicking column 0 starts over at ascending.
            SortListView(e.Column, _lastOrder);
        }
        private void srvrState_Click(object sender, EventArgs e)
        {
            // Reconnects only when the session reports it is not connected.
            if (!session.IsConnected)
            {
                session.Disconnect();
                session.Connect();
            }
        }

        private void tsbtnRefresh_Click(object sender, EventArgs e)
        {
            // Redraws the selected controller, or the whole current state when no row is selected.
            DisplayRecent();
        }

        private void picture_SizeChanged(object sender, EventArgs e)
        {
            // The redraw goes through resizeOnce with 1500 instead of running directly on every
            // size event.
            resizeOnce.Invoke(1500, () =>
            {
                DisplayRecent(); // maintain redraw
            });
        }

        private void FrmMain_SizeChanged(object sender, EventArgs e)
        {
        }

        private void lvControllers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Redraws only when a row is selected, so clearing the selection leaves the picture as
            // it is.
            DisplayRecent(true);
        }

        private void FrmMain_Activated(object sender, EventArgs e)
        {
            // Activating the window reconnects a dropped session.
            if (!session.IsConnected)
            {
                session.Connect();
            }
        }

        public void UpdateInfSafe()
        {
            // Callable from any thread: off the UI thread it re-invokes itself through Invoke and
            // does the work there.
            if (this.InvokeRequired)
            {
                Action action = () =>
                {
                    UpdateInfSafe();
                };
                if (!IsDisposed)
                    this.Invoke(action);
            }
            else
            {
                tslbDownCount.Text = $"{session.MessagesCount}";
                // Byte counts are shown in KB with #,###.##, so 1536 bytes gives 1.5kb and 512
                // gives .5kb.
                tslbDownSize.Text = $"{session.MessagesSize / 1024f:#,###.##}kb";
                tslbUpCount.Text = $"{session.DialCount}";
                tslbUpSize.Text = $"{session.DialSize / 1024f:#,###.##}kb";
                tslblFromTime.Text = WSClient.startTime.ToString("dd-MMM-yyyy HH:mm:ss");
                tslblToTime.Text = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");
                tslblLogin.Text = $"{session.User}";
            }
        }

        private void OnConnect()
        {
            Task.Run(() =>
            {
                try
                {
                    // Waits two seconds on a worker thread, then shows the connected image and
                    // starts verification. Any exception is logged.
                    Task.Delay(2000).Wait();
                    Action action = () =>
                    {
                        // update server status images
                        tsbtnServerStatus.Image = Properties.Resources.connected2;

                        // start over verification
                        session.Verify();
                    };
                    if (!IsDisposed)
                        this.Invoke(action);
                }
                catch (Exception e)
                {
                    SimpleLog.Log(e);
                }
            });
        }

        private void ProcessHeart()
        {
            Heart beat = (Heart)tspctBeat.Tag;
            // The image follows the Heart's IsUp before Beat is called for the next beat.
            if (beat.IsUp)
                tspctBeat.Image = Properties.Resources.heart_s_l;
            else
                tspctBeat.Image = Properties.Resources.heart;
            beat.Beat();
        }

        private void OnHeartBeat()
        {
            Task.Run(() =>
            {
                try
                {
                    Action action = () =>
                    {
                        ProcessHeart();
                    };
                    if (!IsDisposed)
                        this.Invoke(action);
                }
                catch (Exception e)
                {
                    SimpleLog.Log(e);
                }
            });
        }

        private void OnDisconnect()
        {
            Task.Run(() =>
            {
                try
                {
                    Action action = () =>
                    {
                        // update server status images
                        tsbtnServerStatus.Image = Properties.Resources.disconnected2;
                    };
                    if (!IsDisposed)
                        this.Invoke(action);
                }
                catch (Exception e)
                {
                    SimpleLog.Log(e);
                }
            });
        }

        // ────────────────────────────────────────────────────────────────────────
        // Server events
        // ────────────────────────────────────────────────────────────────────────

        private void OnStateChanged(string state)
        {
            // Redraws from session.state, not from the state argument, and without forcing, so an
            // unchanged line for the shown controller is skipped.
            DisplayMap(session.state, false);

            if (firstTimeScreens)
            {
                firstTimeScreens = false;
                // Only the first state change schedules the screens request, after a delay of 1000
                // given to Timeout.Set.
                Timeout.Set(1000, (param) =>
                {
                    LoadFirstTimeScreens();
                    return 0;
                });
            }
        }

        private void DisplayRecent(bool onlySelected = false)
        {
            if (lvControllers.SelectedItems.Count > 0)
            {
                ListViewItem lvItem = lvControllers.SelectedItems[0];
                // Rebuilds a state line from the row: Tag holds the state hex, followed by mac and
                // ip, giving '<hex> <mac> <ip>', which DrawMaps prefixes with state:.
                string controllerReport = $"{lvItem.Tag} {lvItem.SubItems[0].Text} {lvItem.SubItems[1].Text}";
                DrawMaps(controllerReport, true);
            }
            else
            {
                // With nothing selected, a selection change draws nothing while a refresh redraws
                // the whole current state.
                if (!onlySelected)
                    DisplayMap(session.state, true);
            }
        }

        private void DisplayMap(string state, bool forceDraw)
        {
            // Runs on a worker thread after a short Timeout delay. An unverified session gets the
            // not-active picture instead of the state, and any exception is logged.
            Timeout.Set(10, (param) =>
            {
                Task.Run(() =>
                {
                    try {
                        if (session.IsVerified) {
                            DrawMaps(state, forceDraw);
                        }
                        else {
                            DisplayNotActiveMap();
                        }
                    } catch(Exception e) {
                        SimpleLog.Log(e);
                    };
                });
                return 0;
            });
        }

        private void DrawMaps(string data, bool forceDraw)
        {
            Action action = () => {
                // Every state: prefix is removed and the text is split on |, comma, semicolon and
                // line breaks, so one message can carry several controllers. 'state:A m1
                // i1|state:B m2 i2' yields two lines, each given the prefix back, then drawn and
                // turned into sensor updates in order.
                string[] controllers = data.Replace("state:", "").Split(new char[] { '|', '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string controller in controllers)
                {
                    string st = "state:"+controller;
                    DrawCanonicalMap(st, forceDraw);
                    UpdateSensorsWithState(st);
                }
            };
            if (!IsDisposed)
                this.Invoke(action);
        }

        private void UpdateSensorsWithState(string data)
        {
            SimpleLog.Log($"UpdateSensorsWithState({data})");

            // Runs on a worker thread holding the screensList lock, and keeps it while Invoke
            // waits for the UI thread to run the handlers.
            Task.Run(() =>
            {
                lock (screensList)
                {
                    List<Sensor> snrs = new List<Sensor>();

                    // The groups are state hex, mac hex, and an ip of digits and dots. A line that
                    // does not match still raises OnStateReported, with an empty list.
                    Regex rgxState = new Regex(@"state:([0-9abcdefABCDEF]+) ([0-9abcdefABCDEF]+) ([0-9.]+)");
                    Match matchState = rgxState.Match(data);
                    if (matchState != null && matchState.Success)
                    {
                        string stateBytes = matchState.Groups[1].Value;
                        string mac = matchState.Groups[2].Value;
                        string ip = matchState.Groups[3].Value;

                        byte[] stateBin = Utils.hexString2Byte(stateBytes);
                        // The first 20 bytes carry the online bits and the next 20 the occupied
                        // bits: 160 bits each, one per bay.
                        int[] online = Utils.getValueByBit(stateBin.Take(20).ToArray());
                        int[] occupied = Utils.getValueByBit(stateBin.Skip(20).Take(20).ToArray());

                        for (int slotIndex = 0; slotIndex < 160; slotIndex++)
                        {
                            // The sensor key is '<mac>.<encoded slot name>'. Bays without a
                            // matching reporter sensor are left out of the list.
                            string controllerSlot = $"{mac}.{SensorNode.EncodeSlotName(slotIndex)}";
                            // The reporter's own sensor objects receive the new flags in place
                            // before being raised.
                            var snr = reporter.FindSensor(controllerSlot);
                            if (snr != null) {
                                bool isOnline = online[slotIndex] == 1;
                                bool isOccupied = occupied[slotIndex] == 1;

                                snr.isOnline = isOnline;
                                snr.isOccupied = isOccupied;
                                snrs.Add(snr);
                            }
                        }
                    }

                    var action = new Action(() => {
                        OnStateReported?.Invoke(snrs);
                    });

                    if (!IsDisposed)
                        this.Invoke(action);
                }
            });
        }

        private void InitControllersList()
        {
            // One row per controller, MAC then IP. AddDevice sets Name to the mac for lookups and
            // Tag to the last state hex.
            lvControllers.View = View.Details;
            lvControllers.GridLines = false;
            lvControllers.FullRowSelect = true;
            lvControllers.MultiSelect = false;

            lvControllers.Columns.Add("MAC", 180);
            lvControllers.Columns.Add("IP", 160);
        }
        private ListViewItem getSelectedController()
        {
            // MultiSelect is off, so this returns the only selected row, or null.
            foreach (ListViewItem lvItem in lvControllers.SelectedItems)
            {
                return lvItem;
            }
            return null;
        }
        /// <summary>
        /// Finds the row by its Name, the mac. For an existing row, onSame runs when the new state
        /// equals the stored Tag, checked before Tag is overwritten, and the ip is refreshed;
        /// otherwise a new row is added. Two identical lines for one mac add one row, and the
        /// second call runs onSame.
        /// </summary>
        private ListViewItem AddDevice(string mac, string ip, string state, Action onSame = null)
        {
            ListViewItem lvItem = null;
            var l = lvControllers.Items.Find(mac, true);
            lvItem = l.Count()>0?l[0] : null;
            if (lvItem != null)
            {
                if (onSame != null) {
                    string lvState = (string)lvItem.Tag;
                    if (state.Equals(lvState))
                        onSame();
                }

                lvItem.Tag = state;
                lvItem.SubItems[1].Text = ip;
            }
            else
            {
                string[] item = { mac, ip, null };
                lvItem = new ListViewItem(item);
                lvItem.Name = mac;
                lvItem = lvControllers.Items.Add(lvItem);
                lvItem.Tag = state;
            }

            return lvItem;
        }

        private void DrawCanonicalMap(string data, bool forceDraw)
        {
            SimpleLog.Log($"DrawMap({data})");

            // Traffic counters are refreshed for every line, whether it is drawn or not.
            UpdateInfSafe();

            Regex rgxState = new Regex(@"state:([0-9abcdefABCDEF]+) ([0-9abcdefABCDEF]+) ([0-9.]+)");
            Match matchState = rgxState.Match(data);
            if (matchState != null && matchState.Success)
            {
                string stateBytes = matchState.Groups[1].Value;
                string mac = matchState.Groups[2].Value;
                string ip = matchState.Groups[3].Value;

                // left controllers
                ListViewItem lvItem = getSelectedController();
                // While another controller is selected its picture stays: this line only updates
                // its own row, unless forceDraw is set.
                if (lvItem != null && !lvItem.SubItems[0].Text.Trim().Equals(mac.Trim()) && !forceDraw)
                {
                    AddDevice(mac, ip, stateBytes);
                    return;
                }
                else
                {
                    bool isSameState = false;
                    AddDevice(mac, ip, stateBytes, () =>
                    {
                        isSameState = true;
                    });
                    // An unchanged state is not redrawn unless forced.
                    if (isSameState && !forceDraw)
                        return;
                }

                // The picture is redrawn from scratch at the control's current size, so all
                // geometry below scales with it.
                Bitmap img = new Bitmap(picture.Width, picture.Height);

                // draw header
                using (Graphics graphicsImage = Graphics.FromImage(img))
                {
                    using Pen redPen = new Pen(System.Drawing.Color.Red);
                    using Pen greenPen = new Pen(System.Drawing.Color.Green);
                    using Pen blackPen = new Pen(System.Drawing.Color.Black);
                    using Pen yellowPen = new Pen(System.Drawing.Color.FromArgb(236, 184, 66), 2);
                    using Pen whitePen = new Pen(System.Drawing.Color.White, 2);

                    using SolidBrush redBrush = new SolidBrush(System.Drawing.Color.Red);
                    using SolidBrush greenBrush = new SolidBrush(System.Drawing.Color.Green);
                    using SolidBrush blackBrush = new SolidBrush(System.Drawing.Color.Black);
                    using SolidBrush whiteBrush = new SolidBrush(System.Drawing.Color.White);
                    using Brush hatchBrush = new TextureBrush(Properties.Resources.ground);

                    // Textured ground fills the whole image. The label font below scales with
                    // height at 9.5 px per 500 px, so a 1000 px high picture gets 19 px text.
                    Rectangle bg = new Rectangle(0, 0, picture.Width, picture.Height);
                    graphicsImage.FillRectangle(hatchBrush, bg);

                    using Font drawFont = new Font(new FontFamily("Arial"), 9.5f * (picture.Height / 500f), FontStyle.Regular, GraphicsUnit.Pixel);
                    using SolidBrush drawBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255));

                    // online and occupied are read at indices 0 to 159, so the hex must decode to
                    // at least 40 bytes.
                    byte[] stateBin = Utils.hexString2Byte(stateBytes);
                    int[] online = Utils.getValueByBit(stateBin.Take(20).ToArray());
                    int[] occupied = Utils.getValueByBit(stateBin.Skip(20).Take(20).ToArray());

                    // Define the dimensions for the plot
                    int slotWidth = picture.Width / 21;
                    // The grid has 21 columns by 20 rows of cells: a 1386x860 picture gives 66x43
                    // cells.
                    int slotHeight = picture.Height / 20;

                    int gap = 2;
                    char letterStart = 'A';

                    int innerW = (int)(slotWidth * 0.56);
                    int innerH = (int)(slotHeight * 0.4);
                    // The inner mark is 56% of a cell wide and 40% high, inset by a quarter of the
                    // spare width and centred vertically.
                    int innerX = (int)((slotWidth - innerW) / 2f  * 0.5);
                    int innerY = (slotHeight - innerH) / 2;

                    // slots and the selection are rebuilt for this picture; indices from the
                    // previous one would point at the wrong bays.
                    slots.Clear();
                    selectedSlotsIndices.Clear();

                    for (int i = 0; i < 160; ++i)
                    {
                        int row = i / 32 + 1; // Each row represents 32 devices. 5 rows.
                        // key runs 0 to 31 within the row's 32 bays.
                        int key = i % 32;

                        int onlineBit = online[i];
                        int occupiedBit = occupied[i];

                        int iRow = row - 1;
                        // key/16 picks the upper or lower block, (key%16)/8 the left (0) or right
                        // (1) column, and key%8 the place within it. iIFull always equals iHalf,
                        // and iIHalf is its opposite.
                        int iHalf = (key % 16) / 8;
                        int iFull = key % 8;
                        int iIHalf = Math.Abs(iHalf - 1);
                        int iIFull = Math.Abs(iIHalf - 1);

                        int imgH = slotHeight;
                        int imgW = slotWidth;

                        // Simplified, x = slotWidth*(4*iRow+1+2*iHalf) and y =
                        // slotHeight*(9*(key/16)+1+(iHalf==0 ? iFull : 7-iFull)), so left columns
                        // run downward and right columns upward. For i=45 (iRow 1, key 13, right
                        // column, place 5) x is 7 cells and y is 3, giving 462,129 with 66x43
                        // cells, named C13.
                        int x = (iRow * 3 * slotWidth) + (2 * slotWidth * iHalf) + imgW * (iRow + 1);
                        int y = (8 * slotHeight + imgH) * (key / 16) + ((iFull * slotHeight * iIHalf) + ((7 * slotHeight) - (iFull * slotHeight)) * iIFull) + imgH;

                        // Letters step by two per row, giving A/B, C/D, E/F, G/H and I/J for the
                        // upper and lower blocks.
                        char level = (char)(letterStart + (key / 16) + (iRow * gap));

                        // Three yellow lines draw a bay open on one side: top, bottom, and the
                        // side at x for a left column or x+slotWidth for a right one.
                        graphicsImage.DrawLine(yellowPen, x, y, x + slotWidth, y);
                        graphicsImage.DrawLine(yellowPen, ((x * iIHalf) + ((x + slotWidth) * iIFull)), y, ((x * iIHalf) + ((x + slotWidth) * iIFull)), y + slotHeight);
                        graphicsImage.DrawLine(yellowPen, x, y + slotHeight, x + slotWidth, y + slotHeight);

                        // Width and height are multiplied by iIHalf, so the white mark appears
                        // only beside left-column bays.
                        graphicsImage.FillRectangle(whiteBrush, x + slotWidth + (int)(slotWidth * 0.45), y, (int)(slotWidth * 0.1) * iIHalf, (int)(slotHeight * 0.6) * iIHalf);
                        // A short tick on the edge opposite the closed side.
                        graphicsImage.DrawLine(yellowPen, ((x + slotWidth) * iIHalf) + (x * iIFull), y - (int)(slotHeight * 0.075), ((x + slotWidth) * iIHalf) + (x * iIFull), y + (int)(slotHeight * 0.15));
                        // The label box starts at x for a left column and one cell further left
                        // for a right column. Text is right-aligned and vertically centred.
                        Rectangle textRect = new Rectangle((x * iIHalf) + (x - slotWidth) * iIFull, y, slotWidth + (slotWidth / 4), slotHeight);
                        graphicsImage.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        using StringFormat drawFormat = new StringFormat();
                        drawFormat.LineAlignment = StringAlignment.Center;
                        drawFormat.Alignment = StringAlignment.Far;

                        string slotName = $"{level}{key}";
                        graphicsImage.DrawString(slotName, drawFont, drawBrush, textRect, drawFormat);

                        // Occupied wins over online: red when occupied, green when only online, no
                        // mark otherwise. Only marked bays enter slots, so only they can be
                        // clicked or selected.
                        if (occupiedBit == 1)
                        {
                            // The mark sits innerX in from the closed side of the bay.
                            Rectangle iRect = new Rectangle((x + innerX) * iIHalf + (x + slotWidth - (innerX + innerW)) * iIFull, y + innerY, innerW, innerH);
                            graphicsImage.FillRectangle(redBrush, iRect);
                            slots.Add(new SlotInfo(iRect, slotName));
                        }
                        else if (onlineBit == 1)
                        {
                            Rectangle iRect = new Rectangle((x + innerX) * iIHalf + (x + slotWidth - (innerX + innerW)) * iIFull, y + innerY, innerW, innerH);
                            graphicsImage.FillRectangle(greenBrush, iRect);
                            slots.Add(new SlotInfo(iRect,slotName));
                        }
                    }

                    // A footer with draw time, ip and mac runs along the bottom cell row.
                    graphicsImage.DrawString($"{DateTime.Now.ToString("yyyyMMdd HH:mm:ss")} | {ip} | {mac}", drawFont, drawBrush, new Rectangle(slotWidth, picture.Height - slotHeight, slotWidth * 17, slotHeight));
                    Image shown = picture.Image;
                    picture.Image = img;
                    // The previous picture is disposed only after the control shows the new one.
                    shown?.Dispose();
                }
            }
        }

        private void btnVerify_Click(object sender, EventArgs e)
        {
            // The result comes back through OnVerify.
            btnVerify.BackgroundImage = Properties.Resources.verification_in_progress;
            session.Verify();
        }

        private void OnVerify(bool state)
        {
            if (state)
            {
                Task.Run(() =>
                {
                    Action action = () => {
                        btnVerify.BackgroundImage = Properties.Resources.verified;
                        // Verified: the current state is redrawn, forced.
                        DisplayMap(session.state, true);
                    };
                    if (!IsDisposed)
                        this.Invoke(action);
                });
            }
            else
            {
                Task.Run(() =>
                {
                    Action action = () =>
                    {
                        btnVerify.BackgroundImage = Properties.Resources.notverified;
                        // Not verified: an empty state is passed, and DisplayMap shows the
                        // not-active picture whenever session.IsVerified is false.
                        DisplayMap("", true);
                    };
                    if (!IsDisposed)
                        this.Invoke(action);
                });
            }
        }

        private void DisplayNotActiveMap()
        {
            Action action = () => {
                // Draws the layout from a fixed state line with forceDraw. Like any state line, it
                // also passes through AddDevice for its mac.
                DrawCanonicalMap("state:00000000000000000000000000000000000000000000000000000000000000000000000000000000 00a0c0 00.00.00.00", true);

                Image img;
                lock (lockObject)
                {
                    // With no picture to fade, the action ends here.
                    if (picture.Image == null)
                        return;
                    img = (Image)picture.Image.Clone();
                }
                // Halves the opacity of a clone and centres the notverified image over it. For a
                // 1386x860 picture and a 200x200 image the image lands at (593,330).
                Bitmap opaque = Effects.ChangeOpacity(img, 0.5f);
                Graphics g = Graphics.FromImage(opaque);

                // draw bitmap
                int bw = Properties.Resources.notverified.Width;
                int h = Properties.Resources.notverified.Height;

                int imgW = opaque.Width;
                int imgH = opaque.Height;
                g.DrawImage(Properties.Resources.notverified, (imgW - bw) / 2, (imgH - h) / 2);
                Image shown = picture.Image;
                picture.Image = opaque;
                shown.Dispose();
                g.Dispose();
            };
            if (!IsDisposed)
                this.Invoke(action);
        }

        private void btnLicense_Click(object sender, EventArgs e)
        {
            // The reply arrives through OnLicense, which fills ctrlLicense.
            session.License();
        }

        private void OnLicense()
        {
            Task.Run(() =>
            {
                Action action = () => {
                    ctrlLicense.SetLicense(session.LicenseStatement, session.LicenseRequest);
                };
                if (!IsDisposed)
                    this.Invoke(action);
            });
        }

        private void OnServerError()
        {
            Task.Run(() =>
            {
                Action action = () => {
                    // Shows server_search while the session reports a server error, connected2
                    // otherwise.
                    tsbtnServerStatus.Image = session.ServerError ? Properties.Resources.server_search : Properties.Resources.connected2;
                };
                if (!IsDisposed)
                    this.Invoke(action);
            });
        }

        private void pctBeat_DoubleClick(object sender, EventArgs e)
        {

        }

        private void tspctBeat_Click(object sender, EventArgs e)
        {
            // Asks a yes/no question first; Yes restarts the connection.
            if (MessageBox.Show("هل تريد إعادة الاتصال؟", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                session.Disconnect();
                session.Connect();
            }
        }

        private void tsbtnOpenFolder_Click(object sender, EventArgs e)
        {
            Process.Start("explorer.exe", Config.appDirectory);
        }

        private void CopyAllItems()
        {
            string allText = "";

            foreach (ListViewItem item in lvControllers.Items)
            {
                // Each row's Name, the mac set by AddDevice, goes on its own line.
                allText += item.Name + "\r\n";
            }

            if (!string.IsNullOrEmpty(allText))
            {
                Clipboard.SetText(allText);
                MessageBox.Show("Text copied:\r\n " + allText);
            }
            else
            {
                MessageBox.Show("No data to copy.");
            }
        }

        private void tsbtnSettings_Click(object sender, EventArgs e)
        {
            FrmSettings f = new FrmSettings();
            // Modal: the main window waits until the settings dialog closes.
            f.ShowDialog();
        }

        private void toolStripLogFolder_Click(object sender, EventArgs e)
        {
            Process.Start("explorer.exe", Program.logDir);
        }

        private void tsbtnReportStudio_Click(object sender, EventArgs e)
        {
            // Authority is checked again even though the button is hidden without it. The studio
            // receives this form, with its MasterReporter, FetchSelectedSensors and
            // SimulateController.
            if (BizObject.IsAuthoSYMENEX) {
                FrmReportStudio rs = new FrmReportStudio(this);
                rs.Show();
            }
        }

        public string FetchSelectedSensors()
        {
            string ret = "";
            if (lvControllers.SelectedItems.Count > 0)
            {
                ListViewItem lvItem = lvControllers.SelectedItems[0];
                // Builds 'mac|ip|names' from the selected row and the selected bays, such as
                // '<mac>|<ip>|C13,C14'. Returns empty when no row is selected.
                string slotNames = string.Join(",", selectedSlotsIndices.Select(s => slots[s].name).ToArray());
                ret = $"{lvItem.SubItems[0].Text}|{lvItem.SubItems[1].Text}|{slotNames}";
            }
            return ret;
        }

        public void RenderSlide(Slide slide)
        {
        }

        public void SimulateController(string line)
        {
            // Simulated lines take the same unforced path as Agent states, so an unchanged line
            // for the shown controller is skipped.
            DisplayMap(line, false);
        }

        private void tsbtnLogin_DoubleClick(object sender, EventArgs e)
        {
            
        }

        private void tsbtnLogin_Click(object sender, EventArgs e)
        {
            if (Form.ModifierKeys.HasFlag(Keys.Control))
            {
                // Post-increment: Ctrl-clicks one to three see 0, 1 and 2, and the fourth sees 3,
                // logs in again and resets the count. Clicks without Ctrl leave the count
                // unchanged.
                if (pressTimes++ >= 3)
                {
                    pressTimes = 0;
                    session.Login(session.User, session.Password);
                }

            }

        }

        private void tsbtnCopy_Click(object sender, EventArgs e)
        {
            // text controllers

            StringBuilder allText = new StringBuilder();

            allText.AppendLine("Controllers:");
            allText.AppendLine("------------");
            foreach (ListViewItem item in lvControllers.Items)
            {
                // Each controller is written as 'state mac ip', the same form DisplayRecent draws
                // from.
                allText.AppendLine($"{item.Tag} {item.SubItems[0].Text} {item.SubItems[1].Text}");
            }

            // append screens list

            allText.AppendLine("");
            allText.AppendLine("");
            allText.AppendLine("Screens:");
            allText.AppendLine("------------");
            foreach (var item in screensList)
            {
                // Screens follow by their Text, in list order.
                allText.AppendLine(item.Text);
            }

            FrmCopy copyFrm = new FrmCopy();
            copyFrm.SetText(allText.ToString());
            // Shown without blocking; each click opens a new window.
            copyFrm.Show();
        }

        private void tsbtnReportSimulate_Click(object sender, EventArgs e)
        {
            ToggleSimulate(!isSimulate);
        }

        private void tsbtnPostoMotorSimulate_Click(object sender, EventArgs e)
        {
            FrmPostoMotor postoMotorSimulate = new FrmPostoMotor();
            postoMotorSimulate.Show();
        }

        public void ToggleSimulate(bool targetSimulate = true)
        {
            // Requires symenex authority. Asking for the state already in effect does nothing.
            if (BizObject.IsAuthoSYMENEX) { 
                if (targetSimulate == isSimulate)
                    return;

                // Here targetSimulate differs from isSimulate, so the current flag alone decides
                // the direction.
                if (!isSimulate)
                    StartSimulate();
                else
                    StopSimulate();
            }
        }

        private void StopSimulate()
        {
            if (!isSimulate)
                return;
            isSimulate = false;
            // Clearing the timeout stops further ticks.
            simulateTimeout.Clear();

            tsbtnReportSimulate.Image = Properties.Resources.simulate;
        }

        private void StartSimulate()
        {
            if (isSimulate)
                return;

            isSimulate = true;
            tsbtnReportSimulate.Image = Properties.Resources.simulate_pressed;

            // On each tick of Timeout.Forever with 5000, every dummy controller line is randomized
            // by Reporter.RandomizeLine and fed to SimulateController on the UI thread.
            simulateTimeout = Timeout.Forever(5000, (param) =>
            {
                Action action = () => {
                    foreach (var line in reporter.MasterReport.dummyControllers)
                    {
                        var rndLine = Reporter.RandomizeLine(line);
                        SimulateController(rndLine);
                    }
                };
                if (!IsDisposed)
                    this.Invoke(action);
                return 0;
            });
        }
    }
}
