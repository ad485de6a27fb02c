/*
 * Runs the main window of a tool that drives a virtual controller from keyboard and mouse
 * bindings. It loads a Settings object from the user's application-data folder, builds every
 * settings control from it, then starts a ProcessMonitor and connects a VirtualController to it. A
 * 15 ms timer runs UpdateLiveState, which reads the monitor's latest output and flags on each tick
 * and mirrors them into switches, captions, overlays and toasts, then advances any pending key
 * capture. config is the state shared between the UI and the monitor: handlers change it in place
 * and call SaveSettings, which hands it to the monitor and writes it to disk. Binding tables are
 * switched, saved and deleted as profile files, and an optional WebSocket host, a tray icon and a
 * named event for a second instance are all torn down in OnFormClosing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using App.Controls;
using App.Overlays;
using Localization;
using Timer = System.Windows.Forms.Timer;

namespace App
{
    /// <summary>Main window: key bindings, profiles, the settings sections, the tray icon and the in-game overlays.</summary>
    internal sealed class MainForm : Form, IMessageFilter
    {
        private const string VigemDownloadPage = "https://github.com/nefarius/ViGEmBus/releases/latest";

        /// <summary>Designer-style size the DPI scale is derived from.</summary>
        private const float DesignWidth = 1200f;
        private const float DesignHeight = 840f;

        /// <summary>
        /// Data folder under the roaming application-data directory. SaveSettings and WriteProfile
        /// create it on demand, and the data-folder help dialog can open it.
        /// </summary>
        private readonly string appDir;
        /// <summary>
        /// Settings file inside appDir. It is read once by LoadSettings in the constructor and
        /// rewritten on every SaveSettings call.
        /// </summary>
        private readonly string configPath;
        /// <summary>
        /// Folder of user profile files. LoadUserProfiles reads it, SaveProfile and SaveProfileAs
        /// write into it, and OpenFolder creates it before opening it.
        /// </summary>
        private readonly string profilesDir;
        /// <summary>
        /// The single live settings object. The monitor receives this same instance through
        /// SetInput, so any change must be followed by SaveSettings for the monitor to pick it up.
        /// </summary>
        private readonly Settings config;
        /// <summary>
        /// Created only after BuildControls has run, so methods reachable during BuildControls
        /// either guard against a null monitor (SaveSettings, RefreshStatus, ConnectController) or
        /// are not called there.
        /// </summary>
        private readonly ProcessMonitor monitor;

        /// <summary>
        /// Null whenever the last connection attempt failed. ConnectController replaces it, and
        /// while the old instance is being disposed the monitor's sink is left detached.
        /// </summary>
        private VirtualController controller;
        /// <summary>
        /// Status and message from the last TryConnect attempt. RefreshStatus uses them to choose
        /// between the install-driver notice and the generic error notice.
        /// </summary>
        private Mode controllerStatus;
        private string controllerError;
        /// <summary>
        /// Profile whose binding table config.Sections is compared against to decide whether there
        /// are unsaved changes. Null means the current bindings match no known profile.
        /// </summary>
        private KeyProfile activeProfile;
        /// <summary>
        /// Path of the file backing activeProfile. It is null for built-in layouts and whenever no
        /// file is known yet, in which case saving derives a path from the profile name.
        /// </summary>
        private string activeProfileFile;

        private AvatarBadge headerBadge;
        private global::App.Controls.HeaderBar profileHeader;
        private TextButton themeButton;
        private TextButton newProfileButton;
        private TextButton saveProfileButton;
        private TextButton deleteProfileButton;
        private ActionLink statusLink;
        private global::App.Overlays.HeaderBar previewCard;
        private global::App.Overlays.HeaderBar settingsCard;
        private global::App.Overlays.HeaderBar bindingsCard;
        private CarPanel carPanel;
        private KeyHintPanel keyHintPanel;
        private DropdownHeader driverNotice;
        private ToggleSwitch primaryToggle;
        private ToggleSwitch secondaryToggle;
        private ToggleSwitch tertiaryToggle;
        private ToggleSwitch markersToggle;
        private ToggleSwitch pointsToggle;
        private Slider zoomSlider;
        private Slider lineWidthSlider;
        private Slider pointSizeSlider;
        private SegmentedTabs sectionTabs;
        private ActionRow presetRow;
        private ToggleSwitch debugMarksToggle;
        private ToggleSwitch smoothingToggle;
        private DirectionalBars directionalBars;
        private Slider holdTimeSlider;
        private Slider fadeTimeSlider;
        private Slider spacingSlider;
        private Slider thresholdSlider;
        private Slider marginSlider;
        private Slider toleranceSlider;
        private Slider scaleSlider;
        private Slider maxScaleSlider;
        private ToggleSwitch filterToggle;
        private ToggleSwitch overlayToggle;
        private ToggleSwitch trayToggle;
        private ToggleSwitch shadowToggle;
        private ToggleSwitch hintsToggle;
        private ToggleSwitch remoteToggle;
        private ActionRow remoteRow;
        private CaptionLabel remoteCaption;
        private QrCodePanel qrPanel;
        /// <summary>
        /// Created lazily by StartRemote and kept after StopRemote, so turning remote on again
        /// reuses the same host. UpdateLiveState polls it only while it is non-null.
        /// </summary>
        private WebSocketHost webHost;
        /// <summary>
        /// Error text from the last failed Start. It is shown in the remote row and in the toast
        /// raised when remote is turned on.
        /// </summary>
        private string webHostError;
        /// <summary>
        /// Connection state, connection count and client name from the previous PollRemote call.
        /// PollRemote toasts and repaints only when one of them changes.
        /// </summary>
        private bool webClientConnected;
        private int webConnectionCount;
        private ActionRow shortcutRow;
        private ActionRow updateRow;
        private NotifyIcon trayIcon;
        /// <summary>
        /// Set only by the tray menu's exit item. It lets OnFormClosing shut the app down even when
        /// close-to-tray is enabled.
        /// </summary>
        private bool exitRequested;
        /// <summary>
        /// Makes the hide-to-tray balloon appear only the first time the window is hidden in a
        /// session.
        /// </summary>
        private bool closeHintShown;
        private InfoPopup infoPopup;
        private FadeToast fadeToast;
        private TitledSegmentRow qualityRow;
        /// <summary>
        /// Counter values from the monitor as of the previous tick. UpdateOverlays treats any
        /// difference as new presses or new messages since then.
        /// </summary>
        private int lastPressCount;
        private int lastMessageCount;
        /// <summary>
        /// Earliest time InfoPopup may be redrawn again. It throttles the popup to one update every
        /// 50 ms, even though the poll timer fires every 15 ms.
        /// </summary>
        private DateTime nextPopupUpdate;
        /// <summary>
        /// Previous value of monitor.altToggled. UpdateOverlays compares against it to notice
        /// hotkey-driven changes and save them to config.EnableFilter.
        /// </summary>
        private bool lastAltToggled;
        /// <summary>
        /// Non-null once an update check has reported a newer version. It redirects the update
        /// buttons and balloon clicks to the download page and stops the periodic check.
        /// </summary>
        private string availableVersion;
        /// <summary>
        /// Named event that a later instance can signal. The registered thread-pool wait turns each
        /// signal into a ShowFromTray call.
        /// </summary>
        private EventWaitHandle showEvent;
        private RegisteredWaitHandle showWaitHandle;
        /// <summary>
        /// Profile-match state from the previous RefreshPresetStatus call. A toast is raised only
        /// when this state flips.
        /// </summary>
        private bool lastProfileMatched;
        private TintedPanel settingsDivider;
        private TitleBanner bindingsBanner;
        private TrackListControl bindingList;
        private CaptionBar bindingsFooter;
        private SeparatorFooter footerBar;
        private ToastPopup toast;
        /// <summary>
        /// Binding segment waiting for input, or null when no capture is running. Slots 0 and 1
        /// take keyboard or mouse codes, and slot 2 takes a controller-button override.
        /// </summary>
        private Channel? captureChannel;
        private int captureSlot;
        /// <summary>
        /// Segment whose next click event must be ignored. PollCapture sets it when a left or right
        /// mouse press inside the capturing segment ends the capture, so the click that follows
        /// from the same press does not start a new capture.
        /// </summary>
        private Channel? suppressedChannel;
        private int suppressedSlot;
        /// <summary>
        /// Car-panel part under the mouse. Stage.Option0 means no part is hovered, and
        /// UpdateLiveState then skips the part caption.
        /// </summary>
        private Stage activePart;
        /// <summary>
        /// Previous monitor flags, kept so UpdateLiveState raises one toast per change. The toggle
        /// handlers update them too, so switches the user flips in the window do not also toast.
        /// </summary>
        private bool lastEnabled;
        private bool lastLeftToggled;
        private bool lastRightToggled;
        /// <summary>
        /// Set when ResolveActiveProfile rewrote the settings from a built-in layout. It only
        /// chooses the footer message shown at start-up.
        /// </summary>
        private bool layoutMigrated;
        /// <summary>
        /// Cache keys of the last painted preset hint and status bar. They let the 15 ms tick skip
        /// invalidating controls whose content has not changed.
        /// </summary>
        private string lastHintKey;
        private string lastStatusKey;
        private ActionLink.ActionKind updateState;

        private List<string> localAddresses = new List<string>();
        private string webClientName = StringTable.GetText177();
        private string updateStatusText = StringTable.GetText331();
        /// <summary>
        /// Controller buttons that were already held when override capture started, or on the
        /// previous tick. Only a button missing from this set counts as a new press.
        /// </summary>
        private HashSet<int> pendingButtons = new HashSet<int>();
        private readonly ToolTip toolTip = new ToolTip { InitialDelay = 600, AutoPopDelay = 12000 };
        /// <summary>
        /// Drives UpdateLiveState about every 15 ms on the UI thread, so everything it calls runs
        /// on the same thread as the event handlers.
        /// </summary>
        private readonly Timer pollTimer = new Timer { Interval = 15 };
        /// <summary>
        /// Down state of each virtual-key code from the last sample, indexed 1 to 254. BeginCapture
        /// and PollCapture use it to detect new presses.
        /// </summary>
        private readonly bool[] keyStates = new bool[256];
        /// <summary>
        /// Starts true so the first layout reserves space for the driver notice. RefreshStatus
        /// clears it and lays the controls out again once a controller is connected.
        /// </summary>
        private bool driverNoticeVisible = true;
        private string footerText = StringTable.GetText177();

        public MainForm()
        {
            // MigrateDataFolder runs before the settings path is read, so any copied settings file
            // is loaded on first start in the new folder.
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            appDir = Path.Combine(appData, StringTable.GetText332());
            MigrateDataFolder(Path.Combine(appData, StringTable.GetText333()), appDir);
            configPath = Path.Combine(appDir, StringTable.GetText334());
            profilesDir = Path.Combine(appDir, StringTable.GetText335());
            config = LoadSettings(configPath);
            // A stored theme label that matches the dark or the light text picks that palette. Any
            // other value follows the system theme.
            ThemeManager.CurrentPalette = config.Label == StringTable.GetText286() ? ThemeManager.DarkPalette
                : config.Label == StringTable.GetText285() ? ThemeManager.LightPalette
                : ThemeManager.IsSystemDarkMode() ? ThemeManager.DarkPalette : ThemeManager.LightPalette;

            float dpiScale;
            using (Graphics graphics = CreateGraphics())
            {
                // Scale relative to 96 DPI, never below 1. For example, 144 DPI gives 1.5.
                dpiScale = Math.Max(1f, graphics.DpiX / 96f);
            }
            Rectangle workingArea = Screen.FromPoint(Cursor.Position).WorkingArea;
            // Largest scale at which the 1200 by 840 design fits the working area of the screen
            // under the cursor, keeping 44 scaled units free vertically and 24 pixels
            // horizontally. For example, at 1.5 DPI scale on a 1920 by 1040 area: (1040 - 66) /
            // 840 = 1.16 and (1920 - 24) / 1200 = 1.58.
            float fitScale = Math.Min((workingArea.Height - 44f * dpiScale) / DesignHeight, (workingArea.Width - 24f) / DesignWidth);
            // Uses the smaller of the DPI scale and the fit scale, but never less than 0.62. In
            // the example above the result is min(1.5, 1.16) = 1.16, which then also scales every
            // font.
            GraphicsHelper.ScaleFactor = Math.Max(0.62f, Math.Min(dpiScale, fitScale));
            FontCache.FontScale = GraphicsHelper.ScaleFactor;

            Text = StringTable.GetText336();
            // Automatic scaling is off because every size and position is computed from the design
            // units through S() and GraphicsHelper.ScaleFactor.
            AutoScaleMode = AutoScaleMode.None;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(GraphicsHelper.RoundToPixels(DesignWidth), GraphicsHelper.RoundToPixels(DesignHeight));
            BackColor = ThemeManager.CurrentPalette.BackgroundAlt;
            // KeyPreview lets OnKeyDown see key presses before the focused child control does,
            // which the binding capture depends on.
            KeyPreview = true;
            DoubleBuffered = true;
            // Extracting the icon from the executable may fail. The form then keeps its default
            // icon, and the tray icon falls back to the system application icon.
            try
            {
                this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }
            catch (Exception)
            {
            }

            // Builds all controls before the monitor exists. Initial values come only from config,
            // and SaveSettings tolerates the missing monitor.
            BuildControls();
            monitor = new ProcessMonitor(config);
            // Snapshots the monitor flags now, so the first tick does not toast for state that was
            // already there at start-up.
            lastEnabled = monitor.isEnabled;
            lastLeftToggled = monitor.leftToggled;
            // May rewrite config.Sections and the stored profile name, so it must run before the
            // binding list and header are filled from config.
            ResolveActiveProfile();
            bindingList.SetSegmentStates(config.Sections);
            RefreshProfileHeader();
            // Runs after the monitor exists so ConnectController can attach the new controller to
            // it as its sink.
            ConnectController();
            monitor.Start();
            // The setting read here is the one SetRemoteEnabled writes, so the remote host
            // restarts at launch if it was left enabled.
            if (config.ShowBorder)
            {
                StartRemote();
            }
            RefreshRemoteRow();
            // Snapshots the monitor counters so UpdateOverlays only reacts to presses and messages
            // that arrive after start-up.
            lastAltToggled = monitor.altToggled;
            lastMessageCount = monitor.messageCount;
            lastPressCount = monitor.pressCount;
            // Configures the override column of the binding list and lays the controls out again,
            // because the alternate layout changes which settings rows exist.
            RefreshOverrides();
            CreateTrayIcon();
            ListenForSecondInstance();
            // Update checks happen only when a download URL is configured: one check now, then one
            // every 21,600,000 ms (6 hours). The timer skips the check once a newer version is
            // known.
            if (UpdateChecker.HasDownloadUrl())
            {
                CheckForUpdates(false);
                Timer updateTimer = new Timer { Interval = 21600000 };
                updateTimer.Tick += OnUpdateTimerTick;
                updateTimer.Start();
            }
            // Registers the wheel filter in PreFilterMessage. OnFormClosing removes it again.
            Application.AddMessageFilter(this);
            pollTimer.Tick += OnPollTimerTick;
            pollTimer.Start();
            // Shows the migration notice once if the profile was just rewritten from a layout,
            // otherwise the normal hint for the current profile state.
            SetFooterText(layoutMigrated ? StringTable.GetText337() : DefaultFooterText());
        }

        /// <summary>
        /// Loads an embedded image by resource name. It returns null when the resource is missing
        /// or cannot be decoded, so callers must accept a null picture.
        /// </summary>
        private static Image LoadImage(string name)
        {
            try
            {
                using (Stream stream = typeof(MainForm).Assembly.GetManifestResourceStream(StringTable.GetText338() + name))
                {
                    // The bytes are copied into a MemoryStream that is never disposed because GDI+
                    // needs the source stream to stay open for as long as the Image exists, while
                    // the resource stream closes at the end of the using block.
                    return stream == null ? null : Image.FromStream(new MemoryStream(ReadAll(stream)));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies a stream to its end and returns the bytes. The stream's position must be at the
        /// start for a full copy.
        /// </summary>
        private static byte[] ReadAll(Stream stream)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Creates every control once and seeds it from config with the silent setters, so no
        /// handler fires and no settings are saved during construction. Only then are the handlers
        /// attached. RefreshShortcutRow, RefreshUpdateState and UpdateSectionVisibility need their
        /// rows already created, which is why each runs only after its block of controls.
        /// </summary>
        private void BuildControls()
        {
            // Layout is suspended while dozens of controls are added. LayoutControls then places
            // them all, and ResumeLayout applies the result.
            SuspendLayout();
            headerBadge = new AvatarBadge { Picture = LoadImage(StringTable.GetText339()) };
            Controls.Add(headerBadge);
            profileHeader = new global::App.Controls.HeaderBar();
            profileHeader.AddActivated(OnProfileHeaderClicked);
            themeButton = new TextButton { Style = Phase.Option3 };
            themeButton.AddActivated(OnThemeClicked);
            newProfileButton = new TextButton { Style = Phase.Option0, Text = StringTable.GetText340() };
            newProfileButton.AddActivated(OnNewProfileClicked);
            saveProfileButton = new TextButton { Style = Phase.Option1, Text = StringTable.GetText341() };
            saveProfileButton.AddActivated(OnSaveProfileClicked);
            deleteProfileButton = new TextButton { Style = Phase.Option2, Text = StringTable.GetText342() };
            deleteProfileButton.AddActivated(OnDeleteProfileClicked);
            headerBadge.Controls.AddRange(new Control[] { profileHeader, themeButton, newProfileButton, saveProfileButton, deleteProfileButton });
            toolTip.SetToolTip(profileHeader, StringTable.GetText343());
            toolTip.SetToolTip(newProfileButton, StringTable.GetText344());
            toolTip.SetToolTip(saveProfileButton, StringTable.GetText345());
            toolTip.SetToolTip(deleteProfileButton, StringTable.GetText346());

            statusLink = new ActionLink();
            statusLink.AddActivated(OnStatusClicked);
            statusLink.AddRightClicked(OnStatusRightClicked);
            statusLink.AddActionClicked(OnUpdateActionClicked);
            Controls.Add(statusLink);

            previewCard = new global::App.Overlays.HeaderBar { Title = StringTable.GetText347(), Tag = StringTable.GetText348() };
            Controls.Add(previewCard);
            carPanel = new CarPanel(LoadImage(StringTable.GetText349()));
            carPanel.AddHoverHandler(OnCarPartHovered);
            carPanel.AddPartHandler(OnCarPartClicked);
            keyHintPanel = new KeyHintPanel();
            driverNotice = new DropdownHeader();
            driverNotice.ExtraButton.AddActivated(OnInstallDriverClicked);
            driverNotice.MainButton.AddActivated(OnRetryDriverClicked);
            previewCard.Controls.AddRange(new Control[] { carPanel, keyHintPanel, driverNotice });

            settingsCard = new global::App.Overlays.HeaderBar { Title = StringTable.GetText350(), Tag = StringTable.GetText351() };
            Controls.Add(settingsCard);
            primaryToggle = new ToggleSwitch
            {
                TitleText = StringTable.GetText352(),
                Caption = StringTable.GetText295(),
                SubtitleText = StringTable.GetText353(),
                HideTopLine = true
            };
            // The first switch is seeded from config.EnableSecondary. OnPrimaryToggled and
            // UpdateLiveState write the same setting back.
            primaryToggle.SetStateSilently(config.EnableSecondary);
            primaryToggle.AddActivated(OnPrimaryToggled);
            // The second switch gets no seed from config. UpdateLiveState keeps it in step with
            // monitor.rightToggled through SyncToggles.
            secondaryToggle = new ToggleSwitch { TitleText = StringTable.GetText354(), Caption = StringTable.GetText296(), SubtitleText = StringTable.GetText355() };
            secondaryToggle.AddActivated(OnSecondaryToggled);
            tertiaryToggle = new ToggleSwitch { TitleText = StringTable.GetText356(), SubtitleText = StringTable.GetText357() };
            tertiaryToggle.SetStateSilently(config.EnableTertiary);
            tertiaryToggle.AddActivated(OnTertiaryToggled);
            markersToggle = new ToggleSwitch { TitleText = StringTable.GetText358(), SubtitleText = StringTable.GetText359() };
            markersToggle.SetStateSilently(config.ShowMarkers);
            markersToggle.AddActivated(OnMarkersToggled);
            pointsToggle = new ToggleSwitch { TitleText = StringTable.GetText360(), SubtitleText = StringTable.GetText361() };
            pointsToggle.SetStateSilently(config.ShowPoints);
            pointsToggle.AddActivated(OnPointsToggled);
            zoomSlider = new Slider { Title = StringTable.GetText362() };
            zoomSlider.SetValueSilently(config.ZoomPercent);
            zoomSlider.AddActivated(OnZoomChanged);
            lineWidthSlider = new Slider { Title = StringTable.GetText363() };
            lineWidthSlider.SetValueSilently(config.LineWidth);
            lineWidthSlider.AddActivated(OnLineWidthChanged);
            pointSizeSlider = new Slider { Title = StringTable.GetText364() };
            pointSizeSlider.SetValueSilently(config.PointSize);
            pointSizeSlider.AddActivated(OnPointSizeChanged);
            settingsDivider = new TintedPanel(() => ThemeManager.CurrentPalette.DividerAlt);
            settingsCard.Controls.AddRange(new Control[] { primaryToggle, secondaryToggle, tertiaryToggle, markersToggle, pointsToggle, zoomSlider, lineWidthSlider, pointSizeSlider, settingsDivider });
            toolTip.SetToolTip(zoomSlider, StringTable.GetText365());
            toolTip.SetToolTip(secondaryToggle, StringTable.GetText366());
            toolTip.SetToolTip(lineWidthSlider, StringTable.GetText367());
            toolTip.SetToolTip(pointSizeSlider, StringTable.GetText368());

            // The four tab labels line up with the section indices 0 to 3 that
            // UpdateSectionVisibility uses to show each group of controls.
            sectionTabs = new SegmentedTabs
            {
                Labels = new string[] { StringTable.GetText369(), StringTable.GetText370(), StringTable.GetText69(), StringTable.GetText371() }
            };
            sectionTabs.AddActivated(OnSectionChanged);
            presetRow = new ActionRow();
            presetRow.ActionButton.AddActivated(OnPresetClicked);
            debugMarksToggle = new ToggleSwitch { TitleText = StringTable.GetText372(), SubtitleText = StringTable.GetText373() };
            // Debug marks start on only when they are enabled and the settings also have valid
            // bounds, the same rule RefreshOverrides applies later.
            debugMarksToggle.SetStateSilently(config.ShowDebugMarks && config.HasValidBounds());
            debugMarksToggle.AddActivated(OnDebugMarksToggled);
            smoothingToggle = new ToggleSwitch { TitleText = StringTable.GetText374(), SubtitleText = StringTable.GetText375() };
            smoothingToggle.SetStateSilently(config.EnableSmoothing);
            smoothingToggle.AddActivated(OnSmoothingToggled);
            directionalBars = new DirectionalBars();
            // Timing sliders use steps of 10 within the minimum and maximum set here. The stored
            // config values are handed to SetValueSilently unchanged.
            holdTimeSlider = new Slider
            {
                Title = StringTable.GetText376(),
                Minimum = 180,
                Maximum = 1080,
                Step = 10,
                Unit = StringTable.GetText377()
            };
            holdTimeSlider.SetValueSilently(config.HoldTime);
            holdTimeSlider.AddActivated(OnHoldTimeChanged);
            fadeTimeSlider = new Slider
            {
                Title = StringTable.GetText378(),
                Minimum = 90,
                Maximum = 1080,
                Step = 10,
                Unit = StringTable.GetText377()
            };
            fadeTimeSlider.SetValueSilently(config.FadeTime);
            fadeTimeSlider.AddActivated(OnFadeTimeChanged);
            spacingSlider = new Slider
            {
                Title = StringTable.GetText379(),
                Minimum = 0,
                Maximum = 25,
                Unit = StringTable.GetText380()
            };
            spacingSlider.SetValueSilently(config.Spacing);
            spacingSlider.AddActivated(OnSpacingChanged);
            thresholdSlider = new Slider { Title = StringTable.GetText381(), Minimum = 0, Maximum = 100 };
            thresholdSlider.SetValueSilently(config.Threshold);
            thresholdSlider.AddActivated(OnThresholdChanged);
            marginSlider = new Slider
            {
                Title = StringTable.GetText382(),
                Minimum = 0,
                Maximum = 30,
                Unit = StringTable.GetText380()
            };
            marginSlider.SetValueSilently(config.Margin);
            marginSlider.AddActivated(OnMarginChanged);
            toleranceSlider = new Slider { Title = StringTable.GetText383(), Minimum = 0, Maximum = 100 };
            toleranceSlider.SetValueSilently(config.Tolerance);
            toleranceSlider.AddActivated(OnToleranceChanged);
            settingsCard.Controls.AddRange(new Control[] { sectionTabs, presetRow, debugMarksToggle, smoothingToggle, directionalBars, holdTimeSlider, fadeTimeSlider, spacingSlider, thresholdSlider, marginSlider, toleranceSlider });
            toolTip.SetToolTip(thresholdSlider, StringTable.GetText384());
            toolTip.SetToolTip(toleranceSlider, StringTable.GetText385());
            toolTip.SetToolTip(marginSlider, StringTable.GetText386());

            filterToggle = new ToggleSwitch { TitleText = StringTable.GetText387(), Caption = StringTable.GetText293(), SubtitleText = StringTable.CachedString388() };
            filterToggle.SetStateSilently(config.EnableFilter);
            filterToggle.AddActivated(OnFilterToggled);
            qualityRow = new TitledSegmentRow { Title = StringTable.CachedString389(), Subtitle = StringTable.CachedString390() };
            qualityRow.Segments.Labels = new string[] { StringTable.CachedString391(), StringTable.CachedString392(), StringTable.CachedString393(), StringTable.CachedString394() };
            qualityRow.Segments.FontSize = 11f;
            qualityRow.Segments.LetterSpacing = 0.2f;
            // The stored quality is clamped to 0 to 3 so it always selects one of the four segment
            // labels.
            qualityRow.Segments.SelectedIndex = Math.Max(0, Math.Min(3, config.Quality));
            qualityRow.Segments.AddActivated(OnQualityChanged);
            overlayToggle = new ToggleSwitch { TitleText = StringTable.CachedString395(), SubtitleText = StringTable.CachedString396() };
            overlayToggle.SetStateSilently(config.ShowOverlay);
            overlayToggle.AddActivated(OnOverlayToggled);
            shortcutRow = new ActionRow { Title = StringTable.CachedString397() };
            shortcutRow.ActionButton.Text = StringTable.CachedString398();
            shortcutRow.ActionButton.AddActivated(OnBrowseShortcutClicked);
            trayToggle = new ToggleSwitch { TitleText = StringTable.CachedString399(), SubtitleText = StringTable.CachedString400() };
            trayToggle.SetStateSilently(config.EnableGlow);
            trayToggle.AddActivated(OnTrayToggled);
            shadowToggle = new ToggleSwitch { TitleText = StringTable.CachedString401(), SubtitleText = StringTable.CachedString402() };
            // Without a download URL this switch is forced off and disabled, whatever the stored
            // setting says.
            shadowToggle.SetStateSilently(config.EnableShadow && UpdateChecker.HasDownloadUrl());
            shadowToggle.Enabled = UpdateChecker.HasDownloadUrl();
            shadowToggle.AddActivated(OnShadowToggled);
            scaleSlider = new Slider
            {
                Title = StringTable.CachedString403(),
                Minimum = 30,
                Maximum = 100,
                Unit = StringTable.GetText380()
            };
            scaleSlider.SetValueSilently(config.Scale);
            scaleSlider.AddActivated(OnScaleChanged);
            maxScaleSlider = new Slider
            {
                Title = StringTable.CachedString404(),
                Minimum = 70,
                Maximum = 160,
                Step = 5,
                Unit = StringTable.GetText380()
            };
            maxScaleSlider.SetValueSilently(config.MaxScale);
            maxScaleSlider.AddActivated(OnMaxScaleChanged);
            hintsToggle = new ToggleSwitch { TitleText = StringTable.CachedString405(), SubtitleText = StringTable.CachedString406() };
            hintsToggle.SetStateSilently(config.EnableHints);
            hintsToggle.AddActivated(OnHintsToggled);
            // The update row is configured here and refreshed by RefreshUpdateState. Its handler
            // either opens the download page or runs a manual check.
            updateRow = new ActionRow { Title = StringTable.CachedString407(), ButtonWidth = 100 };
            updateRow.ActionButton.Text = StringTable.CachedString408();
            updateRow.ActionButton.AddActivated(OnUpdateRowClicked);
            settingsCard.Controls.AddRange(new Control[] { filterToggle, qualityRow, overlayToggle, shortcutRow, trayToggle, scaleSlider, maxScaleSlider, hintsToggle });
            toolTip.SetToolTip(hintsToggle, StringTable.CachedString409());
            RefreshShortcutRow();
            RefreshUpdateState();

            remoteToggle = new ToggleSwitch { TitleText = StringTable.CachedString410(), SubtitleText = StringTable.CachedString411() };
            remoteToggle.SetStateSilently(config.ShowBorder);
            remoteToggle.AddActivated(OnRemoteToggled);
            // Remote row button regenerates the access token. It is enabled only while remote is
            // on, as RefreshRemoteRow decides.
            remoteRow = new ActionRow { Title = StringTable.GetText371(), ButtonWidth = 92 };
            remoteRow.ActionButton.Text = StringTable.CachedString412();
            remoteRow.ActionButton.AddActivated(OnRegenerateTokenClicked);
            remoteCaption = new CaptionLabel { Caption = StringTable.CachedString413() };
            qrPanel = new QrCodePanel();
            settingsCard.Controls.AddRange(new Control[] { remoteToggle, remoteRow, remoteCaption, qrPanel });
            toolTip.SetToolTip(remoteRow.ActionButton, StringTable.CachedString414());
            toolTip.SetToolTip(holdTimeSlider, StringTable.CachedString415());
            toolTip.SetToolTip(fadeTimeSlider, StringTable.CachedString416());
            toolTip.SetToolTip(spacingSlider, StringTable.CachedString417());
            // Hides every settings group except the one for the selected tab. All four groups
            // share the same area of the settings card.
            UpdateSectionVisibility();

            bindingsCard = new global::App.Overlays.HeaderBar
            {
                Title = StringTable.CachedString418(),
                Tag = StringTable.CachedString419(),
                Hint = StringTable.CachedString420()
            };
            Controls.Add(bindingsCard);
            bindingsBanner = new TitleBanner();
            bindingList = new TrackListControl();
            // The binding list reports single clicks, double clicks and hover per channel and
            // slot. These drive capture, clearing and car-panel highlighting.
            bindingList.SegmentClicked += OnSegmentClicked;
            bindingList.SegmentDoubleClicked += OnSegmentDoubleClicked;
            bindingList.HoverChanged += OnBindingHoverChanged;
            bindingsFooter = new CaptionBar();
            bindingsFooter.SecondaryButton.AddActivated(OnRevertClicked);
            bindingsFooter.PrimaryButton.AddActivated(OnSaveFooterClicked);
            bindingsCard.Controls.AddRange(new Control[] { bindingsBanner, bindingList, bindingsFooter });

            footerBar = new SeparatorFooter();
            footerBar.LeftButton.AddActivated(OnDataFolderClicked);
            footerBar.RightButton.AddActivated(OnHelpClicked);
            Controls.Add(footerBar);
            toast = new ToastPopup();
            Controls.Add(toast);
            // Places everything in design units. LayoutControls runs again whenever the driver
            // notice appears or disappears and whenever RefreshOverrides changes the layout mode.
            LayoutControls();
            ResumeLayout(true);
        }

        /// <summary>
        /// Positions every control from fixed design coordinates converted by S(). The left column
        /// holds the preview card above the settings card and the right column holds the bindings
        /// card. Rows of the four settings sections overlap on purpose, because only one section is
        /// visible at a time.
        /// </summary>
        private void LayoutControls()
        {
            headerBadge.Bounds = new Rectangle(0, 0, S(DesignWidth), S(AvatarBadge.StripHeight));
            LayoutMetrics metrics = default(LayoutMetrics);
            // Header buttons are laid out right to left by PlaceFromRight, starting at x = 1176.
            // Each step subtracts the button width and then the 9-unit gap.
            metrics.Top = S(26f);
            metrics.Height = S(49f);
            metrics.Gap = S(9f);
            metrics.Right = S(1176f);
            PlaceFromRight(deleteProfileButton, 46f, ref metrics);
            PlaceFromRight(saveProfileButton, 86f, ref metrics);
            PlaceFromRight(newProfileButton, 108f, ref metrics);
            PlaceFromRight(themeButton, 116f, ref metrics);
            PlaceFromRight(profileHeader, 300f, ref metrics);
            statusLink.Bounds = new Rectangle(0, S(AvatarBadge.StripHeight), S(DesignWidth), S(39f));

            float top = 157f;
            float bottom = 789f;
            float leftWidth = 652f;
            float rightLeft = 689f;
            float rightWidth = 1179f - rightLeft;
            float settingsHeight = 234f;
            // Preview card height is 789 - 157 - 16 - 234 = 382 units. The settings card starts 16
            // units below it at 555 and ends at 789, level with the bindings card.
            float previewHeight = bottom - top - 16f - settingsHeight;
            previewCard.Bounds = new Rectangle(S(21f), S(top), S(leftWidth), S(previewHeight));
            settingsCard.Bounds = new Rectangle(S(21f), S(top + previewHeight + 16f), S(leftWidth), S(settingsHeight));
            bindingsCard.Bounds = new Rectangle(S(rightLeft), S(top), S(rightWidth), S(bottom - top));
            footerBar.Bounds = new Rectangle(0, S(806f), S(DesignWidth), S(34f));

            Rectangle previewArea = previewCard.ContentBounds();
            // A hidden driver notice takes no height, so the key hint strip and the car panel move
            // down and grow by 44 units.
            int noticeHeight = driverNoticeVisible ? S(44f) : 0;
            int hintHeight = S(38f);
            driverNotice.Visible = driverNoticeVisible;
            driverNotice.Bounds = new Rectangle(previewArea.X, previewArea.Bottom - noticeHeight, previewArea.Width, noticeHeight);
            keyHintPanel.Bounds = new Rectangle(previewArea.X, previewArea.Bottom - noticeHeight - hintHeight, previewArea.Width, hintHeight);
            carPanel.Bounds = new Rectangle(previewArea.X, previewArea.Y, previewArea.Width, previewArea.Height - noticeHeight - hintHeight);

            metrics.Content = settingsCard.ContentBounds();
            // Each settings section is split into two columns. Controls on the left start at
            // Content.X and controls on the right at Content.X + HalfWidth, both indented by Inset
            // on each side.
            metrics.HalfWidth = metrics.Content.Width / 2;
            metrics.Inset = S(15f);
            metrics.RowHeight = S(34.5f);
            int y = metrics.Content.Y + S(4f);
            foreach (ToggleSwitch toggle in new ToggleSwitch[] { primaryToggle, secondaryToggle, tertiaryToggle, markersToggle, pointsToggle })
            {
                toggle.Bounds = new Rectangle(metrics.Content.X + metrics.Inset, y, metrics.HalfWidth - metrics.Inset * 2, metrics.RowHeight);
                y += metrics.RowHeight;
            }
            settingsDivider.Bounds = new Rectangle(metrics.Content.X + metrics.HalfWidth - S(1f), metrics.Content.Y, Math.Max(1, S(2f)), metrics.Content.Height);
            // Centres three 48-unit slider rows vertically in the right column. The StackSliders
            // call for the first section below places these sliders again together with the
            // tolerance slider, and that later position is the one that stays.
            y = metrics.Content.Y + (metrics.Content.Height - S(48f) * 3) / 2;
            foreach (Slider slider in new Slider[] { zoomSlider, lineWidthSlider, pointSizeSlider })
            {
                slider.Bounds = new Rectangle(metrics.Content.X + metrics.HalfWidth + metrics.Inset, y, metrics.HalfWidth - metrics.Inset * 2, S(48f));
                y += S(48f);
            }

            int tabsWidth = S(400f);
            int tabsHeight = S(26f);
            // The tabs sit in the card's header band, right-aligned 14 units from the edge and
            // centred vertically in 46 units minus the card margin.
            int headerHeight = S(46f) - settingsCard.Margin();
            sectionTabs.Bounds = new Rectangle(settingsCard.Width - S(14f) - tabsWidth, (headerHeight - tabsHeight) / 2 + S(1f), tabsWidth, tabsHeight);

            // In the alternate layout only two rows stack on the left and the right column shows
            // the margin and spacing sliders. It is used only when the bounds are valid, matching
            // UpdateSectionVisibility.
            bool alternate = config.IsAlternateLayout() && config.HasValidBounds();
            y = metrics.Content.Y + S(4f);
            foreach (Control control in alternate ? new Control[] { presetRow, debugMarksToggle } : new Control[] { presetRow, debugMarksToggle, smoothingToggle })
            {
                control.Bounds = new Rectangle(metrics.Content.X + metrics.Inset, y, metrics.HalfWidth - metrics.Inset * 2, metrics.RowHeight);
                y += metrics.RowHeight;
            }
            // The directional bars take whatever height is left below the stacked rows, minus 4
            // units at the bottom.
            directionalBars.Bounds = new Rectangle(metrics.Content.X + metrics.Inset, y, metrics.HalfWidth - metrics.Inset * 2, metrics.Content.Bottom - y - S(4f));
            StackSliders(alternate ? new Slider[] { marginSlider, spacingSlider } : new Slider[] { holdTimeSlider, fadeTimeSlider, thresholdSlider, spacingSlider }, Array.Empty<Control>(), ref metrics);
            StackSliders(new Slider[] { zoomSlider, lineWidthSlider, pointSizeSlider, toleranceSlider }, Array.Empty<Control>(), ref metrics);

            y = metrics.Content.Y + S(4f);
            foreach (Control control in new Control[] { filterToggle, qualityRow, overlayToggle, shortcutRow, trayToggle })
            {
                control.Bounds = new Rectangle(metrics.Content.X + metrics.Inset, y, metrics.HalfWidth - metrics.Inset * 2, metrics.RowHeight);
                y += metrics.RowHeight;
            }
            // The third section's two sliders are followed by the hints switch as one trailing row
            // in the same right column.
            StackSliders(new Slider[] { scaleSlider, maxScaleSlider }, new Control[] { hintsToggle }, ref metrics);

            y = metrics.Content.Y + S(4f);
            foreach (Control control in new Control[] { remoteToggle, remoteRow })
            {
                control.Bounds = new Rectangle(metrics.Content.X + metrics.Inset, y, metrics.HalfWidth - metrics.Inset * 2, metrics.RowHeight);
                y += metrics.RowHeight;
            }
            // The remote caption fills the left column below the two remote rows. The QR panel
            // fills the right column with 10 units of padding above and below.
            remoteCaption.Bounds = new Rectangle(metrics.Content.X + metrics.Inset, y + S(8f), metrics.HalfWidth - metrics.Inset * 2, metrics.Content.Bottom - y - S(12f));
            qrPanel.Bounds = new Rectangle(metrics.Content.X + metrics.HalfWidth + metrics.Inset, metrics.Content.Y + S(10f), metrics.HalfWidth - metrics.Inset * 2, metrics.Content.Height - S(20f));

            Rectangle bindingsArea = bindingsCard.ContentBounds();
            int bannerHeight = S(66f);
            int footerHeight = S(56f);
            // The bindings card has a 66-unit banner on top and a 56-unit footer at the bottom.
            // The list gets the height in between.
            bindingsBanner.Bounds = new Rectangle(bindingsArea.X, bindingsArea.Y, bindingsArea.Width, bannerHeight);
            bindingsFooter.Bounds = new Rectangle(bindingsArea.X, bindingsArea.Bottom - footerHeight, bindingsArea.Width, footerHeight);
            bindingList.Bounds = new Rectangle(bindingsArea.X, bindingsArea.Y + bannerHeight, bindingsArea.Width, bindingsArea.Height - bannerHeight - footerHeight);
        }

        /// <summary>
        /// Flips between the dark and light palettes and stores the choice as one of the two labels
        /// the constructor compares against, so the choice survives a restart.
        /// </summary>
        private void ToggleTheme()
        {
            bool dark = !ThemeManager.CurrentPalette.IsDark;
            ThemeManager.ApplyTheme(dark);
            config.Label = dark ? StringTable.GetText286() : StringTable.GetText285();
            SaveSettings();
            ApplyThemeColors();
            ShowToast(dark ? StringTable.CachedString422() : StringTable.CachedString421());
        }

        /// <summary>
        /// Reapplies palette colours that are not read at paint time. The native title-bar setting
        /// needs a window handle, and OnHandleCreated applies it when none exists yet.
        /// </summary>
        private void ApplyThemeColors()
        {
            BackColor = ThemeManager.CurrentPalette.BackgroundAlt;
            themeButton.Text = ThemeManager.CurrentPalette.IsDark ? StringTable.CachedString424() : StringTable.CachedString423();
            if (IsHandleCreated)
            {
                NativeMethods.SetImmersiveDarkMode(Handle, ThemeManager.CurrentPalette.IsDark);
            }
            InvalidateTree(this);
        }

        /// <summary>
        /// Invalidates the whole control tree because Control.Invalidate() without arguments does
        /// not repaint children, and every custom control reads the palette when it paints.
        /// </summary>
        private static void InvalidateTree(Control control)
        {
            control.Invalidate();
            foreach (Control child in control.Controls)
            {
                InvalidateTree(child);
            }
        }

        /// <summary>
        /// Reads every matching file in the profiles folder into a list sorted by name, ignoring
        /// case under the current culture. A missing folder or an unreadable file yields fewer
        /// entries rather than an error.
        /// </summary>
        private List<ProfileEntry> LoadUserProfiles()
        {
            List<ProfileEntry> entries = new List<ProfileEntry>();
            try
            {
                if (!Directory.Exists(profilesDir))
                {
                    return entries;
                }
                foreach (string file in Directory.GetFiles(profilesDir, StringTable.CachedString425()))
                {
                    try
                    {
                        KeyProfile profile = KeyProfile.Parse(File.ReadAllText(file), Path.GetFileNameWithoutExtension(file));
                        // IsDefault is forced off so a profile loaded from a file can never be
                        // treated as a built-in layout, which keeps delete and save working on it.
                        profile.IsDefault = false;
                        // Names are unique regardless of case. When two files hold the same name,
                        // the one enumerated first wins and later ones are skipped.
                        if (entries.Any(entry => string.Equals(entry.Profile.ProfileName, profile.ProfileName, StringComparison.OrdinalIgnoreCase)))
                        {
                            continue;
                        }
                        entries.Add(new ProfileEntry { Profile = profile, FilePath = file });
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return entries.OrderBy(entry => entry.Profile.ProfileName, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        /// <summary>
        /// Works out which profile config.Sections belongs to. The stored InvertPrimary flag marks
        /// the stored name as a user profile when true and as a built-in layout when false. If no
        /// profile can be found by name, the first profile whose binding table matches exactly is
        /// used, built-in layouts before user files. The result is written back to config.
        /// </summary>
        private void ResolveActiveProfile()
        {
            activeProfile = null;
            activeProfileFile = null;
            List<ProfileEntry> entries = LoadUserProfiles();
            // When the stored built-in name's BuildBindings table equals the current sections, the
            // layout of that name is applied over config and saved. layoutMigrated then makes the
            // start-up footer report it.
            if (config.ProfileName != null && !config.InvertPrimary)
            {
                int[][] bindings = KeyLayouts.BuildBindings(config.ProfileName);
                KeyProfile layout = KeyLayouts.FindLayout(config.ProfileName);
                if (bindings != null && layout != null && KeyProfile.TablesEqual(bindings, config.Sections))
                {
                    config.ApplyFrom(layout);
                    SaveSettings();
                    layoutMigrated = true;
                }
            }
            if (config.ProfileName != null)
            {
                if (!config.InvertPrimary)
                {
                    activeProfile = KeyLayouts.FindLayout(config.ProfileName);
                }
                else
                {
                    ProfileEntry entry = entries.FirstOrDefault(candidate => string.Equals(candidate.Profile.ProfileName, config.ProfileName, StringComparison.OrdinalIgnoreCase));
                    if (entry != null)
                    {
                        activeProfile = entry.Profile;
                        activeProfileFile = entry.FilePath;
                    }
                }
            }
            if (activeProfile == null)
            {
                // Fallback by content: a built-in layout with an identical table wins over a user
                // profile with one.
                KeyProfile match = KeyLayouts.Layouts.FirstOrDefault(layout => KeyProfile.TablesEqual(layout.Bindings, config.Sections));
                if (match != null)
                {
                    activeProfile = match;
                }
                else
                {
                    ProfileEntry entry = entries.FirstOrDefault(candidate => KeyProfile.TablesEqual(candidate.Profile.Bindings, config.Sections));
                    if (entry != null)
                    {
                        activeProfile = entry.Profile;
                        activeProfileFile = entry.FilePath;
                    }
                }
                // Records the match, or clears the name and flag when nothing matched, and saves
                // so the next start can resolve by name directly.
                config.ProfileName = activeProfile?.ProfileName;
                config.InvertPrimary = activeProfile != null && !activeProfile.IsDefault;
                SaveSettings();
            }
        }

        /// <summary>
        /// Also true when no profile is active, so bindings that belong to no profile always count
        /// as unsaved.
        /// </summary>
        private bool HasUnsavedChanges()
        {
            return activeProfile == null || !KeyProfile.TablesEqual(activeProfile.Bindings, config.Sections);
        }

        private void RefreshProfileHeader()
        {
            // Guards against calls made before BuildControls has created the header.
            if (profileHeader == null)
            {
                return;
            }
            bool changed = HasUnsavedChanges();
            profileHeader.TitleText = activeProfile?.ProfileName ?? StringTable.CachedString426();
            // The subtitle marks either an unknown profile or a modified one. An unmodified active
            // profile shows the plain text.
            profileHeader.SubtitleText = activeProfile == null ? StringTable.CachedString428() : changed ? StringTable.CachedString427() : StringTable.GetText177();
            profileHeader.Invalidate();
            bool userProfile = activeProfile != null && !activeProfile.IsDefault;
            // Save is enabled only with unsaved changes, delete only for user profiles, and revert
            // only when there is a profile to revert to.
            saveProfileButton.Enabled = changed;
            deleteProfileButton.Enabled = userProfile;
            bindingsFooter.PrimaryButton.Enabled = changed;
            bindingsFooter.SecondaryButton.Enabled = changed && activeProfile != null;
            themeButton.Text = ThemeManager.CurrentPalette.IsDark ? StringTable.CachedString424() : StringTable.CachedString423();
            RefreshKeyHints();
        }

        /// <summary>
        /// Builds a new themed menu on each open. It lists the built-in layouts, then the user
        /// profiles read fresh from disk, then save-as and open-folder items. The check mark uses
        /// IsDefault to tell a built-in layout from a user profile with the same name.
        /// </summary>
        private void ShowProfileMenu()
        {
            CancelCapture();
            ThemePalette palette = ThemeManager.CurrentPalette;
            ContextMenuStrip menu = new ContextMenuStrip
            {
                Renderer = new MenuRenderer(),
                Font = FontCache.GetFont(Grade.Option5, 13f),
                ShowImageMargin = false,
                ShowCheckMargin = true,
                BackColor = palette.Surface,
                ForeColor = palette.SurfaceAlt,
                Padding = new Padding(0, GraphicsHelper.RoundToPixels(4f), 0, GraphicsHelper.RoundToPixels(4f))
            };
            menu.Items.Add(CreateMenuHeader(StringTable.CachedString429()));
            foreach (KeyProfile layout in KeyLayouts.Layouts)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(layout.ProfileName)
                {
                    ForeColor = palette.SurfaceAlt,
                    ToolTipText = layout.Notes,
                    Padding = new Padding(0, GraphicsHelper.RoundToPixels(3f), 0, GraphicsHelper.RoundToPixels(3f))
                };
                item.Checked = activeProfile != null && activeProfile.IsDefault && activeProfile.ProfileName == layout.ProfileName;
                // Each foreach iteration captures its own layout variable, so every item switches
                // to its own profile.
                item.Click += (sender, e) => SwitchProfile(layout, null);
                menu.Items.Add(item);
            }
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(CreateMenuHeader(StringTable.CachedString430()));
            List<ProfileEntry> entries = LoadUserProfiles();
            if (entries.Count == 0)
            {
                menu.Items.Add(CreateMenuHeader(StringTable.CachedString431(), true));
            }
            foreach (ProfileEntry entry in entries)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(entry.Profile.ProfileName)
                {
                    ForeColor = palette.SurfaceAlt,
                    Padding = new Padding(0, GraphicsHelper.RoundToPixels(3f), 0, GraphicsHelper.RoundToPixels(3f))
                };
                item.Checked = activeProfile != null && !activeProfile.IsDefault && string.Equals(activeProfile.ProfileName, entry.Profile.ProfileName, StringComparison.OrdinalIgnoreCase);
                item.Click += (sender, e) => SwitchProfile(entry.Profile, entry.FilePath);
                menu.Items.Add(item);
            }
            menu.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem saveAsItem = new ToolStripMenuItem(StringTable.CachedString432())
            {
                ForeColor = palette.BorderAlt,
                Padding = new Padding(0, GraphicsHelper.RoundToPixels(3f), 0, GraphicsHelper.RoundToPixels(3f))
            };
            saveAsItem.Click += (sender, e) => SaveProfileAs();
            menu.Items.Add(saveAsItem);
            ToolStripMenuItem openFolderItem = new ToolStripMenuItem(StringTable.CachedString433())
            {
                ForeColor = palette.Border,
                Padding = new Padding(0, GraphicsHelper.RoundToPixels(3f), 0, GraphicsHelper.RoundToPixels(3f))
            };
            openFolderItem.Click += (sender, e) => OpenFolder(profilesDir, StringTable.LoadString939());
            menu.Items.Add(openFolderItem);
            // Disposal is posted with BeginInvoke so it runs after the Closed event has finished
            // rather than inside it.
            menu.Closed += (sender, e) => BeginInvoke(new Action(menu.Dispose));
            menu.MinimumSize = new Size(profileHeader.Width, 0);
            menu.Show(profileHeader, new Point(0, profileHeader.Height + GraphicsHelper.RoundToPixels(4f)));
        }

        /// <summary>
        /// Builds a disabled label used as a section heading or, with small set, as the indented
        /// placeholder shown when there are no user profiles.
        /// </summary>
        private static ToolStripLabel CreateMenuHeader(string text, bool small = false)
        {
            return new ToolStripLabel(text)
            {
                ForeColor = ThemeManager.CurrentPalette.Border,
                Enabled = false,
                Font = small ? FontCache.GetFont(Grade.Option3, 12f) : FontCache.GetFont(Grade.Option1, 12.5f),
                Margin = new Padding(GraphicsHelper.RoundToPixels(small ? 10 : 6), GraphicsHelper.RoundToPixels(6f), 0, GraphicsHelper.RoundToPixels(3f))
            };
        }

        /// <summary>
        /// Applies a profile's bindings to config after confirming, when the current bindings have
        /// unsaved changes. Declining the dialog leaves everything unchanged. file is null for
        /// built-in layouts.
        /// </summary>
        private void SwitchProfile(KeyProfile profile, string file)
        {
            if (HasUnsavedChanges())
            {
                string current = activeProfile == null ? StringTable.CachedString436() : StringTable.CachedString434() + activeProfile.ProfileName + StringTable.CachedString435();
                if (!MessageDialogs.ShowConfirm(this, StringTable.CachedString437(), StringTable.CachedString438(), current + StringTable.CachedString439() + profile.ProfileName + StringTable.CachedString440(), StringTable.CachedString441(), StringTable.CachedString442()))
                {
                    return;
                }
            }
            // Cancels any capture first so a pending key cannot land in the newly loaded table.
            CancelCapture();
            config.ApplyFrom(profile);
            activeProfile = profile;
            activeProfileFile = file;
            SaveSettings();
            bindingList.SetSegmentStates(config.Sections);
            RefreshProfileHeader();
            ShowToast(StringTable.CachedString443() + profile.ProfileName + StringTable.CachedString435());
            // Built-in layouts show their own notes in the footer. User profiles show the normal
            // hint.
            SetFooterText(profile.IsDefault ? profile.Notes : DefaultFooterText());
        }

        /// <summary>
        /// Copies the active profile's bindings back into config, discarding edits. It does nothing
        /// when no profile is active.
        /// </summary>
        private void RevertProfile()
        {
            if (activeProfile == null)
            {
                return;
            }
            CancelCapture();
            config.ApplyFrom(activeProfile);
            SaveSettings();
            bindingList.SetSegmentStates(config.Sections);
            RefreshProfileHeader();
            ShowToast(StringTable.CachedString444() + activeProfile.ProfileName + StringTable.CachedString435());
            SetFooterText(DefaultFooterText());
        }

        /// <summary>
        /// Overwrites the active user profile's file with the current bindings. Built-in layouts
        /// and the no-profile state go through SaveProfileAs instead, because neither has a user
        /// file to overwrite.
        /// </summary>
        private void SaveProfile()
        {
            if (activeProfile == null || activeProfile.IsDefault)
            {
                SaveProfileAs();
                return;
            }
            CancelCapture();
            KeyProfile profile = new KeyProfile
            {
                ProfileName = activeProfile.ProfileName,
                IsDefault = false,
                Bindings = KeyProfile.CloneTable(config.Sections)
            };
            string file = activeProfileFile ?? Path.Combine(profilesDir, KeyProfile.MakeSafeFileName(profile.ProfileName));
            // On a failed write WriteProfile has already shown the error, and activeProfile keeps
            // its old value.
            if (!WriteProfile(profile, file))
            {
                return;
            }
            activeProfile = profile;
            activeProfileFile = file;
            RefreshProfileHeader();
            ShowToast(StringTable.CachedString445() + profile.ProfileName + StringTable.CachedString435());
            SetFooterText(DefaultFooterText());
        }

        /// <summary>
        /// Asks for a name and writes the current bindings as a user profile. It suggests the
        /// active user profile's name or the first unused default name, confirms before overwriting
        /// a different existing profile, and makes the new profile active on success.
        /// </summary>
        private void SaveProfileAs()
        {
            CancelCapture();
            List<ProfileEntry> entries = LoadUserProfiles();
            string suggested;
            if (activeProfile != null && !activeProfile.IsDefault)
            {
                suggested = activeProfile.ProfileName;
            }
            else
            {
                suggested = StringTable.CachedString446();
                int number = 2;
                // Tries the base suggestion first and then numbered ones starting at 2, all
                // compared without regard to case. For example, if the base and number 2 are both
                // taken, number 3 is suggested.
                while (entries.Any(entry => string.Equals(entry.Profile.ProfileName, suggested, StringComparison.OrdinalIgnoreCase)))
                {
                    suggested = StringTable.CachedString447() + number.ToString();
                    number++;
                }
            }
            string name = MessageDialogs.ShowTextPrompt(this, StringTable.CachedString448(), StringTable.CachedString449(), StringTable.CachedString450(), suggested, StringTable.CachedString451(), StringTable.CachedString452(), ValidateProfileName);
            // A null result means the prompt was cancelled.
            if (name == null)
            {
                return;
            }
            ProfileEntry existing = entries.FirstOrDefault(entry => string.Equals(entry.Profile.ProfileName, name, StringComparison.OrdinalIgnoreCase));
            string file;
            if (existing != null)
            {
                bool overwritingActive = activeProfile != null && !activeProfile.IsDefault && string.Equals(activeProfile.ProfileName, existing.Profile.ProfileName, StringComparison.OrdinalIgnoreCase);
                // Overwriting the profile that is already active needs no extra confirmation. Any
                // other existing name does.
                if (!overwritingActive && !MessageDialogs.ShowConfirm(this, StringTable.CachedString453(), StringTable.CachedString454(), StringTable.CachedString455() + existing.Profile.ProfileName + StringTable.CachedString456(), StringTable.CachedString457(), StringTable.CachedString458()))
                {
                    return;
                }
                file = existing.FilePath;
            }
            else
            {
                file = Path.Combine(profilesDir, KeyProfile.MakeSafeFileName(name));
                int suffix = 2;
                // Two different names can map to the same safe file name, so a numeric suffix
                // starting at 2 is added until the path is free.
                while (File.Exists(file))
                {
                    file = Path.Combine(profilesDir, Path.GetFileNameWithoutExtension(KeyProfile.MakeSafeFileName(name)) + StringTable.GetText208() + suffix.ToString() + StringTable.GetText180());
                    suffix++;
                }
            }
            KeyProfile profile = new KeyProfile
            {
                ProfileName = name,
                IsDefault = false,
                Bindings = KeyProfile.CloneTable(config.Sections)
            };
            if (!WriteProfile(profile, file))
            {
                return;
            }
            activeProfile = profile;
            activeProfileFile = file;
            config.ProfileName = profile.ProfileName;
            // Marks the stored name as a user profile so ResolveActiveProfile looks it up among
            // the files at the next start.
            config.InvertPrimary = true;
            SaveSettings();
            RefreshProfileHeader();
            ShowToast(StringTable.CachedString459() + profile.ProfileName + StringTable.CachedString435());
            SetFooterText(DefaultFooterText());
        }

        /// <summary>
        /// Validator for the name prompt. It returns an error message to show, or null to accept
        /// the name. Empty names and names of built-in layouts are refused.
        /// </summary>
        private static string ValidateProfileName(string name)
        {
            if (name.Length == 0)
            {
                return StringTable.LoadString937();
            }
            if (KeyLayouts.FindLayout(name) != null)
            {
                return StringTable.LoadString938();
            }
            return null;
        }

        /// <summary>
        /// Writes a profile and creates the folder first. It returns false after showing the error,
        /// so callers change no state on failure.
        /// </summary>
        private bool WriteProfile(KeyProfile profile, string file)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, profile.Serialize());
                return true;
            }
            catch (Exception exception)
            {
                MessageDialogs.ShowConfirm(this, StringTable.CachedString460(), StringTable.CachedString461(), exception.Message, StringTable.CachedString462(), null);
                return false;
            }
        }

        /// <summary>
        /// Deletes the active user profile's file after confirmation. The bindings stay in config
        /// but no longer belong to any profile, so the header then shows unsaved changes.
        /// </summary>
        private void DeleteProfile()
        {
            if (activeProfile == null || activeProfile.IsDefault)
            {
                return;
            }
            CancelCapture();
            if (!MessageDialogs.ShowConfirm(this, StringTable.CachedString463(), StringTable.CachedString464(), StringTable.CachedString465() + activeProfile.ProfileName + StringTable.CachedString466(), StringTable.GetText107(), StringTable.CachedString458()))
            {
                return;
            }
            string name = activeProfile.ProfileName;
            try
            {
                string file = activeProfileFile ?? Path.Combine(profilesDir, KeyProfile.MakeSafeFileName(name));
                // A file that is already gone is not an error. Only a failing delete stops the
                // method before any state is cleared.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
            catch (Exception exception)
            {
                MessageDialogs.ShowConfirm(this, StringTable.CachedString460(), StringTable.CachedString467(), exception.Message, StringTable.CachedString462(), null);
                return;
            }
            activeProfile = null;
            activeProfileFile = null;
            config.ProfileName = null;
            config.InvertPrimary = false;
            SaveSettings();
            RefreshProfileHeader();
            ShowToast(StringTable.CachedString468() + name + StringTable.CachedString435());
            SetFooterText(DefaultFooterText());
        }

        /// <summary>
        /// Creates the folder if needed and opens it through the shell. message, when non-null,
        /// replaces the footer text, and errors are reported in the footer.
        /// </summary>
        private void OpenFolder(string folder, string message)
        {
            try
            {
                Directory.CreateDirectory(folder);
                Process.Start(new ProcessStartInfo(StringTable.CachedString469(), StringTable.CachedString470() + folder + StringTable.CachedString470()) { UseShellExecute = true });
                if (message != null)
                {
                    SetFooterText(message);
                }
            }
            catch (Exception exception)
            {
                SetFooterText(StringTable.CachedString471() + exception.Message);
            }
        }

        /// <summary>
        /// Starts capturing input for the clicked segment. It ignores the click that ended the
        /// previous capture on the same segment, ignores clicks on the segment already capturing,
        /// and refuses slot 2 where the list shows a fixed label for the channel.
        /// </summary>
        private void OnSegmentClicked(Channel channel, int slot)
        {
            if (suppressedChannel.HasValue && suppressedChannel.Value == channel && suppressedSlot == slot)
            {
                suppressedChannel = null;
                return;
            }
            if (captureChannel.HasValue && captureChannel.Value == channel && captureSlot == slot)
            {
                return;
            }
            if (slot == 2 && bindingList.HasItemLabel(channel))
            {
                CancelCapture();
                SetFooterText(config.IsAlternateLayout() ? StringTable.CachedString473() : StringTable.CachedString472());
                return;
            }
            BeginCapture(channel, slot);
        }

        /// <summary>
        /// Clears a binding. In slot 2 both override entries of the channel are cleared. In a key
        /// slot that slot is cleared and the remaining key moves to slot 0. Nothing happens while a
        /// capture is running or when the slot is already empty.
        /// </summary>
        private void OnSegmentDoubleClicked(Channel channel, int slot)
        {
            if (suppressedChannel.HasValue && suppressedChannel.Value == channel && suppressedSlot == slot)
            {
                suppressedChannel = null;
                return;
            }
            if (captureChannel.HasValue)
            {
                return;
            }
            if (slot == 2)
            {
                // Override entries are edited in place in config.Overrides. The array is shared
                // with the binding list, so RefreshOverrides only has to repaint.
                int[] keys = config.Overrides[(int)channel];
                if (keys[0] == 0 && keys[1] == 0)
                {
                    return;
                }
                keys[0] = keys[1] = 0;
                SaveSettings();
                RefreshOverrides();
                SetFooterText(StringTable.CachedString474() + KeyTable.GetInfo(channel).Description + StringTable.CachedString435());
                return;
            }
            int code = config.Sections[(int)channel][slot];
            if (code == 0)
            {
                return;
            }
            config.Sections[(int)channel][slot] = 0;
            CompactBindings();
            SaveSettings();
            bindingList.SetSegmentStates(config.Sections);
            RefreshProfileHeader();
            SetFooterText(KeyNames.DescriptionOf(code) + StringTable.CachedString475() + KeyTable.GetInfo(channel).Description + StringTable.CachedString435());
        }

        /// <summary>
        /// Starts capture for one segment. It cancels any earlier capture, then snapshots the
        /// current key states and, for slot 2, the controller buttons already held, so only input
        /// that arrives after this point is bound.
        /// </summary>
        private void BeginCapture(Channel channel, int slot)
        {
            CancelCapture();
            captureChannel = channel;
            captureSlot = slot;
            bindingList.SetActiveSegment(channel, slot);
            // Covers virtual-key codes 1 to 254, the same range PollCapture scans.
            for (int key = 1; key < 255; key++)
            {
                keyStates[key] = NativeMethods.IsKeyDown(key);
            }
            if (slot == 2)
            {
                // Taken from the monitor's last joystick state. Buttons already held here are
                // never assigned just because they stay down.
                pendingButtons = new HashSet<int>(monitor.LastSettings.GetPressedButtons());
                SetFooterText(monitor.isProfileMatched ? StringTable.CachedString477() + KeyTable.GetInfo(channel).Description + StringTable.CachedString478() : StringTable.CachedString476());
                return;
            }
            SetFooterText(StringTable.CachedString479() + KeyTable.GetInfo(channel).Description + StringTable.CachedString480());
        }

        /// <summary>
        /// Safe to call at any time. Every method that changes bindings or opens a dialog calls it
        /// first.
        /// </summary>
        private void CancelCapture()
        {
            if (!captureChannel.HasValue)
            {
                return;
            }
            captureChannel = null;
            bindingList.SetActiveSegment(null, 0);
        }

        /// <summary>
        /// Runs every tick during capture. It finds keys that went from up to down since the last
        /// sample, handles mouse clicks and Escape, and binds the first accepted key. For slot 2 it
        /// then looks for a newly pressed controller button. OnKeyDown can also finish the capture,
        /// and whichever runs first cancels it for the other.
        /// </summary>
        private void PollCapture()
        {
            if (!captureChannel.HasValue)
            {
                return;
            }
            for (int key = 1; key < 255; key++)
            {
                bool down = NativeMethods.IsKeyDown(key);
                bool pressed = down && !keyStates[key];
                keyStates[key] = down;
                if (!pressed)
                {
                    continue;
                }
                // Codes 1, 2, 4, 5 and 6 are the standard mouse-button virtual keys. A mouse press
                // outside the capturing segment cancels the capture instead of binding the button.
                if (key == 1 || key == 2 || key == 4 || key == 5 || key == 6)
                {
                    if (!bindingList.GetSegmentScreenRect(captureChannel.Value, captureSlot).Contains(Cursor.Position))
                    {
                        CancelCapture();
                        SetFooterText(DefaultFooterText());
                        return;
                    }
                    // A left or right press inside the segment is about to produce a click event,
                    // so that click is marked to be ignored by OnSegmentClicked.
                    if (key == 1 || key == 2)
                    {
                        suppressedChannel = captureChannel;
                        suppressedSlot = captureSlot;
                    }
                }
                if (captureSlot == 2)
                {
                    // In the override slot the keyboard cannot be bound. Code 27 (Escape) is the
                    // only key that has an effect, and it cancels.
                    if (key == 27)
                    {
                        CancelCapture();
                        SetFooterText(DefaultFooterText());
                        return;
                    }
                }
                else if (KeyNames.IsControlKey(key))
                {
                    Channel channel = captureChannel.Value;
                    int slot = captureSlot;
                    CancelCapture();
                    AssignKey(channel, slot, key);
                    return;
                }
            }
            // Binds the first held button that was not in the previous set. For example, with
            // button A held when capture starts, pressing B binds B. Releasing A for one tick
            // empties the set, so pressing A again binds A.
            if (captureChannel.HasValue && captureSlot == 2)
            {
                List<int> buttons = monitor.LastSettings.GetPressedButtons();
                foreach (int button in buttons)
                {
                    if (!pendingButtons.Contains(button))
                    {
                        Channel channel = captureChannel.Value;
                        CancelCapture();
                        AssignOverride(channel, button);
                        return;
                    }
                }
                // Refreshing the set every tick lets a button that was released and pressed again
                // count as new.
                pendingButtons = new HashSet<int>(buttons);
            }
        }

        private string OverrideKeyName(int code)
        {
            return StatTables.ModeLabel(code, config.GetLocation());
        }

        /// <summary>
        /// Binds a controller button as an override for one channel. A button belongs to at most
        /// one channel and each channel keeps at most two buttons, dropping the older one. The
        /// footer names the channel the button was taken from, if any.
        /// </summary>
        private void AssignOverride(Channel channel, int button)
        {
            string previousOwner = null;
            // Loops over channel indices 0 to 24 and removes the button from every other channel.
            // The last channel it is removed from is the one named in the footer. Each of those
            // channels is compacted so its slot 0 is filled first.
            for (int index = 0; index < 25; index++)
            {
                if (index == (int)channel)
                {
                    continue;
                }
                int[] keys = config.Overrides[index];
                for (int slot = 0; slot < keys.Length; slot++)
                {
                    if (keys[slot] == button)
                    {
                        keys[slot] = 0;
                        previousOwner = KeyTable.Definitions[index].Description;
                    }
                }
                if (keys[0] == 0 && keys[1] != 0)
                {
                    keys[0] = keys[1];
                    keys[1] = 0;
                }
            }
            int[] target = config.Overrides[(int)channel];
            // Existing non-zero buttons other than the new one, oldest first. For example, [5, 7]
            // with new button 9 becomes [7, 9], and [5, 7] with button 7 again stays [5, 7].
            List<int> kept = target.Where(code => code != 0 && code != button).ToList();
            if (kept.Count >= 2)
            {
                kept.RemoveAt(0);
            }
            kept.Add(button);
            target[0] = kept.Count > 0 ? kept[0] : 0;
            target[1] = kept.Count > 1 ? kept[1] : 0;
            SaveSettings();
            RefreshOverrides();
            string description = KeyTable.GetInfo(channel).Description;
            SetFooterText(previousOwner != null
                ? StringTable.CachedString481() + OverrideKeyName(button) + StringTable.CachedString484() + description + StringTable.CachedString485() + previousOwner + StringTable.CachedString486()
                : StringTable.CachedString481() + OverrideKeyName(button) + StringTable.CachedString482() + description + StringTable.CachedString483());
        }

        /// <summary>
        /// Shows the controls of the selected tab only. In the alternate layout the second tab
        /// swaps the timing sliders and the smoothing switch for the margin slider, and the spacing
        /// slider gets a different title.
        /// </summary>
        private void UpdateSectionVisibility()
        {
            int section = sectionTabs.SelectedIndex;
            bool alternate = config.IsAlternateLayout() && config.HasValidBounds();
            foreach (Control control in new Control[] { primaryToggle, secondaryToggle, tertiaryToggle, markersToggle, pointsToggle, zoomSlider, lineWidthSlider, pointSizeSlider, toleranceSlider })
            {
                control.Visible = section == 0;
            }
            foreach (Control control in new Control[] { presetRow, debugMarksToggle, directionalBars, spacingSlider })
            {
                control.Visible = section == 1;
            }
            foreach (Control control in new Control[] { smoothingToggle, holdTimeSlider, fadeTimeSlider, thresholdSlider })
            {
                control.Visible = section == 1 && !alternate;
            }
            marginSlider.Visible = section == 1 && alternate;
            foreach (Control control in new Control[] { filterToggle, qualityRow, overlayToggle, shortcutRow, trayToggle, scaleSlider, maxScaleSlider, hintsToggle })
            {
                control.Visible = section == 2;
            }
            foreach (Control control in new Control[] { remoteToggle, remoteRow, remoteCaption, qrPanel })
            {
                control.Visible = section == 3;
            }
            spacingSlider.Title = alternate ? StringTable.CachedString487() : StringTable.GetText379();
            spacingSlider.Invalidate();
        }

        /// <summary>
        /// Lets the user pick a preset and applies it to config. It restarts the monitor's scan,
        /// switches to the second tab and refreshes everything that depends on bounds and layout.
        /// Cancelling the picker changes nothing.
        /// </summary>
        private void PickPreset()
        {
            CancelCapture();
            Profile preset = PickerDialog.ShowPicker(this);
            if (preset == null)
            {
                return;
            }
            preset.Apply(config);
            SaveSettings();
            monitor.ResetScan();
            // RefreshOverrides below sets this switch again from config, so its final state
            // follows what the preset wrote.
            debugMarksToggle.SetStateSilently(true);
            if (sectionTabs.SelectedIndex != 1)
            {
                sectionTabs.SelectedIndex = 1;
                sectionTabs.Invalidate();
            }
            RefreshOverrides();
            string kind = config.IsAlternateLayout() ? StringTable.CachedString489() : StringTable.CachedString488();
            ShowToast(config.Notes + StringTable.CachedString490());
            SetFooterText(config.GetLocation() == 0
                ? kind + StringTable.CachedString493() + kind + StringTable.CachedString494()
                : kind + StringTable.CachedString491() + kind + StringTable.CachedString492());
        }

        /// <summary>
        /// Pushes the override table, the label callbacks and the smoothing flag to the binding
        /// list, and retitles the rows that depend on the layout mode. It then updates visibility
        /// and layout, because switching between the standard and alternate layout changes which
        /// rows exist.
        /// </summary>
        private void RefreshOverrides()
        {
            if (bindingList == null)
            {
                return;
            }
            bool showHotspots = config.ShowDebugMarks && config.HasValidBounds();
            bool alternate = config.IsAlternateLayout();
            // The steering row shows smoothing only in the standard layout, with smoothing enabled
            // and a non-negative AnchorFirst.
            bindingList.Configure(showHotspots, config.Overrides, OverrideKeyName, !alternate && config.EnableSmoothing && config.AnchorFirst >= 0, alternate ? StringTable.CachedString496() : StringTable.CachedString495(), OverrideLabel);
            debugMarksToggle.SetStateSilently(showHotspots);
            debugMarksToggle.TitleText = config.HasValidBounds() ? alternate ? StringTable.CachedString498() : StringTable.GetText372() : StringTable.CachedString497();
            debugMarksToggle.SubtitleText = alternate ? StringTable.CachedString499() : StringTable.GetText373();
            debugMarksToggle.Invalidate();
            presetRow.Title = !config.HasValidBounds() ? StringTable.CachedString502() : alternate ? StringTable.CachedString501() : StringTable.CachedString500();
            directionalBars.UseAlternateLabels = alternate;
            directionalBars.Invalidate();
            UpdateSectionVisibility();
            LayoutControls();
            // A negative AnchorFirst disables smoothing and switches its subtitle to the
            // explanatory text.
            smoothingToggle.Enabled = config.AnchorFirst >= 0;
            smoothingToggle.SubtitleText = config.AnchorFirst >= 0 ? StringTable.GetText375() : StringTable.CachedString503();
            smoothingToggle.Invalidate();
            RefreshPresetStatus(true);
        }

        /// <summary>
        /// Sets the preset row's subtitle and badge from four states: no valid bounds, marks off,
        /// target matched, and target not matched. It is called every tick, so the text and colour
        /// are cached as one key and the row is repainted only when it changes or when force is
        /// set.
        /// </summary>
        private void RefreshPresetStatus(bool force = false)
        {
            ThemePalette palette = ThemeManager.CurrentPalette;
            bool matched = monitor.isProfileMatched;
            string text;
            Color color;
            if (!config.HasValidBounds())
            {
                text = StringTable.CachedString504();
                color = palette.Border;
            }
            else if (!config.ShowDebugMarks)
            {
                text = config.Notes + StringTable.CachedString505();
                color = palette.Border;
            }
            else if (matched)
            {
                text = config.Notes + StringTable.CachedString506();
                color = ThemeManager.LightPalette.TextAlt;
            }
            else
            {
                text = config.Notes + (config.IsAlternateLayout() ? StringTable.CachedString508() : StringTable.CachedString507());
                color = palette.BorderAlt;
            }
            string key = text + color.ToArgb().ToString();
            if (force || key != lastHintKey)
            {
                lastHintKey = key;
                presetRow.Subtitle = text;
                presetRow.BadgeColor = color;
                presetRow.Invalidate();
            }
            // Toasts only when the match state flips while marks are on. lastProfileMatched is
            // updated on every call, so a flip that happens while marks are off is never toasted
            // later.
            if (config.ShowDebugMarks && config.HasValidBounds() && matched != lastProfileMatched)
            {
                ShowToast(matched ? config.Notes + StringTable.CachedString510() : config.Notes + StringTable.CachedString509());
            }
            lastProfileMatched = matched;
        }

        /// <summary>
        /// Handles keys pressed while the window has focus during a capture. Generic modifier codes
        /// are turned into their left or right variant, the key is swallowed, and the key is bound
        /// if KeyNames accepts it. Keys it rejects are ignored and the capture keeps waiting.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!captureChannel.HasValue)
            {
                return;
            }
            int key = (int)e.KeyCode;
            // The right-hand variant is chosen only when it is physically down at this moment.
            // Otherwise the left one is assumed.
            if (e.KeyCode == Keys.ShiftKey)
            {
                key = NativeMethods.IsKeyDown((int)Keys.RShiftKey) ? (int)Keys.RShiftKey : (int)Keys.LShiftKey;
            }
            else if (e.KeyCode == Keys.ControlKey)
            {
                key = NativeMethods.IsKeyDown((int)Keys.RControlKey) ? (int)Keys.RControlKey : (int)Keys.LControlKey;
            }
            else if (e.KeyCode == Keys.Menu)
            {
                key = NativeMethods.IsKeyDown((int)Keys.RMenu) ? (int)Keys.RMenu : (int)Keys.LMenu;
            }
            // Suppressing the key stops it from typing into or activating the focused control
            // while it is being bound.
            e.Handled = true;
            e.SuppressKeyPress = true;
            if (captureSlot == 2)
            {
                if (key == (int)Keys.Escape)
                {
                    CancelCapture();
                    SetFooterText(DefaultFooterText());
                }
                return;
            }
            if (!KeyNames.IsControlKey(key))
            {
                return;
            }
            Channel channel = captureChannel.Value;
            int slot = captureSlot;
            CancelCapture();
            AssignKey(channel, slot, key);
        }

        /// <summary>
        /// Tab, arrow, Enter and Escape keys normally go to dialog navigation before OnKeyDown sees
        /// them, so during capture they are routed to OnKeyDown to make them bindable. Alt+F4 still
        /// passes through so the window can be closed.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (captureChannel.HasValue && keyData != (Keys.F4 | Keys.Alt))
            {
                OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Binds a key code to one key slot. A code may appear only once across all channels and
        /// both key slots. The footer names another channel only when the key was taken from one;
        /// moving it between the two slots of the same channel names nobody.
        /// </summary>
        private void AssignKey(Channel channel, int slot, int code)
        {
            string previousOwner = null;
            for (int index = 0; index < 25; index++)
            {
                for (int other = 0; other < 2; other++)
                {
                    // Skips the target slot itself, but still checks the other slot of the same
                    // channel. For example, a key in channel 5, slot 1 that is assigned to slot 0
                    // clears slot 1.
                    if (index == (int)channel && other == slot)
                    {
                        continue;
                    }
                    if (config.Sections[index][other] == code)
                    {
                        config.Sections[index][other] = 0;
                        if (index != (int)channel)
                        {
                            previousOwner = KeyTable.Definitions[index].Description;
                        }
                    }
                }
            }
            config.Sections[(int)channel][slot] = code;
            CompactBindings();
            SaveSettings();
            bindingList.SetSegmentStates(config.Sections);
            RefreshProfileHeader();
            string description = KeyTable.GetInfo(channel).Description;
            SetFooterText(previousOwner != null
                ? KeyNames.DescriptionOf(code) + StringTable.CachedString484() + description + StringTable.CachedString485() + previousOwner + StringTable.CachedString486()
                : KeyNames.DescriptionOf(code) + StringTable.CachedString482() + description + StringTable.CachedString435());
        }

        /// <summary>
        /// Moves a lone key from slot 1 to slot 0 in every channel, so code that reads slot 0
        /// (hints, popup rows) always finds the remaining key. For example, [0, 65] becomes [65,
        /// 0].
        /// </summary>
        private void CompactBindings()
        {
            foreach (int[] keys in config.Sections)
            {
                if (keys[0] == 0 && keys[1] != 0)
                {
                    keys[0] = keys[1];
                    keys[1] = 0;
                }
            }
        }

        /// <summary>
        /// A null text falls back to the shared default string. The footer is repainted only when
        /// the text actually changes.
        /// </summary>
        private void SetFooterText(string text)
        {
            footerText = text ?? StringTable.GetText177();
            if (bindingsFooter != null && bindingsFooter.Description != footerText)
            {
                bindingsFooter.Description = footerText;
                bindingsFooter.Invalidate();
            }
        }

        /// <summary>
        /// Footer hint for three states: no active profile, active profile with edits (naming it),
        /// or unchanged profile.
        /// </summary>
        private string DefaultFooterText()
        {
            if (activeProfile == null)
            {
                return StringTable.CachedString511();
            }
            if (HasUnsavedChanges())
            {
                return StringTable.CachedString512() + activeProfile.ProfileName + StringTable.CachedString513();
            }
            return StringTable.CachedString514();
        }

        /// <summary>
        /// Positions the toast 14 scaled units above the footer bar.
        /// </summary>
        private void ShowToast(string text)
        {
            toast.Show(text, this, footerBar.Top - GraphicsHelper.RoundToPixels(14f));
        }

        /// <summary>
        /// Short labels for the key strip. Code 0 is the empty label, and a few mouse, arrow and
        /// modifier codes have short forms. Any other code uses its upper-cased description.
        /// </summary>
        private static string ShortKeyName(int code)
        {
            switch (code)
            {
                case 0:
                    return StringTable.GetText170();
                case 1:
                    return StringTable.CachedString515();
                case 2:
                    return StringTable.CachedString516();
                case 4:
                    return StringTable.CachedString517();
                case 37:
                    return StringTable.CachedString518();
                case 38:
                    return StringTable.CachedString519();
                case 39:
                    return StringTable.CachedString520();
                case 40:
                    return StringTable.CachedString521();
                case 160:
                    return StringTable.CachedString522();
                case 162:
                    return StringTable.CachedString523();
                default:
                    return KeyNames.DescriptionOf(code).ToUpperInvariant();
            }
        }

        /// <summary>
        /// Shows the slot-0 key of channels 0 and 1 and the pair from channels 2 and 3 as three
        /// hint entries. An empty slot shows the empty label.
        /// </summary>
        private void RefreshKeyHints()
        {
            if (keyHintPanel == null)
            {
                return;
            }
            int[][] sections = config.Sections;
            List<KeyValuePair<string[], string>> entries = new List<KeyValuePair<string[], string>>();
            entries.Add(new KeyValuePair<string[], string>(new string[] { ShortKeyName(sections[0][0]) }, StringTable.CachedString524()));
            entries.Add(new KeyValuePair<string[], string>(new string[] { ShortKeyName(sections[1][0]) }, StringTable.CachedString525()));
            entries.Add(new KeyValuePair<string[], string>(new string[] { ShortKeyName(sections[2][0]), ShortKeyName(sections[3][0]) }, StringTable.CachedString526()));
            keyHintPanel.Entries = entries;
            keyHintPanel.Invalidate();
        }

        /// <summary>
        /// Lists what the last output is doing, in order: triggers above 8, left stick X beyond
        /// ±1500, every flagged button, then any right-stick movement. At most three items are
        /// joined, with a suffix when there are more. With no activity it returns null so the
        /// caption falls back to other states.
        /// </summary>
        private string DescribeActiveInputs(Hotspot state)
        {
            List<string> parts = new List<string>();
            if (state.RightTrigger > 8)
            {
                parts.Add(StringTable.CachedString524());
            }
            if (state.LeftTrigger > 8)
            {
                parts.Add(StringTable.CachedString525());
            }
            if (state.LeftX < -1500)
            {
                parts.Add(StringTable.CachedString527());
            }
            if (state.LeftX > 1500)
            {
                parts.Add(StringTable.CachedString528());
            }
            foreach (KeyDefinition definition in KeyTable.Definitions)
            {
                if (definition.Flags != 0 && (state.Flags & definition.Flags) != 0)
                {
                    parts.Add(definition.Description.ToUpperInvariant());
                }
            }
            if (state.RightX != 0 || state.RightY != 0)
            {
                parts.Add(StringTable.CachedString529());
            }
            if (parts.Count == 0)
            {
                return null;
            }
            return string.Join(StringTable.CachedString530(), parts.Take(3)) + (parts.Count > 3 ? StringTable.CachedString531() : StringTable.GetText177());
        }

        /// <summary>
        /// Stores the remote setting, starts or stops the host, then toasts the first matching
        /// outcome: turned off, host not running (with its error), no local address found, or
        /// ready.
        /// </summary>
        private void SetRemoteEnabled(bool enabled)
        {
            config.ShowBorder = enabled;
            SaveSettings();
            if (enabled)
            {
                StartRemote();
            }
            else
            {
                StopRemote();
            }
            RefreshRemoteRow();
            if (!enabled)
            {
                ShowToast(StringTable.CachedString532());
                return;
            }
            if (webHost == null || !webHost.IsRunning())
            {
                ShowToast(StringTable.CachedString533() + webHostError);
                return;
            }
            if (localAddresses.Count == 0)
            {
                ShowToast(StringTable.CachedString534());
                return;
            }
            ShowToast(StringTable.CachedString535());
        }

        /// <summary>
        /// Creates a token the first time and saves it, then starts or restarts the reused host on
        /// the configured port. On success the host becomes the monitor's fallback source.
        /// Connection tracking is reset so PollRemote reports from a clean state.
        /// </summary>
        private void StartRemote()
        {
            if (string.IsNullOrEmpty(config.ProfileCode))
            {
                config.ProfileCode = WebSocketHost.GenerateToken();
                SaveSettings();
            }
            if (webHost == null)
            {
                webHost = new WebSocketHost();
            }
            string error;
            if (webHost.Start(config.Port, config.ProfileCode, out error))
            {
                webHostError = null;
                monitor.fallbackSource = webHost;
            }
            else
            {
                webHostError = error ?? StringTable.CachedString536();
                monitor.fallbackSource = null;
            }
            // Local addresses are read on every start. The first address goes into the QR code and
            // the next two are listed as text.
            localAddresses = WebSocketHost.GetLocalAddresses();
            webClientConnected = false;
            webConnectionCount = webHost.ConnectionCount;
        }

        private void StopRemote()
        {
            // The fallback source is detached before the host stops, so the monitor stops reading
            // from it first.
            monitor.fallbackSource = null;
            webHost?.Stop();
            webClientConnected = false;
        }

        /// <summary>
        /// A new token invalidates the old one. The host is restarted only while remote is on,
        /// otherwise the token is just saved for the next start.
        /// </summary>
        private void RegenerateRemoteToken()
        {
            config.ProfileCode = WebSocketHost.GenerateToken();
            SaveSettings();
            if (config.ShowBorder)
            {
                StartRemote();
            }
            RefreshRemoteRow();
            ShowToast(StringTable.CachedString537());
        }

        /// <summary>
        /// Called every tick while a host exists. It toasts when a client connects or the
        /// connection count changes while connected, and when the last client disconnects. The
        /// remote row is refreshed only when something changed.
        /// </summary>
        private void PollRemote()
        {
            bool connected = webHost.IsConnected();
            int connections = webHost.ConnectionCount;
            string client = webHost.ClientName ?? StringTable.GetText177();
            if (connected == webClientConnected && connections == webConnectionCount && client == webClientName)
            {
                return;
            }
            if (connected && (connections != webConnectionCount || !webClientConnected))
            {
                ShowToast((client.Length > 0 ? client : StringTable.GetText371()) + StringTable.CachedString538());
            }
            else if (!connected && webClientConnected)
            {
                ShowToast(StringTable.CachedString539());
            }
            webClientConnected = connected;
            webConnectionCount = connections;
            webClientName = client;
            RefreshRemoteRow();
        }

        /// <summary>
        /// Shows one of four states in the remote row and QR panel: off, host not running, no local
        /// address, or running, with or without a connected client.
        /// </summary>
        private void RefreshRemoteRow()
        {
            if (remoteRow == null)
            {
                return;
            }
            bool running = config.ShowBorder && webHost != null && webHost.IsRunning();
            remoteRow.ActionButton.Enabled = config.ShowBorder;
            if (!config.ShowBorder)
            {
                remoteRow.Subtitle = StringTable.CachedString540();
                remoteRow.BadgeColor = ThemeManager.CurrentPalette.Border;
                qrPanel.SetMessage(StringTable.CachedString541());
            }
            else if (!running)
            {
                remoteRow.Subtitle = StringTable.CachedString542() + webHostError;
                remoteRow.BadgeColor = ThemeManager.CurrentPalette.BorderAlt;
                qrPanel.SetMessage(StringTable.CachedString543());
            }
            else if (localAddresses.Count == 0)
            {
                remoteRow.Subtitle = StringTable.CachedString544();
                remoteRow.BadgeColor = ThemeManager.CurrentPalette.BorderAlt;
                qrPanel.SetMessage(StringTable.CachedString545());
            }
            else
            {
                bool connected = webHost.IsConnected();
                string client = webHost.ClientName ?? StringTable.GetText177();
                remoteRow.Subtitle = connected ? (client.Length > 0 ? client : StringTable.GetText371()) + StringTable.CachedString547() : StringTable.CachedString546();
                remoteRow.BadgeColor = connected ? ThemeManager.LightPalette.TextAlt : ThemeManager.CurrentPalette.Text;
                // Skip(1).Take(2) lists at most two addresses besides the one encoded in the QR
                // code. For example, with four addresses the second and third are shown as text.
                IEnumerable<string> otherAddresses = localAddresses.Skip(1).Take(2).Select(FormatAddress);
                qrPanel.SetData(WebSocketHost.BuildUrl(localAddresses[0], webHost.GetPort(), webHost.GetPathPrefix()), string.Join(StringTable.CachedString548(), otherAddresses));
            }
            remoteRow.Invalidate();
        }

        /// <summary>
        /// Joins an address, the host's port formatted with the invariant culture, and the path
        /// prefix using the fixed separators.
        /// </summary>
        private string FormatAddress(string address)
        {
            return address + StringTable.GetText204() + webHost.GetPort().ToString(CultureInfo.InvariantCulture) + StringTable.GetText155() + webHost.GetPathPrefix();
        }

        /// <summary>
        /// Reconnects the virtual controller. The monitor's sink is detached before the old
        /// controller is disposed, so nothing is sent to a disposed object. A thrown exception is
        /// recorded as status Mode.Option2 with its message. The status bar is then forced to
        /// refresh.
        /// </summary>
        private void ConnectController()
        {
            VirtualController previous = controller;
            controller = null;
            monitor?.SetSink(null);
            try
            {
                previous?.Dispose();
            }
            catch (Exception)
            {
            }
            VirtualController created = null;
            try
            {
                Mode status;
                string error;
                created = VirtualController.TryConnect(out status, out error);
                controllerStatus = status;
                controllerError = error;
            }
            catch (Exception exception)
            {
                controllerStatus = Mode.Option2;
                controllerError = StringTable.CachedString549() + exception.Message;
            }
            controller = created;
            if (created != null)
            {
                // Rumble output from the controller is forwarded to the remote client through
                // OnRumble.
                created.RumbleCallback = OnRumble;
            }
            monitor?.SetSink(created);
            RefreshStatus(true);
        }

        /// <summary>
        /// Runs an installer found next to the executable or, when none is found, opens a fixed
        /// location through the shell. When the installer's process can be tracked, its exit
        /// triggers a reconnect attempt.
        /// </summary>
        private void InstallDriver()
        {
            string folder = Path.GetDirectoryName(Application.ExecutablePath) ?? StringTable.GetText153();
            string installer = null;
            try
            {
                // If several files match, the name that sorts last is chosen. A failed search is
                // treated as no installer found.
                installer = Directory.GetFiles(folder, StringTable.CachedString550()).OrderByDescending(file => file).FirstOrDefault();
            }
            catch (Exception)
            {
            }
            try
            {
                if (installer != null)
                {
                    Process process = Process.Start(new ProcessStartInfo(installer) { UseShellExecute = true });
                    if (process != null)
                    {
                        process.EnableRaisingEvents = true;
                        process.Exited += OnInstallerExited;
                    }
                    ShowToast(StringTable.CachedString551());
                }
                else
                {
                    Process.Start(new ProcessStartInfo(StringTable.CachedString552()) { UseShellExecute = true });
                    ShowToast(StringTable.CachedString553());
                }
            }
            catch (Exception exception)
            {
                ShowToast(StringTable.CachedString554() + exception.Message);
            }
        }

        /// <summary>
        /// Reconnects right away and, if that fails, once more after 3 seconds. The one-shot timer
        /// stops and disposes itself in its own tick.
        /// </summary>
        private void RetryAfterInstall()
        {
            ConnectController();
            if (controller != null)
            {
                ShowToast(StringTable.CachedString555());
                return;
            }
            Timer retryTimer = new Timer { Interval = 3000 };
            retryTimer.Tick += (sender, e) =>
            {
                retryTimer.Stop();
                retryTimer.Dispose();
                if (controller == null)
                {
                    ConnectController();
                }
                if (controller != null)
                {
                    ShowToast(StringTable.CachedString555());
                }
            };
            retryTimer.Start();
        }

        /// <summary>
        /// Derives the status bar, preview card status and driver notice from six inputs. These are
        /// joined into a cache key, so the per-tick call repaints only on change. Connected means a
        /// controller exists and the monitor has not rejected it as a sink.
        /// </summary>
        private void RefreshStatus(bool force = false)
        {
            if (monitor == null)
            {
                return;
            }
            bool connected = controller != null && !monitor.sinkRejected;
            bool enabled = monitor.isEnabled;
            bool ownForeground = NativeMethods.IsOwnProcessForeground();
            bool foreground = monitor.isForeground;
            string separator = StringTable.CachedString556();
            string key = connected.ToString() + separator + enabled.ToString() + separator + ownForeground.ToString() + separator + foreground.ToString() + separator + controllerStatus.ToString() + separator + ThemeManager.CurrentPalette.IsDark.ToString();
            if (!force && key == lastStatusKey)
            {
                return;
            }
            lastStatusKey = key;
            ThemePalette palette = ThemeManager.CurrentPalette;
            statusLink.IsClickable = connected;
            statusLink.IsOn = enabled;
            statusLink.IsExpanded = !foreground;
            if (!connected)
            {
                // Not connected has three texts: status Mode.Option1, a controller that exists but
                // was rejected, and no controller at all.
                statusLink.ValueText = controllerStatus == Mode.Option1 ? StringTable.CachedString559() : controller != null ? StringTable.CachedString558() : StringTable.CachedString557();
                statusLink.BadgeColor = palette.BorderAlt;
            }
            else
            {
                statusLink.ValueText = StringTable.CachedString560();
                statusLink.BadgeColor = enabled && foreground ? ThemeManager.LightPalette.TextAlt : palette.Text;
            }
            statusLink.Invalidate();

            // Card status priority: not connected, disabled, this window in the foreground, target
            // not in the foreground, then active.
            if (!connected)
            {
                previewCard.Status = StringTable.CachedString561();
                previewCard.StatusColor = palette.BorderAlt;
            }
            else if (!enabled)
            {
                previewCard.Status = StringTable.CachedString562();
                previewCard.StatusColor = palette.Border;
            }
            else if (ownForeground)
            {
                previewCard.Status = StringTable.CachedString563();
                previewCard.StatusColor = palette.Text;
            }
            else if (!foreground)
            {
                previewCard.Status = StringTable.CachedString564();
                previewCard.StatusColor = palette.Text;
            }
            else
            {
                previewCard.Status = StringTable.CachedString565();
                previewCard.StatusColor = ThemeManager.LightPalette.TextAlt;
            }
            previewCard.Invalidate();

            bool showNotice = !connected;
            if (showNotice)
            {
                // A rejected controller hides the install button. Status Mode.Option1 offers
                // installation. Anything else shows the recorded error text.
                if (controller != null && monitor.sinkRejected)
                {
                    driverNotice.Heading = StringTable.CachedString566();
                    driverNotice.Value = StringTable.CachedString567();
                    driverNotice.ExtraButton.Visible = false;
                }
                else if (controllerStatus == Mode.Option1)
                {
                    driverNotice.Heading = StringTable.CachedString568();
                    driverNotice.Value = StringTable.CachedString569();
                    driverNotice.ExtraButton.Text = StringTable.CachedString570();
                    driverNotice.ExtraButton.Visible = true;
                }
                else
                {
                    driverNotice.Heading = StringTable.CachedString571();
                    driverNotice.Value = controllerError ?? StringTable.GetText177();
                    driverNotice.ExtraButton.Visible = false;
                }
                driverNotice.PerformLayout();
                driverNotice.Invalidate();
            }
            // Relayout happens only when the notice appears or disappears, because LayoutControls
            // resizes the car panel and hint strip around it.
            if (driverNoticeVisible != showNotice)
            {
                driverNoticeVisible = showNotice;
                LayoutControls();
            }
        }

        /// <summary>
        /// Sets both switches from the monitor without raising their handlers, so the monitor is
        /// not told about a change it made itself.
        /// </summary>
        private void SyncToggles()
        {
            primaryToggle.SetStateSilently(monitor.leftToggled);
            secondaryToggle.SetStateSilently(monitor.rightToggled);
        }

        /// <summary>
        /// Per-tick update. It polls the remote host, draws the car state, picks a caption, mirrors
        /// hotkey-driven toggle changes into switches and toasts, draws the directional bars, then
        /// updates overlays, preset status, hover, status bar and capture, in that order.
        /// </summary>
        private void UpdateLiveState()
        {
            if (webHost != null)
            {
                PollRemote();
            }
            Hotspot output = monitor.LastOutput;
            // The car tier is taken from the monitor flags, and the right flag wins over the left.
            carPanel.SetState(output, monitor.rightToggled ? Tier.Option2 : monitor.leftToggled ? Tier.Option1 : Tier.Option0);
            bool connected = controller != null && !monitor.sinkRejected;
            string activeInputs = DescribeActiveInputs(output);
            string caption;
            Color color;
            // Caption priority: live inputs, then the hovered car part with its bound keys, then
            // not connected, disabled, this window in front, target not in front, and finally
            // active.
            if (activeInputs != null)
            {
                caption = activeInputs;
                color = monitor.isFiring ? ThemeManager.LightPalette.TextAlt : ThemeManager.CurrentPalette.Text;
            }
            else if (activePart != Stage.Option0)
            {
                Channel channel = CarPanel.ToControlKind(activePart);
                // Lists the non-zero keys of the hovered part's channel, upper-cased. With none
                // bound, the none text is used instead.
                string[] keys = config.Sections[(int)channel].Where(code => code != 0).Select(code => KeyNames.DescriptionOf(code).ToUpperInvariant()).ToArray();
                string target = activePart == Stage.Option12 ? StringTable.CachedString572() : activePart == Stage.Option13 ? StringTable.CachedString529() : KeyTable.GetInfo(channel).Description.ToUpperInvariant();
                caption = CarPanel.PartLabel(activePart).ToUpperInvariant() + StringTable.CachedString573() + target + StringTable.CachedString574() + (keys.Length != 0 ? string.Join(StringTable.CachedString576(), keys) : StringTable.CachedString575()) + StringTable.CachedString577();
                color = ThemeManager.CurrentPalette.Text;
            }
            else if (!connected)
            {
                caption = StringTable.CachedString578();
                color = ThemeManager.CurrentPalette.BorderAlt;
            }
            else if (!monitor.isEnabled)
            {
                caption = StringTable.CachedString579();
                color = ThemeManager.CurrentPalette.Border;
            }
            else if (NativeMethods.IsOwnProcessForeground())
            {
                caption = StringTable.CachedString580();
                color = ThemeManager.CurrentPalette.Text;
            }
            else if (!monitor.isForeground)
            {
                caption = StringTable.CachedString581();
                color = ThemeManager.CurrentPalette.Text;
            }
            else
            {
                caption = StringTable.CachedString582();
                color = ThemeManager.LightPalette.TextAlt;
            }
            if (keyHintPanel.Caption != caption || keyHintPanel.MarkerColor != color)
            {
                keyHintPanel.Caption = caption;
                keyHintPanel.MarkerColor = color;
                keyHintPanel.Invalidate();
            }
            // A hotkey may have changed the monitor's toggles. Only the left one is stored in
            // config, so only a change there is saved.
            if (primaryToggle.IsOn != monitor.leftToggled || secondaryToggle.IsOn != monitor.rightToggled)
            {
                bool primaryChanged = config.EnableSecondary != monitor.leftToggled;
                SyncToggles();
                if (primaryChanged)
                {
                    config.EnableSecondary = monitor.leftToggled;
                    SaveSettings();
                }
            }
            // Updating lastLeftToggled here means one event that changes both flags produces a
            // single toast for the right flag.
            if (monitor.rightToggled != lastRightToggled)
            {
                lastRightToggled = monitor.rightToggled;
                lastLeftToggled = monitor.leftToggled;
                ShowToast(lastRightToggled ? StringTable.CachedString584() : StringTable.CachedString583());
            }
            if (monitor.leftToggled != lastLeftToggled)
            {
                lastLeftToggled = monitor.leftToggled;
                ShowToast(lastLeftToggled ? StringTable.CachedString586() : StringTable.CachedString585());
            }
            if (monitor.isEnabled != lastEnabled)
            {
                lastEnabled = monitor.isEnabled;
                ShowToast(lastEnabled ? StringTable.CachedString588() : StringTable.CachedString587());
            }
            JoystickState joystick = monitor.LastSettings;
            // Scores are computed only while the bars are visible. The last argument says whether
            // the fourth bar has a configured source: a non-negative RegionThree.Device in the
            // alternate layout, a non-negative AnchorFirst otherwise.
            if (directionalBars.Visible)
            {
                if (config.IsAlternateLayout())
                {
                    directionalBars.SetBars(joystick.IsValid,
                        Curves.ScoreFromEntry(joystick, config.RegionOne, config.Margin),
                        Curves.ScoreFromStep(joystick, config.SecondaryBand, config.Spacing),
                        Curves.ScoreFromStep(joystick, config.PrimaryBand, config.Spacing),
                        Curves.ScoreFromEntry(joystick, config.RegionThree, config.Margin),
                        config.RegionThree.Device >= 0);
                }
                else
                {
                    directionalBars.SetBars(joystick.IsValid,
                        Curves.ScoreDistance(joystick, config),
                        Curves.ScoreAnchor(joystick, config),
                        Curves.ScoreSecondary(joystick, config),
                        Curves.ScoreTertiary(joystick, config),
                        config.AnchorFirst >= 0);
                }
            }
            UpdateOverlays();
            RefreshPresetStatus(false);
            bindingList.ClearHover();
            carPanel.ClearHoverIfOutside();
            RefreshStatus(false);
            PollCapture();
        }

        private string OverrideLabel(Channel channel)
        {
            // A fixed label replaces the button name for these channels. In the alternate layout
            // it appears only when the matching band or region is set (its Device is 0 or more).
            if (config.IsAlternateLayout())
            {
                switch (channel)
                {
                    case Channel.Option2:
                    case Channel.Option3:
                    case Channel.Option20:
                    case Channel.Option21:
                        return StringTable.CachedString589();
                    case Channel.Option0:
                        return config.SecondaryBand.Device < 0 ? null : StringTable.CachedString591();
                    case Channel.Option1:
                        return config.PrimaryBand.Device < 0 ? null : StringTable.CachedString592();
                    case Channel.Option16:
                    case Channel.Option17:
                    case Channel.Option18:
                    case Channel.Option19:
                        return config.RegionThree.Device < 0 ? null : StringTable.CachedString590();
                    default:
                        return null;
                }
            }
            // In the standard layout channels 0 to 3 always show a fixed label, whatever their
            // bounds.
            switch (channel)
            {
                case Channel.Option0:
                    return StringTable.CachedString593();
                case Channel.Option1:
                    return StringTable.CachedString594();
                case Channel.Option2:
                    return StringTable.CachedString595();
                case Channel.Option3:
                    return StringTable.CachedString596();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates the tray icon and its menu: show, launch, enable, filter and exit. Item colours
        /// and the enable and filter texts are refreshed each time the menu opens, so they follow
        /// the current theme and monitor state.
        /// </summary>
        private void CreateTrayIcon()
        {
            trayIcon = new NotifyIcon { Icon = this.Icon ?? SystemIcons.Application, Text = StringTable.GetText336(), Visible = true };
            ContextMenuStrip trayMenu = new ContextMenuStrip
            {
                Renderer = new MenuRenderer(),
                Font = FontCache.GetFont(Grade.Option5, 12.5f),
                ShowImageMargin = false
            };
            AddTrayItem(trayMenu, StringTable.CachedString597(), ShowFromTray);
            AddTrayItem(trayMenu, StringTable.CachedString598(), LaunchShortcut);
            ToolStripMenuItem enableItem = AddTrayItem(trayMenu, StringTable.GetText87(), () =>
            {
                monitor.isEnabled = !monitor.isEnabled;
                RefreshStatus(true);
            });
            // Flips the filter switch control itself rather than the setting directly.
            ToolStripMenuItem filterItem = AddTrayItem(trayMenu, StringTable.GetText387(), () => filterToggle.IsOn = !filterToggle.IsOn);
            trayMenu.Items.Add(new ToolStripSeparator());
            AddTrayItem(trayMenu, StringTable.CachedString599(), () =>
            {
                // Marks the close as a real exit so OnFormClosing does not hide the window to the
                // tray.
                exitRequested = true;
                Close();
            });
            trayMenu.Opening += (sender, e) =>
            {
                foreach (ToolStripItem item in trayMenu.Items)
                {
                    item.ForeColor = ThemeManager.CurrentPalette.SurfaceAlt;
                    item.BackColor = ThemeManager.CurrentPalette.Surface;
                }
                trayMenu.BackColor = ThemeManager.CurrentPalette.Surface;
                enableItem.Text = monitor.isEnabled ? StringTable.LoadString941() : StringTable.LoadString940();
                filterItem.Text = (monitor.altToggled ? StringTable.LoadString943() : StringTable.LoadString942()) + StringTable.LoadString944();
            };
            trayIcon.ContextMenuStrip = trayMenu;
            trayIcon.MouseClick += (sender, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    ShowFromTray();
                }
            };
            // A balloon click opens the download page when an update is known. Otherwise it shows
            // the window, which covers the hide-to-tray hint.
            trayIcon.BalloonTipClicked += (sender, e) =>
            {
                if (availableVersion != null)
                {
                    OpenDownloadPage();
                    return;
                }
                ShowFromTray();
            };
        }

        /// <summary>
        /// Adds a menu item that runs action when clicked. The item is returned so the caller can
        /// change its text later.
        /// </summary>
        private static ToolStripMenuItem AddTrayItem(ContextMenuStrip menu, string text, Action action)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text)
            {
                Padding = new Padding(0, GraphicsHelper.RoundToPixels(3f), 0, GraphicsHelper.RoundToPixels(3f))
            };
            item.Click += (sender, e) => action();
            menu.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Restores a hidden or minimised window and brings it to the front.
        /// </summary>
        private void ShowFromTray()
        {
            Show();
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Activate();
            BringToFront();
        }

        /// <summary>
        /// Opens or creates the named auto-reset event and waits on it in the thread pool with no
        /// timeout (-1). executeOnlyOnce is false, so every signal from another instance calls
        /// OnShowRequested. If this fails the window simply cannot be raised by another instance.
        /// </summary>
        private void ListenForSecondInstance()
        {
            try
            {
                showEvent = new EventWaitHandle(false, EventResetMode.AutoReset, StringTable.CachedString600());
                showWaitHandle = ThreadPool.RegisterWaitForSingleObject(showEvent, OnShowRequested, null, -1, false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// config.Description holds the path of the program to launch. The row shows that path only
        /// while the file exists.
        /// </summary>
        private void RefreshShortcutRow()
        {
            bool exists = !string.IsNullOrEmpty(config.Description) && File.Exists(config.Description);
            shortcutRow.Subtitle = exists ? config.Description : StringTable.CachedString601();
            shortcutRow.BadgeColor = exists ? ThemeManager.LightPalette.TextAlt : ThemeManager.CurrentPalette.Border;
            shortcutRow.Invalidate();
        }

        /// <summary>
        /// Asks for the program to launch and stores its path. It returns true only when a path was
        /// saved. Picking this application's own executable is refused, with the paths compared as
        /// full paths ignoring case.
        /// </summary>
        private bool BrowseShortcut()
        {
            CancelCapture();
            using (OpenFileDialog dialog = new OpenFileDialog { Title = StringTable.CachedString602(), Filter = StringTable.CachedString603(), CheckFileExists = true })
            {
                try
                {
                    // A stored path that Path.GetDirectoryName cannot handle only loses the
                    // initial folder. The dialog still opens.
                    if (!string.IsNullOrEmpty(config.Description))
                    {
                        dialog.InitialDirectory = Path.GetDirectoryName(config.Description);
                    }
                }
                catch (Exception)
                {
                }
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                if (string.Equals(Path.GetFullPath(dialog.FileName), Path.GetFullPath(Application.ExecutablePath), StringComparison.OrdinalIgnoreCase))
                {
                    ShowToast(StringTable.CachedString604());
                    return false;
                }
                config.Description = dialog.FileName;
                SaveSettings();
                RefreshShortcutRow();
                ShowToast(StringTable.CachedString605());
                return true;
            }
        }

        /// <summary>
        /// Launches the configured program. If no valid path is stored it first shows the window
        /// and offers to pick one. Without a usable controller it asks before launching. After a
        /// successful launch it enables the monitor and minimises the window 1.2 seconds later.
        /// </summary>
        private void LaunchShortcut()
        {
            if (string.IsNullOrEmpty(config.Description) || !File.Exists(config.Description))
            {
                if (!Visible)
                {
                    ShowFromTray();
                }
                if (!MessageDialogs.ShowConfirm(this, StringTable.CachedString606(), StringTable.CachedString607(), StringTable.CachedString608(), StringTable.CachedString609(), StringTable.CachedString458()))
                {
                    return;
                }
                if (!BrowseShortcut())
                {
                    return;
                }
            }
            if (controller == null || monitor.sinkRejected)
            {
                if (!MessageDialogs.ShowConfirm(this, StringTable.CachedString610(), StringTable.CachedString611(), StringTable.CachedString612(), StringTable.CachedString613(), StringTable.CachedString458()))
                {
                    return;
                }
            }
            try
            {
                Process.Start(new ProcessStartInfo(config.Description)
                {
                    UseShellExecute = true,
                    WorkingDirectory = Path.GetDirectoryName(config.Description) ?? StringTable.GetText177()
                });
                if (!monitor.isEnabled)
                {
                    monitor.isEnabled = true;
                    RefreshStatus(true);
                }
                ShowToast(StringTable.CachedString614());
                // One-shot timer that stops and disposes itself. The window is minimised only if
                // it is still visible by then.
                Timer minimizeTimer = new Timer { Interval = 1200 };
                minimizeTimer.Tick += (sender, e) =>
                {
                    minimizeTimer.Stop();
                    minimizeTimer.Dispose();
                    if (Visible)
                    {
                        WindowState = FormWindowState.Minimized;
                    }
                };
                minimizeTimer.Start();
            }
            catch (Exception exception)
            {
                MessageDialogs.ShowConfirm(this, StringTable.CachedString615(), StringTable.CachedString616(), exception.Message + StringTable.CachedString617(), StringTable.CachedString462(), null);
            }
        }

        /// <summary>
        /// Starts an asynchronous update check and shows the waiting state. The callback is
        /// marshalled back to the UI thread with BeginInvoke, and a failure to post is ignored.
        /// manual decides whether no-update and error results are toasted.
        /// </summary>
        private void CheckForUpdates(bool manual)
        {
            if (!UpdateChecker.HasDownloadUrl())
            {
                return;
            }
            updateStatusText = StringTable.CachedString618();
            updateState = ActionLink.ActionKind.Waiting;
            RefreshUpdateState();
            UpdateChecker.CheckForUpdates(StringTable.CachedString619(), (version, error) =>
            {
                try
                {
                    BeginInvoke(new Action(() => ApplyUpdateResult(version, error, manual)));
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Records the result and sets the texts. A version means an update is available, and the
        /// tray balloon also appears when the window is hidden. An error other than the one
        /// reserved text shows the error state. Anything else records the check time as up to date.
        /// </summary>
        private void ApplyUpdateResult(string version, string error, bool manual)
        {
            availableVersion = version;
            if (version != null)
            {
                updateStatusText = string.Concat(StringTable.LoadString945(), version, StringTable.LoadString946());
                updateState = ActionLink.ActionKind.Dropdown;
                ShowToast(string.Concat(StringTable.LoadString947(), version, StringTable.LoadString948()));
                if (!Visible)
                {
                    trayIcon?.ShowBalloonTip(5000, string.Concat(StringTable.LoadString947(), version, StringTable.LoadString949()), StringTable.LoadString950(), ToolTipIcon.Info);
                }
            }
            else if (error != null && error != StringTable.GetText290())
            {
                updateStatusText = StringTable.LoadString951();
                updateState = ActionLink.ActionKind.Badge;
                if (manual)
                {
                    ShowToast(StringTable.LoadString952());
                }
            }
            else
            {
                updateStatusText = string.Concat(StringTable.LoadString953(), DateTime.Now.ToString(StringTable.LoadString954()));
                updateState = ActionLink.ActionKind.Indicator;
                if (manual)
                {
                    ShowToast(StringTable.LoadString955());
                }
            }
            RefreshUpdateState();
        }

        /// <summary>
        /// Updates the status-bar action and the update row from updateState and availableVersion.
        /// Without a download URL the action kind is None and the row shows the fixed text.
        /// </summary>
        private void RefreshUpdateState()
        {
            if (statusLink != null)
            {
                statusLink.Kind = UpdateChecker.HasDownloadUrl() ? updateState : ActionLink.ActionKind.None;
                switch (updateState)
                {
                    case ActionLink.ActionKind.Waiting:
                        statusLink.ActionText = StringTable.CachedString620();
                        break;
                    case ActionLink.ActionKind.Dropdown:
                        statusLink.ActionText = StringTable.CachedString621() + availableVersion + StringTable.CachedString622();
                        break;
                    case ActionLink.ActionKind.Badge:
                        statusLink.ActionText = StringTable.CachedString623();
                        break;
                    case ActionLink.ActionKind.Indicator:
                        statusLink.ActionText = StringTable.CachedString624();
                        break;
                }
                statusLink.Invalidate();
            }
            if (updateRow == null)
            {
                return;
            }
            if (!UpdateChecker.HasDownloadUrl())
            {
                updateStatusText = StringTable.CachedString625();
            }
            updateRow.Subtitle = updateStatusText;
            updateRow.BadgeColor = availableVersion != null ? ThemeManager.CurrentPalette.BorderAlt : ThemeManager.CurrentPalette.Border;
            updateRow.ActionButton.Text = availableVersion != null ? StringTable.CachedString626() : StringTable.CachedString408();
            updateRow.ActionButton.Enabled = UpdateChecker.HasDownloadUrl();
            updateRow.ActionButton.Invalidate();
            updateRow.Invalidate();
        }

        private void OpenDownloadPage()
        {
            try
            {
                Process.Start(new ProcessStartInfo(StringTable.GetText289()) { UseShellExecute = true });
            }
            catch (Exception exception)
            {
                ShowToast(StringTable.CachedString627() + exception.Message);
            }
        }

        /// <summary>
        /// Returns the empty label for code 0 and the short key name for anything else.
        /// </summary>
        private static string KeyNameOrNone(int code)
        {
            if (code != 0)
            {
                return ShortKeyName(code);
            }
            return StringTable.GetText170();
        }

        /// <summary>
        /// Mode text in priority order: disabled, then the right toggle, then the left toggle, then
        /// the default.
        /// </summary>
        private string DescribeMode()
        {
            if (!monitor.isEnabled)
            {
                return StringTable.CachedString562();
            }
            if (monitor.rightToggled)
            {
                return StringTable.CachedString628();
            }
            if (monitor.leftToggled)
            {
                return StringTable.CachedString629();
            }
            return StringTable.CachedString630();
        }

        /// <summary>
        /// Maps quality 1 to 3 to its label. Any other value, including out-of-range ones, gets the
        /// label for 0.
        /// </summary>
        private static string QualityLabel(int quality)
        {
            switch (quality)
            {
                case 3:
                    return StringTable.CachedString394();
                case 2:
                    return StringTable.CachedString393();
                case 1:
                    return StringTable.CachedString392();
            }
            return StringTable.CachedString391();
        }

        /// <summary>
        /// Finds the area for the overlays: the client rectangle of the foreground window, or the
        /// target screen area when it is smaller than 200 pixels either way. That area is then cut
        /// to a centred 16:9 rectangle. For example, 2560 × 1080 becomes 1920 wide at x + 320, and
        /// 1280 × 1024 becomes 720 high at y + 152.
        /// </summary>
        private Rectangle GetOverlayArea()
        {
            IntPtr window = monitor.ForegroundWindow;
            Rectangle area = window != IntPtr.Zero ? NativeMethods.GetClientScreenRectangle(window) : Rectangle.Empty;
            if (area.Width < 200 || area.Height < 200)
            {
                area = GetTargetScreenArea();
            }
            float aspect = 1.7777778f;
            // The 4-pixel tolerance avoids trimming an area that is already 16:9 apart from
            // rounding.
            if (area.Width > area.Height * aspect + 4f)
            {
                int width = (int)Math.Round(area.Height * aspect);
                return new Rectangle(area.X + (area.Width - width) / 2, area.Y, width, area.Height);
            }
            if (area.Height > area.Width / aspect + 4f)
            {
                int height = (int)Math.Round(area.Width / aspect);
                return new Rectangle(area.X, area.Y + (area.Height - height) / 2, area.Width, height);
            }
            return area;
        }

        /// <summary>
        /// Builds the popup's control rows. Each row has its bound keys (defaultValues), the keys
        /// shown as in use (values) and whether the matching input is live in state. Overrides
        /// appear only while debug marks are on with valid bounds. When the target is also matched,
        /// the override replaces the key as the in-use value.
        /// </summary>
        private List<LocalizedStrings> BuildPopupRows(Hotspot state)
        {
            int[][] sections = config.Sections;
            bool showHotspots = config.ShowDebugMarks && config.HasValidBounds();
            bool hotspotsActive = showHotspots && monitor.isProfileMatched;

            // Returns the fixed override label if there is one, otherwise the name of the
            // channel's first override button, upper-cased. It returns null when marks are hidden
            // or nothing is bound.
            string OverrideName(Channel channel)
            {
                if (!showHotspots)
                {
                    return null;
                }
                string label = OverrideLabel(channel);
                if (label != null)
                {
                    return label.ToUpperInvariant();
                }
                int code = config.Overrides[(int)channel][0];
                if (code == 0)
                {
                    return null;
                }
                return OverrideKeyName(code).ToUpperInvariant();
            }

            // In-use keys: the override alone when hotspots are active. Otherwise the slot-0 key,
            // or the override when slot 0 is empty, or the empty label when both are missing.
            string[] ActiveKeys(Channel channel)
            {
                string overrideName = OverrideName(channel);
                if (hotspotsActive && overrideName != null)
                {
                    return new string[] { overrideName };
                }
                if (sections[(int)channel][0] == 0)
                {
                    if (overrideName == null)
                    {
                        return new string[] { StringTable.GetText170() };
                    }
                    return new string[] { overrideName };
                }
                return new string[] { KeyNameOrNone(sections[(int)channel][0]) };
            }

            // Bound keys: the slot-0 key and the override, whichever exist. When neither exists,
            // the empty label.
            string[] BoundKeys(Channel channel)
            {
                List<string> keys = new List<string>();
                if (sections[(int)channel][0] != 0)
                {
                    keys.Add(KeyNameOrNone(sections[(int)channel][0]));
                }
                string overrideName = OverrideName(channel);
                if (overrideName != null)
                {
                    keys.Add(overrideName);
                }
                if (keys.Count == 0)
                {
                    keys.Add(StringTable.GetText170());
                }
                return keys.ToArray();
            }

            bool IsPressed(ushort flag)
            {
                return (state.Flags & flag) != 0;
            }

            // Steering combines the slot-0 keys of channels 2 and 3 into one entry. With marks
            // shown, a layout-specific override label follows.
            List<string> steerKeys = new List<string> { KeyNameOrNone(sections[2][0]) + StringTable.GetText208() + KeyNameOrNone(sections[3][0]) };
            if (showHotspots)
            {
                steerKeys.Add(config.IsAlternateLayout() ? StringTable.CachedString631() : StringTable.CachedString495());
            }

            List<LocalizedStrings> rows = new List<LocalizedStrings>();
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.GetText1(),
                Name = StringTable.CachedString632(),
                defaultValues = BoundKeys(Channel.Option0),
                values = ActiveKeys(Channel.Option0),
                isActive = state.RightTrigger > 8
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.GetText3(),
                Name = StringTable.CachedString525(),
                defaultValues = BoundKeys(Channel.Option1),
                values = ActiveKeys(Channel.Option1),
                isActive = state.LeftTrigger > 8
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.CachedString633(),
                Name = StringTable.CachedString526(),
                defaultValues = steerKeys.ToArray(),
                values = new string[] { hotspotsActive ? config.IsAlternateLayout() ? StringTable.CachedString631() : StringTable.CachedString495() : steerKeys[0] },
                isActive = Math.Abs((int)state.LeftX) > 1500
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.CachedString634(),
                Name = StringTable.CachedString635(),
                defaultValues = BoundKeys(Channel.Option4),
                values = ActiveKeys(Channel.Option4),
                isActive = IsPressed(4096)
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.CachedString636(),
                Name = StringTable.CachedString637(),
                defaultValues = BoundKeys(Channel.Option5),
                values = ActiveKeys(Channel.Option5),
                isActive = IsPressed(8192)
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.GetText15(),
                Name = StringTable.CachedString638(),
                defaultValues = BoundKeys(Channel.Option6),
                values = ActiveKeys(Channel.Option6),
                isActive = IsPressed(16384)
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.GetText17(),
                Name = StringTable.CachedString639(),
                defaultValues = BoundKeys(Channel.Option7),
                values = ActiveKeys(Channel.Option7),
                isActive = IsPressed(32768)
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.GetText19(),
                Name = StringTable.CachedString640(),
                defaultValues = BoundKeys(Channel.Option8),
                values = ActiveKeys(Channel.Option8),
                isActive = IsPressed(256)
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.CachedString641(),
                Name = StringTable.CachedString642(),
                defaultValues = BoundKeys(Channel.Option9),
                values = ActiveKeys(Channel.Option9),
                isActive = IsPressed(512)
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.GetText49(),
                Name = StringTable.CachedString643(),
                defaultValues = BoundKeys(Channel.Option19),
                values = ActiveKeys(Channel.Option19),
                isActive = state.RightY < -8000
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.GetText25(),
                Name = StringTable.GetText297(),
                defaultValues = BoundKeys(Channel.Option11),
                values = ActiveKeys(Channel.Option11),
                isActive = IsPressed(32)
            });
            rows.Add(new LocalizedStrings
            {
                Code = StringTable.GetText87(),
                Name = StringTable.CachedString644(),
                defaultValues = BoundKeys(Channel.Option10),
                values = ActiveKeys(Channel.Option10),
                isActive = IsPressed(16)
            });
            return rows;
        }

        /// <summary>
        /// Returns the part of the foreground window that lies on its screen. It falls back to the
        /// whole screen when there is no window or when the visible part is 200 pixels or less
        /// either way.
        /// </summary>
        private Rectangle GetTargetScreenArea()
        {
            IntPtr window = monitor.ForegroundWindow;
            Rectangle windowRect = window != IntPtr.Zero ? NativeMethods.GetWindowRectangle(window) : Rectangle.Empty;
            Rectangle screen = windowRect.IsEmpty ? Screen.PrimaryScreen.Bounds : Screen.FromRectangle(windowRect).Bounds;
            if (windowRect.IsEmpty)
            {
                return screen;
            }
            Rectangle visible = Rectangle.Intersect(windowRect, screen);
            if (visible.Width <= 200 || visible.Height <= 200)
            {
                return screen;
            }
            return visible;
        }

        /// <summary>
        /// Per-tick overlay work. It saves hotkey changes to the filter flag, cycles quality on
        /// each new press, shows a fading message for each new monitor message while the target is
        /// in front, and draws the info popup while the target is in front and the filter or hold
        /// is active.
        /// </summary>
        private void UpdateOverlays()
        {
            if (monitor.altToggled != lastAltToggled)
            {
                lastAltToggled = monitor.altToggled;
                config.EnableFilter = lastAltToggled;
                filterToggle.SetStateSilently(lastAltToggled);
                SaveSettings();
            }
            int presses = monitor.pressCount;
            if (presses != lastPressCount)
            {
                lastPressCount = presses;
                // Each new press advances quality by one and wraps 3 to 0. It also turns the
                // filter on if it was off, so the new quality is visible. Several presses between
                // two ticks count as one.
                config.Quality = (config.Quality + 1) % 4;
                qualityRow.Segments.SelectedIndex = config.Quality;
                qualityRow.Segments.Invalidate();
                if (!monitor.altToggled)
                {
                    monitor.altToggled = true;
                    lastAltToggled = true;
                    config.EnableFilter = true;
                    filterToggle.SetStateSilently(true);
                }
                SaveSettings();
            }
            int messages = monitor.messageCount;
            if (messages != lastMessageCount)
            {
                lastMessageCount = messages;
                // A message that arrives while the target is not in front is counted but shown
                // nowhere.
                if (monitor.isForeground)
                {
                    string message;
                    bool active;
                    string source = monitor.statusText;
                    // The message text depends on which monitor source reported, compared against
                    // fixed strings. An unknown source reports the enabled state.
                    if (source == StringTable.GetText293())
                    {
                        active = monitor.altToggled;
                        message = config.Quality == 3
                            ? active ? StringTable.CachedString649() : StringTable.CachedString648()
                            : StringTable.CachedString645() + (active ? StringTable.CachedString647() : StringTable.CachedString646());
                    }
                    else if (source == StringTable.GetText296() || source == StringTable.GetText297())
                    {
                        active = monitor.rightToggled;
                        message = active ? StringTable.CachedString651() : StringTable.CachedString650();
                    }
                    else if (source == StringTable.GetText295())
                    {
                        active = monitor.leftToggled;
                        message = StringTable.CachedString652() + (active ? StringTable.CachedString647() : StringTable.CachedString646());
                    }
                    else if (source == StringTable.GetText294())
                    {
                        active = true;
                        message = StringTable.CachedString653() + QualityLabel(config.Quality).ToUpperInvariant();
                    }
                    else
                    {
                        active = monitor.isEnabled;
                        message = active ? StringTable.CachedString655() : StringTable.CachedString654();
                    }
                    if (fadeToast == null)
                    {
                        fadeToast = new FadeToast();
                    }
                    // Overlay errors are swallowed so a failing toast does not stop the poll
                    // timer's work.
                    try
                    {
                        fadeToast.ShowToast(GetOverlayArea(), message, active);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Called every tick so an expired toast is hidden even when no new message arrives.
            fadeToast?.HideIfExpired();
            bool holdActive = monitor.isHoldActive;
            // Without the target in front and the filter or hold active, the popup is reset and
            // the throttle is skipped, so it reappears right away next time.
            if (!(monitor.isForeground && (monitor.altToggled || holdActive)))
            {
                infoPopup?.Reset();
                return;
            }
            if (DateTime.Now < nextPopupUpdate)
            {
                return;
            }
            nextPopupUpdate = DateTime.Now.AddMilliseconds(50d);
            if (infoPopup == null)
            {
                infoPopup = new InfoPopup();
            }
            try
            {
                // Quality is clamped to 0 to 3 and cast to the popup rank. An active hold always
                // uses the first rank.
                Rank rank = (Rank)Math.Max(0, Math.Min(3, config.Quality));
                if (holdActive)
                {
                    rank = Rank.Option0;
                }
                string note = config.ShowDebugMarks && config.HasValidBounds()
                    ? config.Notes + (monitor.isProfileMatched ? StringTable.GetText177() : StringTable.CachedString656())
                    : StringTable.GetText177();
                infoPopup.ShowCard(GetOverlayArea(), rank, config.ShowOverlay, config.Scale, config.MaxScale, BuildPopupRows(monitor.LastOutput), DescribeMode(), note);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the data-folder help list. A true result from the dialog means its extra button
        /// was chosen, which opens the data folder.
        /// </summary>
        private void ShowDataFolderHelp()
        {
            CancelCapture();
            List<DialogItem> items = new List<DialogItem>
            {
                new DialogItem(StringTable.CachedString657(), StringTable.CachedString658()),
                new DialogItem(StringTable.CachedString659(), StringTable.CachedString660()),
                new DialogItem(StringTable.CachedString661(), StringTable.CachedString662()),
                new DialogItem(StringTable.CachedString663(), StringTable.CachedString664()),
                new DialogItem(StringTable.CachedString665(), StringTable.CachedString666()),
                new DialogItem(StringTable.CachedString667(), StringTable.CachedString668()),
                new DialogItem(StringTable.CachedString669(), StringTable.CachedString670()),
                new DialogItem(StringTable.CachedString671(), StringTable.CachedString672())
            };
            if (MessageDialogs.ShowListRetry(this, StringTable.CachedString673(), StringTable.CachedString674(), StringTable.GetText177(), items, StringTable.CachedString675(), 600))
            {
                OpenFolder(appDir, null);
            }
        }

        /// <summary>
        /// Shows the help list. No extra button is passed, so the result is ignored.
        /// </summary>
        private void ShowHelp()
        {
            CancelCapture();
            List<DialogItem> items = new List<DialogItem>
            {
                new DialogItem(StringTable.CachedString676(), StringTable.CachedString677()),
                new DialogItem(StringTable.CachedString678(), StringTable.CachedString679()),
                new DialogItem(StringTable.CachedString680(), StringTable.CachedString681()),
                new DialogItem(StringTable.CachedString682(), StringTable.CachedString683()),
                new DialogItem(StringTable.CachedString684(), StringTable.CachedString685()),
                new DialogItem(StringTable.CachedString686(), StringTable.CachedString687()),
                new DialogItem(StringTable.CachedString688(), StringTable.CachedString689()),
                new DialogItem(StringTable.CachedString690(), StringTable.CachedString691()),
                new DialogItem(StringTable.CachedString692(), StringTable.CachedString693())
            };
            MessageDialogs.ShowListRetry(this, StringTable.CachedString694(), StringTable.CachedString695(), StringTable.GetText177(), items, null, 600);
        }

        /// <summary>
        /// Sends mouse-wheel messages (0x020A) to the binding list while this form is active and
        /// the cursor is over it, whichever control has focus. Returning true consumes the message
        /// so the focused control does not scroll as well.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            const int MouseWheelMessage = 0x020A;
            if (m.Msg != MouseWheelMessage || bindingList == null || Form.ActiveForm != this)
            {
                return false;
            }
            if (!bindingList.RectangleToScreen(bindingList.ClientRectangle).Contains(Cursor.Position))
            {
                return false;
            }
            // The wheel delta is the signed high word of wParam. For example, 0xFF880000 gives
            // 0xFF88, which is -120, one notch towards the user.
            int delta = (short)((long)m.WParam >> 16 & 0xFFFF);
            bindingList.ScrollByWheel(delta);
            return true;
        }

        /// <summary>
        /// The handle exists only from here on, so raw mouse registration and the dark title bar
        /// are applied here.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            NativeMethods.RegisterRawMouse(Handle);
            NativeMethods.SetImmersiveDarkMode(Handle, ThemeManager.CurrentPalette.IsDark);
        }

        /// <summary>
        /// Feeds raw mouse input (0x00FF) to the monitor as relative movement and wheel steps.
        /// During key capture a wheel step binds 4097 for a positive direction and 4098 for a
        /// negative one. The message is always passed on to the base class.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int RawInputMessage = 0x00FF;
            int deltaX, deltaY, wheel;
            if (m.Msg == RawInputMessage && NativeMethods.ReadRawInputPosition(m.LParam, out deltaX, out deltaY, out wheel))
            {
                monitor?.AddPending(deltaX, deltaY);
                if (wheel != 0)
                {
                    monitor?.AddWheel(wheel);
                    if (captureChannel.HasValue && captureSlot != 2)
                    {
                        Channel channel = captureChannel.Value;
                        int slot = captureSlot;
                        CancelCapture();
                        AssignKey(channel, slot, wheel > 0 ? 4097 : 4098);
                    }
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Copies the settings file and profile files from an older data folder into the new one.
        /// It runs only when the new folder does not exist yet and the old one does. Files are
        /// copied without overwriting, the old folder is left as it is, and errors end the copy
        /// silently.
        /// </summary>
        private static void MigrateDataFolder(string source, string target)
        {
            try
            {
                if (Directory.Exists(target) || !Directory.Exists(source))
                {
                    return;
                }
                Directory.CreateDirectory(target);
                string settingsFile = Path.Combine(source, StringTable.GetText334());
                if (File.Exists(settingsFile))
                {
                    File.Copy(settingsFile, Path.Combine(target, StringTable.GetText334()));
                }
                string profilesFolder = Path.Combine(source, StringTable.GetText335());
                if (Directory.Exists(profilesFolder))
                {
                    string targetProfiles = Path.Combine(target, StringTable.GetText335());
                    Directory.CreateDirectory(targetProfiles);
                    foreach (string file in Directory.GetFiles(profilesFolder, StringTable.CachedString425()))
                    {
                        File.Copy(file, Path.Combine(targetProfiles, Path.GetFileName(file)), false);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the parsed settings file, or new defaults when the file is missing or cannot be
        /// read or parsed.
        /// </summary>
        private static Settings LoadSettings(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    return Settings.Parse(File.ReadAllText(path));
                }
            }
            catch (Exception)
            {
            }
            return Settings.Create();
        }

        /// <summary>
        /// Hands config to the monitor first, then writes it to disk. A write failure is ignored,
        /// so the monitor still runs with the new values even when they were not saved.
        /// </summary>
        private void SaveSettings()
        {
            monitor?.SetInput(config);
            try
            {
                Directory.CreateDirectory(appDir);
                File.WriteAllText(configPath, config.Serialize());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// With close-to-tray on, a user-initiated close that did not come from the tray's exit
        /// item is cancelled and the window is hidden. Otherwise resources are released in order:
        /// tray icon, second-instance wait, overlays, wheel filter, poll timer, a final save,
        /// monitor, remote host and controller.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (config.EnableGlow && !exitRequested && e.CloseReason == CloseReason.UserClosing && trayIcon != null)
            {
                e.Cancel = true;
                CancelCapture();
                Hide();
                if (!closeHintShown)
                {
                    closeHintShown = true;
                    trayIcon.ShowBalloonTip(5000, StringTable.CachedString696(), StringTable.CachedString697(), ToolTipIcon.Info);
                }
                return;
            }
            try
            {
                if (trayIcon != null)
                {
                    trayIcon.Visible = false;
                    trayIcon.Dispose();
                }
            }
            catch (Exception)
            {
            }
            try
            {
                // Unregistering the wait before disposing the event stops the thread pool from
                // waiting on a disposed handle.
                showWaitHandle?.Unregister(null);
                showEvent?.Dispose();
            }
            catch (Exception)
            {
            }
            try
            {
                infoPopup?.Close();
                fadeToast?.Close();
            }
            catch (Exception)
            {
            }
            Application.RemoveMessageFilter(this);
            // Stopping the timer before the monitor is disposed keeps any later tick from reading
            // a disposed monitor.
            pollTimer.Stop();
            SaveSettings();
            monitor.Dispose();
            try
            {
                webHost?.Stop();
            }
            catch (Exception)
            {
            }
            try
            {
                controller?.Dispose();
            }
            catch (Exception)
            {
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Periodic check that stops asking once a newer version has been found.
        /// </summary>
        private void OnUpdateTimerTick(object sender, EventArgs e)
        {
            if (availableVersion == null)
            {
                CheckForUpdates(false);
            }
        }

        private void OnPollTimerTick(object sender, EventArgs e)
        {
            UpdateLiveState();
        }

        private void OnProfileHeaderClicked(object sender, EventArgs e)
        {
            ShowProfileMenu();
        }

        private void OnThemeClicked(object sender, EventArgs e)
        {
            ToggleTheme();
        }

        private void OnNewProfileClicked(object sender, EventArgs e)
        {
            SaveProfileAs();
        }

        private void OnSaveProfileClicked(object sender, EventArgs e)
        {
            SaveProfile();
        }

        private void OnDeleteProfileClicked(object sender, EventArgs e)
        {
            DeleteProfile();
        }

        /// <summary>
        /// Left click on the status bar toggles the monitor's enabled flag. The forced refresh
        /// repaints even though the flag is not part of the cache comparison result.
        /// </summary>
        private void OnStatusClicked(object sender, EventArgs e)
        {
            monitor.isEnabled = !monitor.isEnabled;
            RefreshStatus(true);
        }

        private void OnStatusRightClicked(object sender, EventArgs e)
        {
            LaunchShortcut();
        }

        private void OnUpdateActionClicked(object sender, EventArgs e)
        {
            if (availableVersion != null)
            {
                OpenDownloadPage();
                return;
            }
            CheckForUpdates(true);
        }

        /// <summary>
        /// Keeps the binding list's hover in step with the car panel. Stage.Option0 clears the
        /// hover.
        /// </summary>
        private void OnCarPartHovered(Stage part)
        {
            activePart = part;
            bindingList.SetHoveredItem(part != Stage.Option0 ? CarPanel.ToControlKind(part) : (Channel?)null);
        }

        private void OnCarPartClicked(Stage part)
        {
            bindingList.RevealItem(CarPanel.ToControlKind(part));
        }

        private void OnInstallDriverClicked(object sender, EventArgs e)
        {
            InstallDriver();
        }

        private void OnRetryDriverClicked(object sender, EventArgs e)
        {
            ConnectController();
        }

        /// <summary>
        /// Tells the monitor, stores the state in config.EnableSecondary and updates
        /// lastLeftToggled, so UpdateLiveState does not toast for a change the user made here.
        /// </summary>
        private void OnPrimaryToggled(object sender, EventArgs e)
        {
            monitor.SetLeft(primaryToggle.IsOn);
            config.EnableSecondary = primaryToggle.IsOn;
            lastLeftToggled = primaryToggle.IsOn;
            SyncToggles();
            SaveSettings();
        }

        /// <summary>
        /// The right toggle goes to the monitor only and is not written to config.
        /// </summary>
        private void OnSecondaryToggled(object sender, EventArgs e)
        {
            monitor.SetRight(secondaryToggle.IsOn);
            lastRightToggled = secondaryToggle.IsOn;
            SyncToggles();
        }

        private void OnTertiaryToggled(object sender, EventArgs e)
        {
            config.EnableTertiary = tertiaryToggle.IsOn;
            SaveSettings();
        }

        private void OnMarkersToggled(object sender, EventArgs e)
        {
            config.ShowMarkers = markersToggle.IsOn;
            SaveSettings();
        }

        private void OnPointsToggled(object sender, EventArgs e)
        {
            config.ShowPoints = pointsToggle.IsOn;
            SaveSettings();
        }

        private void OnZoomChanged(object sender, EventArgs e)
        {
            config.ZoomPercent = zoomSlider.Value;
            SaveSettings();
        }

        private void OnLineWidthChanged(object sender, EventArgs e)
        {
            config.LineWidth = lineWidthSlider.Value;
            SaveSettings();
        }

        private void OnPointSizeChanged(object sender, EventArgs e)
        {
            config.PointSize = pointSizeSlider.Value;
            SaveSettings();
        }

        private void OnSectionChanged(object sender, EventArgs e)
        {
            UpdateSectionVisibility();
        }

        private void OnPresetClicked(object sender, EventArgs e)
        {
            PickPreset();
        }

        /// <summary>
        /// Without valid bounds the switch cannot turn on. It is reset silently and the preset
        /// picker opens instead.
        /// </summary>
        private void OnDebugMarksToggled(object sender, EventArgs e)
        {
            if (!config.HasValidBounds())
            {
                debugMarksToggle.SetStateSilently(false);
                PickPreset();
                return;
            }
            config.ShowDebugMarks = debugMarksToggle.IsOn;
            SaveSettings();
            RefreshOverrides();
            ShowToast(debugMarksToggle.IsOn ? config.IsAlternateLayout() ? StringTable.CachedString700() : StringTable.CachedString699() : StringTable.CachedString698());
        }

        private void OnSmoothingToggled(object sender, EventArgs e)
        {
            config.EnableSmoothing = smoothingToggle.IsOn;
            SaveSettings();
            RefreshOverrides();
        }

        private void OnHoldTimeChanged(object sender, EventArgs e)
        {
            config.HoldTime = holdTimeSlider.Value;
            SaveSettings();
        }

        private void OnFadeTimeChanged(object sender, EventArgs e)
        {
            config.FadeTime = fadeTimeSlider.Value;
            SaveSettings();
        }

        private void OnSpacingChanged(object sender, EventArgs e)
        {
            config.Spacing = spacingSlider.Value;
            SaveSettings();
        }

        private void OnThresholdChanged(object sender, EventArgs e)
        {
            config.Threshold = thresholdSlider.Value;
            SaveSettings();
        }

        private void OnMarginChanged(object sender, EventArgs e)
        {
            config.Margin = marginSlider.Value;
            SaveSettings();
        }

        private void OnToleranceChanged(object sender, EventArgs e)
        {
            config.Tolerance = toleranceSlider.Value;
            SaveSettings();
        }

        /// <summary>
        /// Setting lastAltToggled together with the monitor flag keeps UpdateOverlays from treating
        /// this as a hotkey change and saving it a second time.
        /// </summary>
        private void OnFilterToggled(object sender, EventArgs e)
        {
            bool on = filterToggle.IsOn;
            lastAltToggled = on;
            config.EnableFilter = monitor.altToggled = on;
            SaveSettings();
            ShowToast(filterToggle.IsOn ? StringTable.CachedString702() : StringTable.CachedString701());
        }

        private void OnQualityChanged(object sender, EventArgs e)
        {
            config.Quality = qualityRow.Segments.SelectedIndex;
            SaveSettings();
            ShowToast(StringTable.CachedString703() + QualityLabel(config.Quality) + StringTable.GetText153());
        }

        private void OnOverlayToggled(object sender, EventArgs e)
        {
            config.ShowOverlay = overlayToggle.IsOn;
            SaveSettings();
        }

        private void OnBrowseShortcutClicked(object sender, EventArgs e)
        {
            BrowseShortcut();
        }

        /// <summary>
        /// The setting stored here is what OnFormClosing checks to decide between hiding to the
        /// tray and exiting.
        /// </summary>
        private void OnTrayToggled(object sender, EventArgs e)
        {
            config.EnableGlow = trayToggle.IsOn;
            SaveSettings();
        }

        private void OnShadowToggled(object sender, EventArgs e)
        {
            config.EnableShadow = shadowToggle.IsOn;
            SaveSettings();
        }

        private void OnScaleChanged(object sender, EventArgs e)
        {
            config.Scale = scaleSlider.Value;
            SaveSettings();
        }

        private void OnMaxScaleChanged(object sender, EventArgs e)
        {
            config.MaxScale = maxScaleSlider.Value;
            SaveSettings();
        }

        private void OnHintsToggled(object sender, EventArgs e)
        {
            config.EnableHints = hintsToggle.IsOn;
            SaveSettings();
            ShowToast(hintsToggle.IsOn ? StringTable.CachedString705() : StringTable.CachedString704());
        }

        private void OnUpdateRowClicked(object sender, EventArgs e)
        {
            if (availableVersion != null)
            {
                OpenDownloadPage();
                return;
            }
            CheckForUpdates(true);
        }

        private void OnRemoteToggled(object sender, EventArgs e)
        {
            SetRemoteEnabled(remoteToggle.IsOn);
        }

        private void OnRegenerateTokenClicked(object sender, EventArgs e)
        {
            RegenerateRemoteToken();
        }

        /// <summary>
        /// Highlights the car part that belongs to the hovered binding row. No row clears the
        /// highlight.
        /// </summary>
        private void OnBindingHoverChanged(Channel? channel)
        {
            carPanel.SetActivePart(channel.HasValue ? CarPanel.ToPanelPart(channel.Value) : Stage.Option0);
        }

        private void OnRevertClicked(object sender, EventArgs e)
        {
            RevertProfile();
        }

        private void OnSaveFooterClicked(object sender, EventArgs e)
        {
            SaveProfile();
        }

        private void OnDataFolderClicked(object sender, EventArgs e)
        {
            ShowDataFolderHelp();
        }

        private void OnHelpClicked(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Forwards the controller's rumble motor values to the remote client, if a host exists.
        /// </summary>
        private void OnRumble(byte largeMotor, byte smallMotor)
        {
            webHost?.SetRumble(largeMotor, smallMotor);
        }

        /// <summary>
        /// Process.Exited is raised on a thread-pool thread when no SynchronizingObject is set, so
        /// the retry is posted to the UI thread. A failure to post, for example after the form is
        /// gone, is ignored.
        /// </summary>
        private void OnInstallerExited(object sender, EventArgs e)
        {
            try
            {
                BeginInvoke(new Action(RetryAfterInstall));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Thread-pool callback of the second-instance event. The window is shown through
        /// BeginInvoke on the UI thread.
        /// </summary>
        private void OnShowRequested(object state, bool timedOut)
        {
            try
            {
                BeginInvoke(new Action(ShowFromTray));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Converts design units to pixels using the scale chosen in the constructor.
        /// </summary>
        internal static int S(float value)
        {
            return GraphicsHelper.RoundToPixels(value);
        }

        /// <summary>
        /// Places a control to the left of the running right edge, then moves that edge further
        /// left by the gap. For example, at scale 1 with Right = 1176, a 46-wide button goes at x =
        /// 1130 and the edge becomes 1121.
        /// </summary>
        private static void PlaceFromRight(Control control, float width, ref LayoutMetrics metrics)
        {
            metrics.Right = metrics.Right - S(width);
            control.Bounds = new Rectangle(metrics.Right, metrics.Top, S(width), metrics.Height);
            metrics.Right = metrics.Right - metrics.Gap;
        }

        /// <summary>
        /// Centres sliders and then trailing rows vertically in the right column. Slider rows are
        /// 42 units high when there are more than three sliders or more than one trailing control,
        /// otherwise 48. For example, two sliders and one switch at scale 1 need 48 × 2 + 34.5
        /// units.
        /// </summary>
        private static void StackSliders(Slider[] sliders, Control[] after, ref LayoutMetrics metrics)
        {
            int rowHeight = S(sliders.Length > 3 || after.Length > 1 ? 42 : 48);
            int total = rowHeight * sliders.Length + after.Length * metrics.RowHeight;
            int y = metrics.Content.Y + (metrics.Content.Height - total) / 2;
            foreach (Slider slider in sliders)
            {
                slider.Bounds = new Rectangle(metrics.Content.X + metrics.HalfWidth + metrics.Inset, y, metrics.HalfWidth - metrics.Inset * 2, rowHeight);
                y += rowHeight;
            }
            foreach (Control control in after)
            {
                control.Bounds = new Rectangle(metrics.Content.X + metrics.HalfWidth + metrics.Inset, y, metrics.HalfWidth - metrics.Inset * 2, metrics.RowHeight);
                y += metrics.RowHeight;
            }
        }

        /// <summary>
        /// Pairs a parsed user profile with the file it was read from, so saving and deleting reach
        /// the right path.
        /// </summary>
        private sealed class ProfileEntry
        {
            public KeyProfile Profile;
            public string FilePath;
        }

        /// <summary>
        /// Running layout state passed by reference through LayoutControls and its helpers. Right
        /// advances as header buttons are placed, and the other fields describe the current
        /// settings section.
        /// </summary>
        private struct LayoutMetrics
        {
            public int Right;
            public int Top;
            public int Height;
            public int Gap;
            public int RowHeight;
            public Rectangle Content;
            public int HalfWidth;
            public int Inset;
        }
    }
}
