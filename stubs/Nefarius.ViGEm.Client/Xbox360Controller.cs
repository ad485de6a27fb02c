// Stand-in for the ViGEmBus driver's client library: a virtual Xbox 360 pad that keeps its
// report and, when VIGEM_STUB_LOG names a file, appends each submitted report to it.
// On Windows the real Nefarius.ViGEm.Client package replaces this project.
using System;
using System.Globalization;
using System.IO;
using Nefarius.ViGEm.Client.Targets.Xbox360;

namespace Nefarius.ViGEm.Client.Targets
{
    public interface IXbox360Controller
    {
        bool AutoSubmitReport { set; }
        void Connect();
        void Disconnect();
        void SetButtonsFull(ushort buttons);
        void SetAxisValue(Xbox360Axis axis, short value);
        void SetSliderValue(Xbox360Slider slider, byte value);
        void SubmitReport();
        event EventHandler<Xbox360FeedbackReceivedEventArgs> FeedbackReceived;
    }

    public sealed class Xbox360Controller : IXbox360Controller
    {
        private readonly object sync = new object();
        private ushort buttons;
        private readonly short[] axes = new short[4];
        private readonly byte[] sliders = new byte[2];

        /// <summary>The pad connected last, so a test can play the game's side (rumble).</summary>
        public static Xbox360Controller LastConnected { get; private set; }

        public bool AutoSubmitReport { get; set; } = true;

        public bool IsConnected { get; private set; }

        public event EventHandler<Xbox360FeedbackReceivedEventArgs> FeedbackReceived;

        public void Connect()
        {
            IsConnected = true;
            LastConnected = this;
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        public void SetButtonsFull(ushort value)
        {
            lock (sync) buttons = value;
            if (AutoSubmitReport) SubmitReport();
        }

        public void SetAxisValue(Xbox360Axis axis, short value)
        {
            lock (sync) axes[(int)axis] = value;
            if (AutoSubmitReport) SubmitReport();
        }

        public void SetSliderValue(Xbox360Slider slider, byte value)
        {
            lock (sync) sliders[(int)slider] = value;
            if (AutoSubmitReport) SubmitReport();
        }

        /// <summary>
        /// Hands the whole report on. The log line is: buttons (hex), left X, left Y, right X,
        /// right Y, left trigger, right trigger.
        /// </summary>
        public void SubmitReport()
        {
            if (!IsConnected) throw new InvalidOperationException("The pad is not connected.");
            string log = Environment.GetEnvironmentVariable("VIGEM_STUB_LOG");
            if (string.IsNullOrEmpty(log)) return;
            lock (sync)
            {
                string line = string.Format(CultureInfo.InvariantCulture, "buttons=0x{0:X4} lx={1} ly={2} rx={3} ry={4} lt={5} rt={6}",
                    buttons, axes[0], axes[1], axes[2], axes[3], sliders[0], sliders[1]);
                File.AppendAllText(log, line + Environment.NewLine);
            }
        }

        /// <summary>Stands for a game setting the rumble motors of this pad.</summary>
        public void SendFeedback(byte largeMotor, byte smallMotor)
        {
            FeedbackReceived?.Invoke(this, new Xbox360FeedbackReceivedEventArgs(largeMotor, smallMotor));
        }
    }
}

namespace Nefarius.ViGEm.Client.Targets.Xbox360
{
    public enum Xbox360Axis
    {
        LeftThumbX,
        LeftThumbY,
        RightThumbX,
        RightThumbY
    }

    public enum Xbox360Slider
    {
        LeftTrigger,
        RightTrigger
    }

    public sealed class Xbox360FeedbackReceivedEventArgs : EventArgs
    {
        public Xbox360FeedbackReceivedEventArgs(byte largeMotor, byte smallMotor)
        {
            LargeMotor = largeMotor;
            SmallMotor = smallMotor;
        }

        public byte LargeMotor { get; }
        public byte SmallMotor { get; }
    }
}
