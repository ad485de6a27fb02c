using Localization;
using Nefarius.ViGEm.Client;
using Nefarius.ViGEm.Client.Targets;
using Nefarius.ViGEm.Client.Targets.Xbox360;
using System;

namespace App
{
    // ViGEmBus layer: keeps the Nefarius.ViGEm.Client interface inside this class.
    // Every operation takes the lock, so SubmitReport and Connect/Disconnect exclude each other.
    internal sealed class VirtualController : IDisposable
    {
        // ViGEmClient holds the driver device handle; IXbox360Controller holds the slot and the XUSB state.
        private ViGEmClient _client;
        private IXbox360Controller _pad;
        private readonly object _sync = new object();

        // Receives rumble feedback from the virtual pad (large motor, small motor).
        public Action<byte, byte> RumbleCallback;

        /// <summary>
        /// Instances come only through TryConnect, so a live object has a connected pad until
        /// Dispose.
        /// </summary>
        private VirtualController() {}

        // Creates and connects the virtual pad; the driver state and failure text come back through out.
        public static VirtualController TryConnect(out Mode state, out string detail)
        {
            try
            {
                VirtualController back = Open();
                state = Mode.Option0;
                detail = null;
                return back;
            }
            catch (Nefarius.ViGEm.Client.Exceptions.VigemBusNotFoundException)
            {
                state = Mode.Option1;
                detail = StringTable.LoadString775();
            }
            catch (Nefarius.ViGEm.Client.Exceptions.VigemBusVersionMismatchException)
            {
                state = Mode.Option1;
                detail = StringTable.LoadString776();
            }
            catch (Nefarius.ViGEm.Client.Exceptions.VigemNoFreeSlotException)
            {
                state = Mode.Option2;
                detail = StringTable.LoadString777();
            }
            catch (Exception ex)
            {
                state = Mode.Option2;
                detail = StringTable.LoadString778() + ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Kept out of line so Open runs as its own call inside TryConnect's try block.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static VirtualController Open()
        {
            VirtualController back = new VirtualController();
            back._client = new ViGEmClient();
            try
            {
                back._pad = back._client.CreateXbox360Controller();
                // With automatic submission off, the setters in SubmitState only stage values, and
                // SubmitReport sends them as one report.
                back._pad.AutoSubmitReport = false;
                back._pad.Connect();
                back._pad.FeedbackReceived += (sender, fb) =>
                {
                    // Exceptions from the callback are swallowed so they never propagate into the
                    // ViGEm client.
                    try
                    {
                        back.RumbleCallback?.Invoke(fb.LargeMotor, fb.SmallMotor);
                    }
                    catch (Exception)
                    {
                    }
                };
            }
            catch
            {
                // Releases the driver handle when creating or connecting the pad fails, then
                // rethrows to TryConnect.
                back._client.Dispose();
                throw;
            }
            return back;
        }

        // Submits one frame of output state to the virtual pad; returns false on failure.
        public bool SubmitState(Hotspot d)
        {
            lock (_sync)
            {
                if (_pad == null)
                {
                    return false;
                }
                try
                {
                    // The field-to-control mapping is fixed: each field feeds the pad control of the
                    // same name.
                    _pad.SetButtonsFull(d.Flags);
                    _pad.SetAxisValue(Xbox360Axis.LeftThumbX, d.LeftX);
                    _pad.SetAxisValue(Xbox360Axis.LeftThumbY, d.LeftY);
                    _pad.SetAxisValue(Xbox360Axis.RightThumbX, d.RightX);
                    _pad.SetAxisValue(Xbox360Axis.RightThumbY, d.RightY);
                    _pad.SetSliderValue(Xbox360Slider.LeftTrigger, d.LeftTrigger);
                    _pad.SetSliderValue(Xbox360Slider.RightTrigger, d.RightTrigger);
                    _pad.SubmitReport();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        // Releases the slot on the driver side; the object is unusable afterwards.
        public void Dispose()
        {
            lock (_sync)
            {
                // Each release step has its own try, so the client is disposed even when
                // Disconnect throws. The fields are then null, so repeated calls do nothing.
                try
                {
                    _pad?.Disconnect();
                }
                catch (Exception)
                {
                }
                try
                {
                    _client?.Dispose();
                }
                catch (Exception)
                {
                }
                _pad = null;
                _client = null;
            }
        }
    }
}
