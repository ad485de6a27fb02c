/*
 * A borderless modal wizard that binds a joystick's axes to profile slots. The user picks a
 * device, picks a kind if the device's kind cannot be resolved, and holds the controls at rest
 * while samples are collected. Then, for each step, the user moves one control until the largest
 * deviation from that rest baseline has held long enough. A 30 ms timer drives Poll, which feeds
 * calibration samples or the Tracker depending on the current stage. SetStage resets the per-stage
 * state and resyncs the buttons, and ShowPicker returns the filled Profile only when the Review
 * stage is confirmed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Localization;
namespace App.Controls
{
    /// <summary>
    /// Every flow change goes through SetStage, which owns the stage, the detection reset and the
    /// button visibility, so other code should change stage only through it.
    /// </summary>
    internal sealed class PickerDialog : Form
    {
        /// <summary>
        /// Private so that callers must go through ShowPicker, which supplies the shade and
        /// positioning.
        /// </summary>
        private PickerDialog()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            KeyPreview = true;
            DoubleBuffered = true;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = ThemeManager.CurrentPalette.Surface;
            // The shadow offset and the border width are fixed at construction in device pixels,
            // and the border is never thinner than 3 pixels.
            _shadowSize = GraphicsHelper.RoundToPixels(10f);
            _borderWidth = Math.Max(3, GraphicsHelper.RoundToPixels(4f));
            // The form is the card size plus the shadow offset on both axes, leaving room for the
            // offset shadow drawn in OnPaint.
            Size = new Size(GraphicsHelper.RoundToPixels(DialogWidth) + _shadowSize, GraphicsHelper.RoundToPixels(DialogHeight) + _shadowSize);
            // The window region is the union of the card rectangle at the origin and the same-size
            // rectangle shifted by the shadow offset. Corners outside both stay transparent, so
            // the shadow appears only along the right and bottom edges.
            Region shape = new Region(new Rectangle(0, 0, Width - _shadowSize, Height - _shadowSize));
            shape.Union(new Rectangle(_shadowSize, _shadowSize, Width - _shadowSize, Height - _shadowSize));
            Region = shape;
            _nextButton = new TextButton();
            _nextButton.Style = Phase.Option10;
            _nextButton.Text = StringTable.LoadString836();
            _nextButton.ShowMarker = true;
            // Accent colours are lambdas, so the buttons read the palette current at paint time
            // rather than the palette at construction.
            _nextButton.AccentColor = () => ThemeManager.CurrentPalette.Surface;
            _nextButton.AddActivated(OnNextClicked);
            _backButton = new TextButton
            {
                Style = Phase.Option9,
                Text = StringTable.CachedString458()
            };
            _backButton.AccentColor = () => ThemeManager.CurrentPalette.Surface;
            _backButton.AddActivated(OnBackClicked);
            _skipButton = new TextButton
            {
                Style = Phase.Option9,
                Text = StringTable.LoadString837()
            };
            _skipButton.AccentColor = () => ThemeManager.CurrentPalette.Surface;
            // These buttons start hidden, and UpdateButtons decides which ones to show for each
            // stage.
            _skipButton.Visible = false;
            _skipButton.AddActivated(OnSkipClicked);
            _refreshButton = new TextButton
            {
                Style = Phase.Option9,
                Text = StringTable.LoadString838()
            };
            _refreshButton.AccentColor = () => ThemeManager.CurrentPalette.Surface;
            _refreshButton.Visible = false;
            _refreshButton.AddActivated(OnRefreshClicked);
            _standardButton = new TextButton
            {
                Style = Phase.Option9,
                Text = StringTable.CachedString500()
            };
            _standardButton.AccentColor = () => ThemeManager.CurrentPalette.Surface;
            _standardButton.Visible = false;
            _standardButton.AddActivated(OnStandardClicked);
            _extendedButton = new TextButton
            {
                Style = Phase.Option9,
                Text = StringTable.LoadString839()
            };
            _extendedButton.AccentColor = () => ThemeManager.CurrentPalette.Surface;
            _extendedButton.Visible = false;
            _extendedButton.AddActivated(OnExtendedClicked);
            Controls.AddRange(new Control[]
            {
                _nextButton,
                _backButton,
                _skipButton,
                _refreshButton,
                _standardButton,
                _extendedButton
            });
            // Bottom row: each button sits one inset above the card's bottom edge. Next is
            // right-aligned, Skip sits 10 units to its left, and Back is at the left inset.
            int buttonHeight = GraphicsHelper.RoundToPixels(42f);
            int buttonTop = (int)(CardBounds.Height - Inset - buttonHeight);
            _nextButton.Bounds = new Rectangle((int)(CardBounds.Right - Inset - GraphicsHelper.RoundToPixels(150f)), buttonTop, GraphicsHelper.RoundToPixels(150f), buttonHeight);
            _skipButton.Bounds = new Rectangle(_nextButton.Left - GraphicsHelper.RoundToPixels(10f) - GraphicsHelper.RoundToPixels(110f), buttonTop, GraphicsHelper.RoundToPixels(110f), buttonHeight);
            _backButton.Bounds = new Rectangle((int)Inset, buttonTop, GraphicsHelper.RoundToPixels(130f), buttonHeight);
            RectangleF panel = PanelBounds;
            // This is the refresh button's default position, 60 units above the panel bottom,
            // which matches the empty-list case. UpdateButtons moves it below the device list
            // whenever the stage is ChooseDevice.
            _refreshButton.Bounds = new Rectangle((int)(panel.X + (panel.Width - GraphicsHelper.RoundToPixels(180f)) / 2f), (int)(panel.Y + panel.Height - GraphicsHelper.RoundToPixels(60f)), GraphicsHelper.RoundToPixels(180f), GraphicsHelper.RoundToPixels(40f));
            // The two kind buttons split the panel width after 42 units of spacing: a 14 left
            // margin, a 14 gap and a 14 right margin. For example, with a 544-unit panel each
            // button is (544 - 42) / 2 = 251 wide.
            int kindWidth = (int)((panel.Width - GraphicsHelper.ScaleValue(42f)) / 2f);
            _standardButton.Bounds = new Rectangle((int)(panel.X + GraphicsHelper.ScaleValue(14f)), (int)(panel.Y + GraphicsHelper.ScaleValue(60f)), kindWidth, GraphicsHelper.RoundToPixels(64f));
            _extendedButton.Bounds = new Rectangle(_standardButton.Right + GraphicsHelper.RoundToPixels(14f), _standardButton.Top, kindWidth, GraphicsHelper.RoundToPixels(64f));
            _pollTimer.Tick += OnPollTick;
            // Device buttons must exist before SetStage runs, because UpdateButtons toggles and
            // positions them. The timer starts last so that no tick arrives before the first stage
            // is set.
            RefreshDevices();
            SetStage(DialogStage.ChooseDevice);
            _pollTimer.Start();
        }
        /// <summary>
        /// Shows a shade over the owner, then shows the picker modally on top of the shade. It
        /// returns the built profile on OK, or null on cancel, Escape or Back.
        /// </summary>
        public static Profile ShowPicker(Form owner)
        {
            using (ShadeForm shade = new ShadeForm(owner))
            {
                using (PickerDialog dialog = new PickerDialog())
                {
                    shade.Show(owner);
                    Rectangle ownerArea = owner.RectangleToScreen(owner.ClientRectangle);
                    dialog.StartPosition = FormStartPosition.Manual;
                    // The dialog is centred horizontally over the owner's client area. Vertically
                    // it is centred but kept at least 20 scaled pixels below the client top, so a
                    // short owner cannot push it above that line.
                    dialog.Location = new Point(ownerArea.X + (ownerArea.Width - dialog.Width) / 2, ownerArea.Y + Math.Max(GraphicsHelper.RoundToPixels(20f), (ownerArea.Height - dialog.Height) / 2));
                    DialogResult result = dialog.ShowDialog(shade);
                    // The shade is closed and the owner reactivated before returning, so focus
                    // goes back to the owner and not to a closed form.
                    shade.Close();
                    owner.Activate();
                    return (result == DialogResult.OK) ? dialog._profile : null;
                }
            }
        }
        /// <summary>
        /// Indexes into _steps. This is only valid while _stepIndex is inside the array, which
        /// NextStep ensures by switching to Review at the end.
        /// </summary>
        private WizardStep CurrentStep
        {
            get
            {
                return _steps[_stepIndex];
            }
        }
        private RectangleF CardBounds
        {
            get
            {
                return new RectangleF(0f, 0f, Width - _shadowSize, Height - _shadowSize);
            }
        }
        private float Inset
        {
            get
            {
                return GraphicsHelper.ScaleValue(28f);
            }
        }
        /// <summary>
        /// The central content panel sits at a fixed 196 scaled units from the top with a fixed
        /// height, between the text block and the bottom button row.
        /// </summary>
        private RectangleF PanelBounds
        {
            get
            {
                return new RectangleF(Inset, GraphicsHelper.ScaleValue(196f), CardBounds.Width - Inset * 2f, GraphicsHelper.ScaleValue(220f));
            }
        }
        /// <summary>
        /// True once the Extended kind has been chosen. The same test selects ExtendedSteps in
        /// SelectKind.
        /// </summary>
        private bool IsExtended
        {
            get
            {
                return _profile.Kind == Status.Option2;
            }
        }
        private readonly TextButton _nextButton;
        private readonly TextButton _backButton;
        private readonly TextButton _skipButton;
        private readonly TextButton _refreshButton;
        private readonly TextButton _standardButton;
        private readonly TextButton _extendedButton;
        /// <summary>
        /// Starts with the standard step list, so StepNumber and TotalSteps have a valid length
        /// before any kind is chosen.
        /// </summary>
        private WizardStep[] _steps = StandardSteps;
        private List<JoystickInfo> _devices = new List<JoystickInfo>();
        /// <summary>
        /// Sliding window of the most recent readings taken during calibration, averaged into the
        /// baseline.
        /// </summary>
        private readonly List<JoystickState> _samples = new List<JoystickState>();
        /// <summary>
        /// -1 means no axis is detected. Any value 0 or above is the axis index the tracker
        /// currently reports.
        /// </summary>
        private int _detectedAxis = -1;
        private Profile _profile = new Profile();
        private readonly List<TextButton> _deviceButtons = new List<TextButton>();
        private readonly int _shadowSize;
        private readonly int _borderWidth;
        /// <summary>
        /// 30 ms poll interval. Combined with the 20-sample window this gives about 600 ms of
        /// calibration history.
        /// </summary>
        private readonly Timer _pollTimer = new Timer
        {
            Interval = 30
        };
        /// <summary>
        /// Rebuilds the device list from scratch, disposing the previous buttons first so that
        /// repeated refreshes do not leak controls.
        /// </summary>
        private void RefreshDevices()
        {
            foreach (TextButton deviceButton in _deviceButtons)
            {
                Controls.Remove(deviceButton);
                deviceButton.Dispose();
            }
            _deviceButtons.Clear();
            // If enumeration throws, the device list becomes empty, and the stage then shows the
            // no-devices message instead of failing.
            try
            {
                _devices = Joystick.GetDevices();
            }
            catch (Exception)
            {
                _devices = new List<JoystickInfo>();
            }
            RectangleF panel = PanelBounds;
            float top = panel.Y + GraphicsHelper.ScaleValue(14f);
            // At most four devices get buttons, stacked 50 scaled units apart, which fits inside
            // the panel height. Further devices are not shown.
            foreach (JoystickInfo row in _devices.Take(4))
            {
                TextButton deviceButton = new TextButton
                {
                    Style = Phase.Option9,
                    Text = row.ProductName
                };
                deviceButton.AccentColor = () => ThemeManager.CurrentPalette.Surface;
                deviceButton.Bounds = new Rectangle((int)(panel.X + GraphicsHelper.ScaleValue(14f)), (int)top, (int)(panel.Width - GraphicsHelper.ScaleValue(28f)), GraphicsHelper.RoundToPixels(42f));
                // Each lambda captures its own row variable from the foreach, so each button
                // selects the device it was created for.
                deviceButton.AddActivated(delegate(object sender, EventArgs e)
                {
                    SelectDevice(row);
                });
                _deviceButtons.Add(deviceButton);
                Controls.Add(deviceButton);
                top += GraphicsHelper.ScaleValue(50f);
            }
            // Visibility and the refresh-button position depend on the new device count, so
            // buttons are resynced here.
            UpdateButtons();
            Invalidate();
        }
        /// <summary>
        /// Stores the device, then asks StatTables for its kind. An unresolved kind (Option0) sends
        /// the user to ChooseKind; otherwise the chooser is skipped.
        /// </summary>
        private void SelectDevice(JoystickInfo device)
        {
            _device = device;
            Status kind = StatTables.ResolveKind(device.ManufacturerId, device.ProductId);
            if (kind == Status.Option0)
            {
                SetStage(DialogStage.ChooseKind);
                return;
            }
            SelectKind(kind);
        }
        /// <summary>
        /// Starts a fresh profile of the given kind and picks the matching step list. Any bindings
        /// from an earlier pass are discarded.
        /// </summary>
        private void SelectKind(Status kind)
        {
            _profile = new Profile
            {
                Kind = kind
            };
            _steps = ((kind == Status.Option2) ? ExtendedSteps : StandardSteps);
            SetStage(DialogStage.Calibrate);
        }
        /// <summary>
        /// Used by Back on the Review page. It keeps the chosen kind and device but clears every
        /// binding and returns to calibration.
        /// </summary>
        private void Restart()
        {
            Status kind = _profile.Kind;
            _profile = new Profile
            {
                Kind = kind
            };
            SetStage(DialogStage.Calibrate);
        }
        /// <summary>
        /// Every stage change clears the detection and the sample window, so nothing from the
        /// previous stage can carry over into the next one.
        /// </summary>
        private void SetStage(DialogStage stage)
        {
            _stage = stage;
            _detectedAxis = -1;
            _samples.Clear();
            if (stage == DialogStage.Calibrate)
            {
                _stepIndex = 0;
            }
            // Assign is entered once per step, so a new Tracker is built for each step using the
            // bindings made so far.
            if (stage == DialogStage.Assign)
            {
                StartTracking();
            }
            UpdateButtons();
            Invalidate();
        }
        /// <summary>
        /// Collects the axes already bound, the range of each of the six axes, the baseline and the
        /// presence flags, and builds a Tracker from them. The Tracker receives the list of bound
        /// axes. This needs _device and _baseline to be set, which Advance does before entering
        /// Assign.
        /// </summary>
        private void StartTracking()
        {
            // Slot arrays hold the axis index at position 0, as written in Advance.
            List<int> usedAxes = _profile.Slots.Values.Select(x => x[0]).ToList();
            int[] ranges = new int[6];
            for (int i = 0; i < 6; i++)
            {
                ranges[i] = _device.GetAxisRange(i);
            }
            _tracker = new Tracker(_baseline, ranges, _device.AxisPresent, usedAxes);
            _detectedAxis = -1;
        }
        /// <summary>
        /// Moves to the next step, or to Review after the last one. Skip also uses this, so a
        /// skipped step leaves its slot unset.
        /// </summary>
        private void NextStep()
        {
            _stepIndex++;
            if (_stepIndex >= _steps.Length)
            {
                SetStage(DialogStage.Review);
                return;
            }
            SetStage(DialogStage.Assign);
        }
        /// <summary>
        /// Skipping is allowed only while assigning and only for steps Option3 and Option6 to
        /// Option9. DrawSummary shows these as unset when they are missing.
        /// </summary>
        private bool CanSkip
        {
            get
            {
                return _stage == DialogStage.Assign && (CurrentStep == WizardStep.Option3 || CurrentStep == WizardStep.Option6 || CurrentStep == WizardStep.Option7 || CurrentStep == WizardStep.Option8 || CurrentStep == WizardStep.Option9);
            }
        }
        /// <summary>
        /// Derives every button's visibility, text and enabled state from the stage and the
        /// detection state. It must run after any change to either.
        /// </summary>
        private void UpdateButtons()
        {
            foreach (TextButton deviceButton in _deviceButtons)
            {
                deviceButton.Visible = (_stage == DialogStage.ChooseDevice);
            }
            _refreshButton.Visible = (_stage == DialogStage.ChooseDevice);
            _standardButton.Visible = _extendedButton.Visible = _stage == DialogStage.ChooseKind;
            if (_stage == DialogStage.ChooseDevice)
            {
                RectangleF panel = PanelBounds;
                // Places the refresh button just under the last device button. For example, with 2
                // devices it sits at panel top + 14 + 50 × 2 + 6. With no devices it sits 60 units
                // above the panel bottom instead.
                float top = (_devices.Count == 0) ? (panel.Y + panel.Height - GraphicsHelper.ScaleValue(60f)) : (panel.Y + GraphicsHelper.ScaleValue(14f) + GraphicsHelper.ScaleValue(50f) * Math.Min(4, _devices.Count) + GraphicsHelper.ScaleValue(6f));
                _refreshButton.Top = (int)top;
            }
            _skipButton.Visible = CanSkip;
            _nextButton.Visible = (_stage == DialogStage.Calibrate || _stage == DialogStage.Assign || _stage == DialogStage.Review);
            _nextButton.Text = ((_stage == DialogStage.Review) ? StringTable.LoadString840() : StringTable.LoadString836());
            _nextButton.ShowMarker = _stage != DialogStage.Review;
            // While assigning, Next stays disabled until an axis has been detected, so the user
            // cannot confirm an empty binding.
            _nextButton.Enabled = (_stage == DialogStage.Calibrate || _stage == DialogStage.Review || _detectedAxis >= 0);
            _backButton.Text = ((_stage == DialogStage.Review) ? StringTable.LoadString841() : StringTable.CachedString458());
        }
        /// <summary>
        /// Returns the per-step thresholds. The minimum goes to FindLargestDeviation, and the
        /// required value must be reached before auto-advance. Option0 uses the smallest pair,
        /// Option4 to Option7 a middle pair, and every other step 0.35 and 0.6.
        /// </summary>
        private void GetThresholds(out float minimum, out float required)
        {
            WizardStep step = CurrentStep;
            if (step == WizardStep.Option0)
            {
                minimum = 0.06f;
                required = 0.08f;
                return;
            }
            if (step == WizardStep.Option4 || step == WizardStep.Option5 || step == WizardStep.Option6 || step == WizardStep.Option7)
            {
                minimum = 0.25f;
                required = 0.38f;
                return;
            }
            minimum = 0.35f;
            required = 0.6f;
        }
        /// <summary>
        /// Runs on every timer tick. It does nothing until a device is chosen, and a failed read
        /// stores a default state so the live view can show the device as unavailable.
        /// </summary>
        private void Poll()
        {
            if (_device == null)
            {
                return;
            }
            JoystickState state;
            if (!Joystick.TryGetState(_device.Id, out state))
            {
                _state = default(JoystickState);
                Invalidate();
                return;
            }
            _state = state;
            if (_stage == DialogStage.Calibrate)
            {
                _samples.Add(state);
                // Keeps only the newest 20 readings by dropping the oldest one.
                if (_samples.Count > 20)
                {
                    _samples.RemoveAt(0);
                }
            }
            if (_stage == DialogStage.Assign && _tracker != null)
            {
                _tracker.Observe(state);
                GetThresholds(out var minimum, out var required);
                int axis = _tracker.FindLargestDeviation(state, minimum, out _deviation, out _detectedDirection);
                // The timestamp is reset whenever the detected axis changes, including back to -1.
                // The 800 ms hold below therefore measures how long the same axis has stayed on
                // top.
                if (axis != _detectedAxis)
                {
                    _detectedAxis = axis;
                    _detectedAt = DateTime.Now;
                    UpdateButtons();
                }
                // Auto-advance needs the same axis to lead for more than 800 ms and the deviation
                // to reach the step's required threshold. For example, at step Option0, a
                // deviation of 0.07 enables Next but never advances by itself.
                if (_detectedAxis >= 0 && (DateTime.Now - _detectedAt).TotalMilliseconds > 800.0 && _deviation >= required)
                {
                    Advance();
                }
            }
            Invalidate();
        }
        /// <summary>
        /// Shared by Next, Enter and the poll's auto-advance. Its action depends on the stage, and
        /// it does nothing in ChooseDevice or ChooseKind.
        /// </summary>
        private void Advance()
        {
            switch (_stage)
            {
            case DialogStage.Calibrate:
            {
                // The baseline is the average of the sample window. If no reading has arrived yet,
                // the current state is used instead.
                _baseline = ((_samples.Count > 0) ? Average(_samples) : _state);
                _stepIndex = 0;
                SetStage(DialogStage.Assign);
                break;
            }
            case DialogStage.Assign:
                if (_detectedAxis >= 0)
                {
                    WizardStep step = CurrentStep;
                    // A slot stores three values: the axis index, that axis's baseline value and
                    // the detected direction.
                    _profile.Slots[step] = new int[]
                    {
                        _detectedAxis,
                        _baseline.GetAxis(_detectedAxis),
                        _detectedDirection
                    };
                    NextStep();
                }
                break;
            case DialogStage.Review:
                // The chosen device is attached to the profile before the OK result that
                // ShowPicker checks.
                _profile.Context = _device;
                DialogResult = DialogResult.OK;
                Close();
                break;
            }
        }
        /// <summary>
        /// Copies the newest sample and then overwrites each of the six axes with the integer mean
        /// across all samples. For example, readings 100, 102 and 105 give 307 / 3 = 102, because
        /// the division truncates. Requires a non-empty list, since it indexes the last element and
        /// divides by the count.
        /// </summary>
        private static JoystickState Average(List<JoystickState> samples)
        {
            JoystickState result = samples[samples.Count - 1];
            for (int i = 0; i < 6; i++)
            {
                long sum = 0L;
                foreach (JoystickState sample in samples)
                {
                    sum += sample.GetAxis(i);
                }
                result.SetAxis(i, (int)(sum / samples.Count));
            }
            return result;
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return true;
            }
            // Enter acts only when the Next button would be usable, so the keyboard follows the
            // same rules as the mouse.
            if (keyData == Keys.Return && _nextButton.Visible && _nextButton.Enabled)
            {
                Advance();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
        /// <summary>
        /// Stops polling as soon as the form closes, so no tick runs against a closed dialog.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _pollTimer.Stop();
            base.OnFormClosed(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _pollTimer.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Steps without a case, including Option9, fall through to the final string.
        /// </summary>
        private static string StepName(WizardStep step)
        {
            switch (step)
            {
            case WizardStep.Option0:
                return StringTable.LoadString842();
            case WizardStep.Option1:
                return StringTable.LoadString843();
            case WizardStep.Option2:
                return StringTable.LoadString844();
            case WizardStep.Option3:
                return StringTable.LoadString845();
            case WizardStep.Option4:
                return StringTable.LoadString846();
            case WizardStep.Option5:
                return StringTable.LoadString847();
            case WizardStep.Option6:
                return StringTable.LoadString848();
            case WizardStep.Option7:
                return StringTable.LoadString849();
            case WizardStep.Option8:
                return StringTable.LoadString850();
            }
            return StringTable.LoadString851();
        }
        /// <summary>
        /// Every stage except Assign has a fixed title. Assign titles depend on the current step.
        /// </summary>
        private string GetTitle()
        {
            switch (_stage)
            {
            case DialogStage.ChooseDevice:
                return StringTable.LoadString852();
            case DialogStage.ChooseKind:
                return StringTable.LoadString853();
            case DialogStage.Calibrate:
                return StringTable.LoadString854();
            case DialogStage.Review:
                return StringTable.LoadString855();
            default:
                switch (CurrentStep)
                {
                case WizardStep.Option0:
                    return StringTable.LoadString856();
                case WizardStep.Option1:
                    return StringTable.LoadString857();
                case WizardStep.Option2:
                    return StringTable.LoadString858();
                case WizardStep.Option3:
                    return StringTable.LoadString859();
                case WizardStep.Option4:
                    return StringTable.LoadString860();
                case WizardStep.Option5:
                    return StringTable.LoadString861();
                case WizardStep.Option6:
                    return StringTable.LoadString862();
                case WizardStep.Option7:
                    return StringTable.LoadString863();
                case WizardStep.Option8:
                    return StringTable.LoadString864();
                default:
                    return StringTable.LoadString865();
                }
            }
        }
        private string GetDescription()
        {
            switch (_stage)
            {
            case DialogStage.ChooseDevice:
                // The description switches text when no device was found.
                return (_devices.Count == 0) ? StringTable.LoadString867() : StringTable.LoadString866();
            case DialogStage.ChooseKind:
                return StringTable.LoadString868();
            case DialogStage.Calibrate:
                return IsExtended ? StringTable.LoadString870() : StringTable.LoadString869();
            case DialogStage.Review:
                return IsExtended ? StringTable.LoadString872() : StringTable.LoadString871();
            default:
                switch (CurrentStep)
                {
                case WizardStep.Option0:
                    return StringTable.LoadString873();
                case WizardStep.Option1:
                    return StringTable.LoadString874();
                case WizardStep.Option2:
                    return StringTable.LoadString875();
                case WizardStep.Option3:
                    return StringTable.LoadString876();
                case WizardStep.Option4:
                    return StringTable.LoadString877();
                case WizardStep.Option5:
                    return StringTable.LoadString878();
                case WizardStep.Option6:
                    return StringTable.LoadString879();
                case WizardStep.Option7:
                    return StringTable.LoadString880();
                case WizardStep.Option8:
                    return StringTable.LoadString881();
                default:
                    return StringTable.LoadString882();
                }
            }
        }
        /// <summary>
        /// One count for device and kind selection, one for calibration, one per step and one for
        /// Review. For example, the standard 4 steps give 2 + 4 + 1 = 7.
        /// </summary>
        private int TotalSteps
        {
            get
            {
                return 2 + _steps.Length + 1;
            }
        }
        /// <summary>
        /// Device and kind selection share number 1, calibration is 2, assign steps are numbered 3
        /// onwards and Review is the last. For example, the standard list's last step (index 3) is
        /// step 6 of 7.
        /// </summary>
        private int StepNumber
        {
            get
            {
                if (_stage != DialogStage.ChooseDevice && _stage != DialogStage.ChooseKind)
                {
                    if (_stage != DialogStage.Calibrate)
                    {
                        if (_stage != DialogStage.Review)
                        {
                            return 3 + _stepIndex;
                        }
                        return TotalSteps;
                    }
                    return 2;
                }
                return 1;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            ThemePalette theme = ThemeManager.CurrentPalette;
            GraphicsHelper.EnableQualityRendering(graphics);
            RectangleF card = CardBounds;
            // The shadow rectangle is painted first and the card on top of it, so only the offset
            // strip of the shadow stays visible inside the window region.
            GraphicsHelper.FillRect(graphics, new RectangleF(_shadowSize, _shadowSize, Width - _shadowSize, Height - _shadowSize), theme.BorderAlt);
            GraphicsHelper.FillBorderedRect(graphics, card, theme.Surface, theme.SurfaceAlt, _borderWidth);
            float textWidth = card.Width - Inset * 2f;
            float y = Inset;
            // The heading uses the extended prefix only after the kind is known, then adds the
            // step number and the total.
            string heading = ((IsExtended && _stage != DialogStage.ChooseDevice && _stage != DialogStage.ChooseKind) ? StringTable.LoadString884() : StringTable.LoadString883()) + StringTable.LoadString885() + StepNumber + StringTable.LoadString886() + TotalSteps;
            GraphicsHelper.DrawSpacedText(graphics, heading.ToUpperInvariant(), FontCache.GetFont(Grade.Option6, 11f), theme.BorderAlt, Inset, y + GraphicsHelper.ScaleValue(7f), GraphicsHelper.ScaleValue(2f), false);
            y += GraphicsHelper.ScaleValue(24f);
            // Text blocks are stacked downward from the inset, and the panel below starts at a
            // fixed position whatever the description length.
            GraphicsHelper.DrawAlignedText(graphics, GetTitle().ToUpperInvariant(), FontCache.GetFont(Grade.Option0, 38f), theme.SurfaceAlt, new RectangleF(Inset, y, textWidth, GraphicsHelper.ScaleValue(36f)), Kind.Option0, false);
            y += GraphicsHelper.ScaleValue(48f);
            GraphicsHelper.DrawWrappedText(graphics, GetDescription(), FontCache.GetFont(Grade.Option3, 13f), theme.Success, new RectangleF(Inset, y, textWidth, GraphicsHelper.ScaleValue(80f)), 1.5f, false);
            RectangleF panel = PanelBounds;
            GraphicsHelper.FillBorderedRect(graphics, panel, theme.BackgroundAlt, theme.SurfaceAlt, Math.Max(1.5f, GraphicsHelper.ScaleValue(2f)));
            // In ChooseDevice the panel is mostly covered by the device buttons, so it is painted
            // only when the list is empty.
            if (_stage == DialogStage.ChooseDevice)
            {
                if (_devices.Count == 0)
                {
                    DrawMessage(graphics, panel, StringTable.LoadString887(), theme.Border);
                }
            }
            else if (_stage == DialogStage.ChooseKind)
            {
                // Safe to read _device here because ChooseKind is reached only through
                // SelectDevice.
                GraphicsHelper.DrawAlignedText(graphics, _device.ProductName.ToUpperInvariant(), FontCache.GetFont(Grade.Option1, 15f), theme.SurfaceAlt, new RectangleF(panel.X + GraphicsHelper.ScaleValue(16f), panel.Y + GraphicsHelper.ScaleValue(14f), panel.Width - GraphicsHelper.ScaleValue(32f), GraphicsHelper.ScaleValue(22f)), Kind.Option0, true);
            }
            else if (_stage == DialogStage.Review)
            {
                DrawSummary(graphics, panel);
            }
            else
            {
                DrawLiveInput(graphics, panel);
            }
        }
        /// <summary>
        /// The message is centred in the panel minus its bottom 70 units, keeping it clear of the
        /// refresh button.
        /// </summary>
        private void DrawMessage(Graphics graphics, RectangleF bounds, string message, Color color)
        {
            GraphicsHelper.DrawAlignedText(graphics, message, FontCache.GetFont(Grade.Option0, 22f), color, new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height - GraphicsHelper.ScaleValue(70f)), Kind.Option1, false);
        }
        /// <summary>
        /// Shared by Calibrate and Assign. It draws a status line, then one bar per present axis,
        /// then up to four pressed buttons.
        /// </summary>
        private void DrawLiveInput(Graphics graphics, RectangleF bounds)
        {
            ThemePalette theme = ThemeManager.CurrentPalette;
            float left = bounds.X + GraphicsHelper.ScaleValue(16f);
            float width = bounds.Width - GraphicsHelper.ScaleValue(32f);
            float y = bounds.Y + GraphicsHelper.ScaleValue(14f);
            string text;
            Color colour;
            // Status priority: no reading, then calibration, then waiting for movement, then the
            // detected axis and its step.
            if (!_state.IsValid)
            {
                text = StringTable.LoadString888();
                colour = theme.BorderAlt;
            }
            else if (_stage == DialogStage.Calibrate)
            {
                text = StringTable.LoadString889() + _device.ProductName.ToUpperInvariant();
                colour = theme.SurfaceAlt;
            }
            else if (_detectedAxis < 0)
            {
                text = StringTable.LoadString890();
                colour = theme.Border;
            }
            else
            {
                text = StringTable.LoadString891() + StepName(CurrentStep).ToUpperInvariant() + StringTable.LoadString892() + PovDirections.GetDirectionName(_detectedAxis);
                colour = ThemeManager.LightPalette.TextAlt;
            }
            GraphicsHelper.DrawAlignedText(graphics, text, FontCache.GetFont(Grade.Option1, 15f), colour, new RectangleF(left, y, width, GraphicsHelper.ScaleValue(22f)), Kind.Option0, true);
            y += GraphicsHelper.ScaleValue(32f);
            Font labelFont = FontCache.GetFont(Grade.Option1, 12f);
            float barHeight = GraphicsHelper.ScaleValue(14f);
            float rowHeight = GraphicsHelper.ScaleValue(22f);
            for (int i = 0; i < 6; i++)
            {
                if (_device != null && _device.AxisPresent[i])
                {
                    string stepLabel = null;
                    // If several slots share an axis, the last one enumerated provides the label.
                    foreach (KeyValuePair<WizardStep, int[]> slot in _profile.Slots)
                    {
                        if (slot.Value[0] == i)
                        {
                            stepLabel = StepName(slot.Key);
                        }
                    }
                    bool detected = i == _detectedAxis;
                    GraphicsHelper.DrawAlignedText(graphics, PovDirections.GetDirectionName(i), labelFont, detected ? theme.BorderAlt : theme.SurfaceAlt, new RectangleF(left, y, GraphicsHelper.ScaleValue(20f), rowHeight), Kind.Option0, false);
                    RectangleF bar = new RectangleF(left + GraphicsHelper.ScaleValue(26f), y + (rowHeight - barHeight) / 2f, width - GraphicsHelper.ScaleValue(26f) - GraphicsHelper.ScaleValue(120f), barHeight);
                    GraphicsHelper.FillBorderedRect(graphics, bar, theme.Surface, theme.SurfaceAlt, Math.Max(1f, GraphicsHelper.ScaleValue(1f)));
                    // The fill is the axis position inside its range, clamped to 0 to 1. For
                    // example, min 0, range 1000 and value 250 give a bar one quarter full.
                    float fill = ControllerMapper.Clamp((float)(_state.GetAxis(i) - _device.AxisMin[i]) / _device.GetAxisRange(i), 0f, 1f);
                    // The detected axis is highlighted, and axes already bound get a second
                    // colour.
                    GraphicsHelper.FillRect(graphics, new RectangleF(bar.X, bar.Y, bar.Width * fill, bar.Height), detected ? theme.BorderAlt : ((stepLabel != null) ? theme.Border : theme.SurfaceAlt));
                    GraphicsHelper.DrawAlignedText(graphics, stepLabel ?? StringTable.GetText177(), FontCache.GetFont(Grade.Option3, 11f), theme.Border, new RectangleF(bar.Right + GraphicsHelper.ScaleValue(10f), y, GraphicsHelper.ScaleValue(110f), rowHeight), Kind.Option0, true);
                    y += rowHeight;
                }
            }
            // The button line is drawn only when something is pressed and a device is known.
            List<int> pressed = _state.GetPressedButtons();
            if (pressed.Count <= 0 || _device == null)
            {
                return;
            }
            labelFont = FontCache.GetFont(Grade.Option3, 11.5f);
            Flag zone = StatTables.ResolveZone(_device.ManufacturerId, _device.ProductId);
            string pressedText = StringTable.LoadString893() + string.Join(StringTable.LoadString894(), from button in pressed.Take(4)
                                                          select StatTables.ModeLabel(button, zone));
            GraphicsHelper.DrawAlignedText(graphics, pressedText, labelFont, theme.Border, new RectangleF(left, bounds.Bottom - GraphicsHelper.ScaleValue(26f), width, GraphicsHelper.ScaleValue(18f)), Kind.Option0, true);
        }
        /// <summary>
        /// Builds label/value rows for the chosen kind and draws them 26 units apart, then a footer
        /// line at the panel bottom.
        /// </summary>
        private void DrawSummary(Graphics graphics, RectangleF bounds)
        {
            ThemePalette theme = ThemeManager.CurrentPalette;
            float left = bounds.X + GraphicsHelper.ScaleValue(18f);
            float y = bounds.Y + GraphicsHelper.ScaleValue(14f);
            float width = bounds.Width - GraphicsHelper.ScaleValue(36f);
            Flag zone = StatTables.ResolveZone(_device.ManufacturerId, _device.ProductId);
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>(IsExtended ? StringTable.CachedString501() : StringTable.CachedString488(), _device.ProductName));
            if (IsExtended)
            {
                list.Add(new KeyValuePair<string, string>(StringTable.CachedString589(), DescribeBinding(WizardStep.Option4) + StringTable.CachedString576() + DescribeBinding(WizardStep.Option5)));
                string key = StringTable.CachedString590();
                string value;
                // Option6 and Option7 form one row, and Option6 being unset shows the unset text
                // for the whole row.
                if (_profile.GetFirstValue(WizardStep.Option6) < 0)
                {
                    value = StringTable.LoadString895();
                }
                else
                {
                    value = DescribeBinding(WizardStep.Option6) + StringTable.CachedString576() + DescribeBinding(WizardStep.Option7);
                }
                list.Add(new KeyValuePair<string, string>(key, value));
                string pairKey = StringTable.LoadString896();
                string pairValue;
                // This row needs both Option8 and Option9 bound. Either one missing shows the
                // fallback text.
                if (_profile.GetFirstValue(WizardStep.Option8) < 0 || _profile.GetFirstValue(WizardStep.Option9) < 0)
                {
                    pairValue = StringTable.LoadString897();
                }
                else
                {
                    pairValue = DescribeBinding(WizardStep.Option8) + StringTable.CachedString576() + DescribeBinding(WizardStep.Option9);
                }
                list.Add(new KeyValuePair<string, string>(pairKey, pairValue));
            }
            else
            {
                list.Add(new KeyValuePair<string, string>(StringTable.LoadString898(), DescribeBinding(WizardStep.Option0)));
                list.Add(new KeyValuePair<string, string>(StringTable.LoadString899(), DescribeBinding(WizardStep.Option1)));
                list.Add(new KeyValuePair<string, string>(StringTable.LoadString900(), DescribeBinding(WizardStep.Option2)));
                string key = StringTable.GetText19();
                string value;
                if (_profile.GetFirstValue(WizardStep.Option3) < 0)
                {
                    value = StringTable.LoadString895();
                }
                else
                {
                    value = DescribeBinding(WizardStep.Option3) + StringTable.LoadString901();
                }
                list.Add(new KeyValuePair<string, string>(key, value));
            }
            // The last row shows the resolved zone label. For Option0, a fallback text built
            // around the kind name is shown instead.
            list.Add(new KeyValuePair<string, string>(StringTable.LoadString902(), (zone == Flag.Option0) ? (StringTable.LoadString904() + (IsExtended ? StringTable.CachedString489() : StringTable.CachedString488()) + StringTable.LoadString905()) : (StringTable.LoadString903() + StatTables.ZoneLabel(zone))));
            Font keyFont = FontCache.GetFont(Grade.Option1, 13f);
            Font valueFont = FontCache.GetFont(Grade.Option5, 12.5f);
            foreach (KeyValuePair<string, string> row in list)
            {
                GraphicsHelper.DrawAlignedText(graphics, row.Key.ToUpperInvariant(), keyFont, theme.SurfaceAlt, new RectangleF(left, y, GraphicsHelper.ScaleValue(110f), GraphicsHelper.ScaleValue(20f)), Kind.Option0, true);
                GraphicsHelper.DrawAlignedText(graphics, row.Value, valueFont, theme.Success, new RectangleF(left + GraphicsHelper.ScaleValue(114f), y, width - GraphicsHelper.ScaleValue(114f), GraphicsHelper.ScaleValue(20f)), Kind.Option0, true);
                y += GraphicsHelper.ScaleValue(26f);
            }
            GraphicsHelper.DrawAlignedText(graphics, IsExtended ? StringTable.LoadString907() : StringTable.LoadString906(), FontCache.GetFont(Grade.Option3, 11.5f), theme.Border, new RectangleF(left, bounds.Bottom - GraphicsHelper.ScaleValue(26f), width, GraphicsHelper.ScaleValue(18f)), Kind.Option0, true);
        }
        /// <summary>
        /// The two step orders walked by _stepIndex. The kind decides which one is used, and their
        /// lengths feed TotalSteps.
        /// </summary>
        private static readonly WizardStep[] StandardSteps = { WizardStep.Option0, WizardStep.Option1, WizardStep.Option2, WizardStep.Option3 };
        private static readonly WizardStep[] ExtendedSteps = { WizardStep.Option4, WizardStep.Option5, WizardStep.Option6, WizardStep.Option7, WizardStep.Option8, WizardStep.Option9 };
        private void OnNextClicked(object sender, EventArgs e)
        {
            Advance();
        }
        /// <summary>
        /// On Review, Back restarts calibration. At every other stage it cancels the whole dialog.
        /// </summary>
        private void OnBackClicked(object sender, EventArgs e)
        {
            if (_stage == DialogStage.Review)
            {
                Restart();
                return;
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }
        private void OnSkipClicked(object sender, EventArgs e)
        {
            NextStep();
        }
        private void OnRefreshClicked(object sender, EventArgs e)
        {
            RefreshDevices();
        }
        private void OnStandardClicked(object sender, EventArgs e)
        {
            SelectKind(Status.Option1);
        }
        private void OnExtendedClicked(object sender, EventArgs e)
        {
            SelectKind(Status.Option2);
        }
        private void OnPollTick(object sender, EventArgs e)
        {
            Poll();
        }
        /// <summary>
        /// Returns the unset text when the slot's first value is negative. Otherwise it returns a
        /// prefix plus the direction name for that value.
        /// </summary>
        private string DescribeBinding(WizardStep step)
        {
            if (_profile.GetFirstValue(step) < 0)
            {
                return StringTable.LoadString895();
            }
            return StringTable.LoadString908() + PovDirections.GetDirectionName(_profile.GetFirstValue(step));
        }
        /// <summary>
        /// Position within _steps. It is reset to 0 on entering Calibrate.
        /// </summary>
        private int _stepIndex;
        private DialogStage _stage;
        /// <summary>
        /// Null until a device button is used. Poll returns early while it is null.
        /// </summary>
        private JoystickInfo _device;
        private JoystickState _state;
        /// <summary>
        /// Rest position captured at the end of calibration. Slots and the Tracker measure from it.
        /// </summary>
        private JoystickState _baseline;
        /// <summary>
        /// Rebuilt on every entry to Assign, and read only in that stage.
        /// </summary>
        private Tracker _tracker;
        /// <summary>
        /// Output of the latest FindLargestDeviation call, compared against the required threshold.
        /// </summary>
        private float _deviation;
        private int _detectedDirection;
        /// <summary>
        /// When the detected axis last changed, used for the 800 ms hold.
        /// </summary>
        private DateTime _detectedAt;
        private const float DialogWidth = 600f;
        private const float DialogHeight = 520f;
        /// <summary>
        /// Listed in the order the wizard normally moves through. ChooseKind is skipped when the
        /// device's kind resolves by itself.
        /// </summary>
        private enum DialogStage
        {
            ChooseDevice,
            ChooseKind,
            Calibrate,
            Assign,
            Review
        }
    }
}
