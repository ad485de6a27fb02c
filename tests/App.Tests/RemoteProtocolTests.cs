/*
 * Checks the remote side of the program. StateCodec must parse a tagged, comma-separated state
 * into a Hotspot, clamping each value or rejecting the whole message. Merge must combine a
 * keyboard state with a phone state. WebSocketConnection must write frames whose headers carry the
 * payload length.
 */
using System.Net;
using System.Net.Sockets;
using App;
using Localization;
using Xunit;

public class RemoteProtocolTests
{
    [Fact]
    public void StateMessagesParseClampedOrNotAtAll()
    {
        string tag = StringTable.CachedString742();
        // The tag is followed by seven numbers: flags, left X and Y, right X and Y, left and right
        // trigger. Here 4095 (0x0FFF) loses 0x0400 and becomes 0x0BFF. Sticks clamp to ±32767, so
        // -40000 gives -32767 and 40000 gives 32767. Triggers clamp to 0..255, so 300 gives 255
        // and -1 gives 0.
        Assert.True(StateCodec.TryParse(tag + ",4095,-40000,5,6,40000,300,-1", out Hotspot state));
        Assert.Equal(0x0BFF, state.Flags);       // the guide bit is cleared
        Assert.Equal(-32767, state.LeftX);
        Assert.Equal(32767, state.RightY);
        Assert.Equal(255, state.LeftTrigger);
        Assert.Equal(0, state.RightTrigger);
        // Six numbers are one too few, and a non-numeric field also rejects the message.
        Assert.False(StateCodec.TryParse(tag + ",1,2,3,4,5,6", out state));
        Assert.False(StateCodec.TryParse(tag + ",1,2,3,x,5,6,7", out state));
        // A failed parse must still leave the out value empty.
        Assert.True(state.IsEmpty());
    }

    [Fact]
    public void MergeKeepsTheStrongerOfEachInput()
    {
        var keys = new Hotspot { Flags = 1, LeftX = -100, LeftY = 50, LeftTrigger = 10, RightTrigger = 200 };
        var phone = new Hotspot { Flags = 2, LeftX = 90, LeftY = -60, LeftTrigger = 20, RightTrigger = 100 };
        Hotspot merged = StateCodec.Merge(keys, phone);
        // Flags are ORed (1|2 = 3). Each stick axis keeps the value farther from zero, so -100
        // beats 90 and -60 beats 50. Each trigger keeps the larger value.
        Assert.Equal(new Hotspot { Flags = 3, LeftX = -100, LeftY = -60, LeftTrigger = 20, RightTrigger = 200 }, merged);
    }

    [Fact]
    public void FramesToThePhoneCarryTheirLength()
    {
        // Port 0 lets the system pick a free port, which LocalEndpoint then reports.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using (var client = new TcpClient())
        {
            client.Connect((IPEndPoint)listener.LocalEndpoint);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                var connection = new WebSocketConnection(server, server.GetStream());
                connection.SendFrame(0x1, new byte[5]);
                connection.SendFrame(0xA, new byte[300]);
                // The first frame is a 2-byte header plus 5 bytes. The second needs 4 header bytes
                // because 300 does not fit in the 7-bit length.
                var read = new byte[2 + 5 + 4 + 300];
                int got = 0;
                // Read may return fewer bytes than asked, so the loop reads until both frames are
                // in.
                while (got < read.Length)
                    got += client.GetStream().Read(read, got, read.Length - got);
                // 0x81 is FIN with opcode 1, and 5 is the length without a mask bit.
                Assert.Equal(new byte[] { 0x81, 5 }, new[] { read[0], read[1] });
                // The second header starts after 2 + 5 bytes. 0x8A is FIN with opcode 0xA; 126
                // marks a 16-bit length, 0x012C = 300.
                Assert.Equal(new byte[] { 0x8A, 126, 0x01, 0x2C }, new[] { read[7], read[8], read[9], read[10] });
                connection.Close();
                connection.SendFrame(0x1, new byte[1]);   // a closed connection sends nothing
            }
        }
        listener.Stop();
    }
}
