/*
 * Runs a small HTTP server that lets a phone act as a controller. WebSocketHost listens on the
 * first free port near the one requested and starts a background thread per accepted client.
 * HandleClient reads one request, rejects paths outside the secret prefix, and serves the page,
 * assets, a redirect, or a WebSocket upgrade. An upgraded socket replaces any earlier one as
 * current. ReceiveLoop decodes its frames, and OnText stores parsed states from it, with a
 * timestamp, under the sync lock. TryGetState reads that state only while it is fresh, and
 * SetRumble writes back to the same connection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Localization;

namespace App
{
    /// <summary>
    /// Server side: serves the phone interface over HTTP, takes the connection upgraded to a WebSocket on the
    /// same port as the one active phone client, and keeps the state messages that come from it.
    /// </summary>
    sealed class WebSocketHost : IDisposable
    {
        public const int DefaultPort = 47610;

        /// <summary>
        /// Guards current, pedal and pedalWrittenAt, which the client threads write and the
        /// caller's thread reads.
        /// </summary>
        readonly object sync = new object();
        TcpListener listener;
        Thread listenThread;
        volatile bool running;
        WebSocketConnection current;                 // one active phone connection at a time
        Hotspot pedal;
        readonly Stopwatch pedalAge = Stopwatch.StartNew();
        const double PedalStaleSeconds = 0.6;

        /// <summary>
        /// Can differ from the port passed to Start when that port was busy.
        /// </summary>
        volatile int actualPort;       // the port actually listened on
        string secretPath;

        public int GetPort()      { return actualPort; }
        public string GetPathPrefix()  { return secretPath; }
        public bool IsRunning() { return running; }

        /// <summary>
        /// Tries ten consecutive ports. With 47610 busy and 47611 free, actualPort becomes 47611.
        /// If all ten fail, error keeps the message of the last failure and false is returned. Stop
        /// has set listener to null, so the null check tells whether any port succeeded.
        /// </summary>
        public bool Start(int preferred, string path, out string error)
        {
            // Stopping first makes a second Start call a restart rather than a second listener.
            Stop();
            error = null;
            secretPath = path;
            for (int port = preferred; port < preferred + 10; port++)
            {
                try
                {
                    var l = new TcpListener(IPAddress.Any, port);
                    l.Start();
                    listener = l;
                    actualPort = port;
                    break;
                }
                catch (Exception ex) { error = ex.Message; }
            }
            if (listener == null) return false;
            error = null;
            running = true;
            listenThread = new Thread(AcceptLoop) { IsBackground = true, Name = StringTable.CachedString410() };
            listenThread.Start();
            return true;
        }

        public void Stop()
        {
            // running is cleared before the listener stops, so the accept thread's resulting
            // exception is read as a shutdown.
            running = false;
            try { if (listener != null) listener.Stop(); } catch { }
            listener = null;
            WebSocketConnection c;
            // The connection is taken out under the lock but closed outside it, so the socket
            // close never runs while sync is held.
            lock (sync) { c = current; current = null; pedal = default(Hotspot); }
            if (c != null) c.Close();
            ClientName = StringTable.GetText177();
        }

        public void Dispose() { Stop(); }

        public bool IsConnected()
        {
            lock (sync) return current != null && !current.IsClosed;
        }

        /// <summary>Returns false when there is no connection or the last state received is older than 0.6 s.</summary>
        public bool TryGetState(out Hotspot p)
        {
            lock (sync)
            {
                // The threshold is in stopwatch ticks. With a Frequency of 10,000,000, the state
                // is stale once more than 6,000,000 ticks have passed since pedalWrittenAt.
                if (current == null || current.IsClosed || pedalAge.ElapsedTicks - pedalWrittenAt > PedalStaleSeconds * Stopwatch.Frequency)
                {
                    p = default(Hotspot);
                    return false;
                }
                p = pedal;
                return true;
            }
        }

        /// <summary>
        /// Set when a connection is installed and on each accepted state or name message. A new
        /// phone therefore reports a default state as fresh for up to 0.6 s, until its first real
        /// message arrives.
        /// </summary>
        long pedalWrittenAt;

        /// <summary>
        /// Both start at 0xFF, which makes the first SetRumble call send unless it asks for 255 on
        /// both motors.
        /// </summary>
        byte lastLargeMotor = 0xFF, lastSmallMotor = 0xFF;

        /// <summary>Sends two bytes to the phone client, only when a value changes.</summary>
        public void SetRumble(byte largeMotor, byte smallMotor)
        {
            // A call repeating the last pair sends nothing, so a caller can invoke this every
            // frame.
            if (largeMotor == lastLargeMotor && smallMotor == lastSmallMotor) return;
            lastLargeMotor = largeMotor; lastSmallMotor = smallMotor;

            WebSocketConnection c;
            lock (sync) c = current;
            // Only the current connection is read under the lock. The send happens outside it, and
            // SendFrame does nothing on a closed connection.
            if (c != null) c.SendText(StringTable.CachedString709() + largeMotor.ToString(CultureInfo.InvariantCulture) + StringTable.GetText149() + smallMotor.ToString(CultureInfo.InvariantCulture));
        }

        void AcceptLoop()
        {
            // A local copy is kept because Stop nulls the field; listener.Stop makes AcceptTcpClient
            // throw, and running being false, or a restart having put a new listener in the
            // field, turns that into an exit.
            TcpListener l = listener;
            while (running && l != null)
            {
                TcpClient tc;
                try { tc = l.AcceptTcpClient(); }
                catch (Exception) { if (!running || l != listener) break; Thread.Sleep(50); continue; }
                Thread th = new Thread(() => HandleClient(tc)) { IsBackground = true, Name = StringTable.CachedString710() };
                th.Start();
            }
        }

        void HandleClient(TcpClient tc)
        {
            WebSocketConnection conn = null;
            try
            {
                tc.NoDelay = true;
                NetworkStream st = tc.GetStream();
                // The 8 s timeout bounds only the wait for the request head. It is lifted after a
                // WebSocket upgrade.
                st.ReadTimeout = 8000;
                HttpRequest req = HttpRequest.ReadRequest(st);
                if (req == null) return;

                string prefix = StringTable.GetText155() + this.GetPathPrefix();  // secret path
                string pathPart = req.Path;
                int q = pathPart.IndexOf('?');
                if (q >= 0) pathPart = pathPart.Substring(0, q);

                // Accepts the prefix alone or the prefix followed by '/'. With prefix P, "P" and
                // "P/x" pass, but "Px" gets a 404. A longer token that merely begins with P
                // therefore does not match.
                if (!pathPart.StartsWith(prefix, StringComparison.Ordinal) || (pathPart.Length > prefix.Length && pathPart[prefix.Length] != '/'))
                {
                    Http(st, 404, StringTable.CachedString711(), Encoding.UTF8.GetBytes(Assets.GetFallbackText()));
                    return;
                }
                string route = pathPart.Substring(prefix.Length);

                if (route == StringTable.CachedString712() && req.IsWebSocketUpgrade())
                {
                    // The accept value is the Base64 SHA-1 of the client's key header joined to a
                    // fixed suffix, as the WebSocket opening handshake requires. The key is the
                    // header IsWebSocketUpgrade requires to have a non-zero length.
                    string accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(req.GetHeader(StringTable.CachedString713()) + StringTable.CachedString714())));
                    string resp = StringTable.CachedString715() + accept + StringTable.CachedString716();
                    byte[] rb = Encoding.ASCII.GetBytes(resp);
                    st.Write(rb, 0, rb.Length);
                    // After the upgrade, a phone may stay silent indefinitely. Staleness is judged
                    // by TryGetState instead of a read timeout.
                    st.ReadTimeout = Timeout.Infinite;
                    conn = new WebSocketConnection(tc, st);
                    WebSocketConnection old;
                    // The swap, the state reset and the timestamp happen together under the lock,
                    // so TryGetState never pairs the new connection with the old phone's state.
                    lock (sync) { old = current; current = conn; pedal = default(Hotspot); pedalWrittenAt = pedalAge.ElapsedTicks; }
                    // The replaced phone gets one text message and is closed. Its own thread then
                    // exits ReceiveLoop and, in finally, leaves current alone because it no longer
                    // matches.
                    if (old != null) { old.SendText(StringTable.CachedString717()); old.Close(); }
                    // Resetting the cache makes the next SetRumble call reach the new phone
                    // even when the values have not changed.
                    lastLargeMotor = 0xFF; lastSmallMotor = 0xFF;
                    conn.SendText(StringTable.CachedString718());
                    Interlocked.Increment(ref ConnectionCount);
                    // This client thread stays here for the life of the WebSocket. Returning lets
                    // finally close the socket and clear current.
                    ReceiveLoop(conn);
                    return;
                }

                // Answers with a raw response built from the prefix rather than through Http.
                if (route == StringTable.GetText177())
                {
                    byte[] rd = Encoding.ASCII.GetBytes(StringTable.CachedString719() + prefix + StringTable.CachedString720());
                    st.Write(rd, 0, rd.Length);
                    return;
                }
                if (route == StringTable.GetText155())
                {
                    Http(st, 200, StringTable.CachedString711(), Encoding.UTF8.GetBytes(Assets.GetPage()));
                    return;
                }
                if (route.StartsWith(StringTable.CachedString721(), StringComparison.Ordinal))
                {
                    // The first three characters of route are dropped, and the rest must be an
                    // allowed file name. Otherwise data is null and control falls through to the
                    // later checks and the final 404.
                    byte[] data = Assets.GetFile(route.Substring(3));
                    if (data != null) { Http(st, 200, StringTable.CachedString722(), data, true); return; }
                }
                if (route == StringTable.CachedString723())
                {
                    byte[] data = Assets.GetLogo();
                    if (data != null) { Http(st, 200, StringTable.CachedString724(), data, true); return; }
                }
                Http(st, 404, StringTable.CachedString725(), Encoding.UTF8.GetBytes(StringTable.CachedString726()));
            }
            catch (Exception)
            {
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    // current is cleared only if it is still this connection, since a newer phone
                    // may already have replaced it.
                    lock (sync) { if (ReferenceEquals(current, conn)) { current = null; pedal = default(Hotspot); } }
                }
                try { tc.Close(); } catch { }
            }
        }

        /// <summary>
        /// Writes the status line and headers with an exact Content-Length, then the body, and
        /// flushes. The cache flag chooses between two header strings.
        /// </summary>
        static void Http(Stream st, int code, string ct, byte[] body, bool cache = false)
        {
            string reason = code == 200 ? StringTable.CachedString728() : StringTable.CachedString727();
            string head = StringTable.CachedString729() + reason + StringTable.CachedString730() + ct + StringTable.CachedString731() + body.Length.ToString(CultureInfo.InvariantCulture) + StringTable.CachedString732() + (cache ? StringTable.CachedString734() : StringTable.CachedString733()) + StringTable.CachedString735();
            byte[] hb = Encoding.ASCII.GetBytes(head);
            st.Write(hb, 0, hb.Length);
            st.Write(body, 0, body.Length);
            st.Flush();
        }

        /// <summary>Reads the WebSocket text, ping and close frames from the phone client.</summary>
        void ReceiveLoop(WebSocketConnection conn)
        {
            Stream st = conn.Stream;
            byte[] head = new byte[14];
            byte[] rb = new byte[2048];
            while (running && !conn.IsClosed)
            {
                // The frame header starts with two bytes. The low nibble of the first is the
                // opcode. In the second, the top bit is the mask flag and the low seven bits are
                // the length.
                if (!ReadAll(st, head, 0, 2)) return;
                int opcode = head[0] & 0x0F;
                bool masked = (head[1] & 0x80) != 0;
                long len = head[1] & 0x7F;
                // Length 126 means the real length is in the next two bytes, big-endian. For
                // example, 0x01 0x00 gives 256.
                if (len == 126)
                {
                    if (!ReadAll(st, head, 2, 2)) return;
                    len = (head[2] << 8) | head[3];
                }
                else if (len == 127) return; // the client is expected to send small messages

                // Payloads above the 2048-byte buffer end the connection rather than being read in
                // parts.
                if (len > rb.Length) return;
                byte[] mask = new byte[4];
                if (masked && !ReadAll(st, mask, 0, 4)) return;
                if (!ReadAll(st, rb, 0, (int)len)) return;
                // Client frames are XOR-masked with a repeating four-byte key, so byte i uses
                // mask[i & 3].
                if (masked) for (int i = 0; i < len; i++) rb[i] ^= mask[i & 3];

                // Text goes to OnText. A close frame is answered with an empty close and ends the
                // loop. A ping is echoed as a pong with the same payload. Every other opcode is
                // read and dropped.
                switch (opcode)
                {
                    case 0x1: OnText(conn, Encoding.UTF8.GetString(rb, 0, (int)len)); break;
                    case 0x8: conn.SendFrame(0x8, new byte[0]); return;
                    case 0x9:
                        {
                            // The payload is copied because rb is reused for the next frame.
                            byte[] pd = new byte[len]; Array.Copy(rb, pd, len);
                            conn.SendFrame(0xA, pd);
                            break;
                        }
                }
            }
        }

        void OnText(WebSocketConnection conn, string msg)
        {
            // Empty messages and unknown leading characters are ignored.
            if (msg.Length == 0) { return; }
            if (msg[0] == 'p')
            {
                Hotspot ps;
                // States that fail to parse are dropped silently, keeping the previous state and
                // its timestamp.
                if (!StateCodec.TryParse(msg, out ps)) return;
                // A message from a connection that has just been replaced is discarded, so it
                // cannot overwrite the new phone's state.
                lock (sync) { if (!ReferenceEquals(current, conn)) return; pedal = ps; pedalWrittenAt = pedalAge.ElapsedTicks; }
            }
            else if (msg[0] == 'n' && msg.Length > 2) // "n:<name>"
            {
                string name = msg.Substring(2).Trim();
                // The name is trimmed and then cut to at most 24 characters.
                ClientName = name.Length > 24 ? name.Substring(0, 24) : name;
                // A name message counts as activity, so it also keeps the current state fresh.
                lock (sync) { if (ReferenceEquals(current, conn)) { pedalWrittenAt = pedalAge.ElapsedTicks; } }
            }
        }

        public volatile string ClientName = StringTable.GetText177();
        public volatile int ConnectionCount;

        /// <summary>
        /// Repeats Read until count bytes have arrived. It returns false at end of stream, which
        /// callers treat as a closed connection.
        /// </summary>
        static bool ReadAll(Stream st, byte[] buf, int off, int count)
        {
            while (count > 0)
            {
                int n = st.Read(buf, off, count);
                if (n <= 0) return false;
                off += n; count -= n;
            }
            return true;
        }

        /// <summary>The device's private IPv4 addresses (10.x, 172.16–31.x, 192.168.x, 100.64–127.x);
        /// the default route's local address first.</summary>
        public static List<string> GetLocalAddresses()
        {
            List<string> list = new List<string>();
            try
            {
                using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {
                    // Connecting a UDP socket sends no packet. It only makes the OS choose the
                    // outgoing interface, whose address becomes LocalEndPoint and is listed first.
                    s.Connect(new IPEndPoint(IPAddress.Parse(StringTable.CachedString736()), 9));
                    IPEndPoint local = s.LocalEndPoint as IPEndPoint;
                    if (local != null && IsPrivateIpv4(local.Address)) list.Add(local.Address.ToString());
                }
            }
            catch (Exception) { }

            try
            {
                foreach (System.Net.NetworkInformation.NetworkInterface ni in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                {
                    System.Net.NetworkInformation.NetworkInterfaceType tp = ni.NetworkInterfaceType;
                    // Only interfaces that are up count, and loopback and tunnel adapters are
                    // skipped.
                    if (ni.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Up) continue;
                    if (tp == System.Net.NetworkInformation.NetworkInterfaceType.Loopback || tp == System.Net.NetworkInformation.NetworkInterfaceType.Tunnel) continue;
                    foreach (System.Net.NetworkInformation.UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
                    {
                        IPAddress a = ua.Address;
                        if (a.AddressFamily != AddressFamily.InterNetwork) continue;
                        if (!IsPrivateIpv4(a)) continue;
                        string s = a.ToString();
                        // Duplicates are skipped, so the default-route address found above keeps
                        // its first place.
                        if (!list.Contains(s)) list.Add(s);
                    }
                }
            }
            catch (Exception) { }
            return list;
        }

        static bool IsPrivateIpv4(IPAddress a)
        {
            byte[] b = a.GetAddressBytes();
            if (b.Length != 4) return false;
            if (b[0] == 10) return true;
            if (b[0] == 172 && b[1] >= 16 && b[1] <= 31) return true;
            if (b[0] == 192 && b[1] == 168) return true;
            if (b[0] == 100 && b[1] >= 64 && b[1] <= 127) return true;
            return false;
        }

        public static string GenerateToken()
        {
            // Ten random bytes give a ten-character token. Each byte picks the alphabet character
            // at its value modulo the alphabet's length.
            byte[] r = new byte[10];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(r);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in r) sb.Append(StringTable.CachedString737()[b % StringTable.CachedString737().Length]);
            return sb.ToString();
        }

        public static string BuildUrl(string host, int port, string path)
        {
            return StringTable.CachedString738() + host + StringTable.GetText204() + port.ToString(CultureInfo.InvariantCulture) + StringTable.GetText155() + path;
        }
    }

    /// <summary>A WebSocket connection with a phone client.</summary>
    sealed class WebSocketConnection
    {
        readonly TcpClient tcp;
        public readonly NetworkStream Stream;
        readonly object wlock = new object();
        public volatile bool IsClosed;

        public WebSocketConnection(TcpClient tc, NetworkStream st) { tcp = tc; Stream = st; }

        public void SendText(string s) { SendFrame(0x1, Encoding.UTF8.GetBytes(s)); }

        // Server to client: an UNMASKED frame (RFC 6455).
        public void SendFrame(int opcode, byte[] payload)
        {
            if (IsClosed) return;
            try
            {
                // The extra four bytes cover the longest header built here: one opcode byte, one
                // length byte and a two-byte extended length.
                byte[] f = new byte[payload.Length + 4];
                // 0x80 is the FIN bit, so every message is sent as a single frame.
                f[0] = (byte)(0x80 | opcode);
                int hl;
                // For example, a 5-byte payload gives f[1] = 5 and a two-byte header. A 300-byte
                // payload gives f[1] = 126, f[2] = 1 and f[3] = 44, because 300 is 0x012C.
                if (payload.Length < 126) { f[1] = (byte)payload.Length; hl = 2; }
                else { f[1] = 126; f[2] = (byte)(payload.Length >> 8); f[3] = (byte)payload.Length; hl = 4; }
                Array.Copy(payload, 0, f, hl, payload.Length);
                // The lock serializes writes from SetRumble's caller and from the receive
                // thread's ping and close replies.
                lock (wlock) Stream.Write(f, 0, hl + payload.Length);
            }
            catch (Exception) { Close(); }
        }

        /// <summary>
        /// IsClosed is set before the socket closes, so concurrent senders stop writing. Repeated
        /// calls do nothing.
        /// </summary>
        public void Close() { if (IsClosed) return; IsClosed = true; try { tcp.Close(); } catch { } }
    }

    /// <summary>An HTTP request (as much of it as the server needs).</summary>
    sealed class HttpRequest
    {
        public string Method = StringTable.GetText177();
        public string Path = StringTable.GetText177();
        /// <summary>
        /// Header lookups ignore case. A repeated header keeps its last value.
        /// </summary>
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// A missing header returns the same default that Method and Path start with.
        /// </summary>
        public string GetHeader(string k) { string v; return headers.TryGetValue(k, out v) ? v : StringTable.GetText177(); }
        public bool IsWebSocketUpgrade()
        {
            // The first header's value must contain a token in any case, and the key header's
            // value must have a length above zero.
            return GetHeader(StringTable.CachedString739()).IndexOf(StringTable.CachedString740(), StringComparison.OrdinalIgnoreCase) >= 0 && GetHeader(StringTable.CachedString713()).Length > 0;
        }

        public static HttpRequest ReadRequest(Stream st)
        {
            List<byte> all = new List<byte>(1024);
            byte[] one = new byte[1];
            // Reads one byte at a time so nothing after the blank line is consumed, since a
            // WebSocket frame may follow the head. The read stops at CR LF CR LF or at 8192 bytes,
            // whichever comes first, and null is returned if the stream ends first.
            while (all.Count < 8192)
            {
                if (st.Read(one, 0, 1) <= 0) return null;
                all.Add(one[0]);
                int n = all.Count;
                if (n >= 4 && all[n - 4] == 13 && all[n - 3] == 10 && all[n - 2] == 13 && all[n - 1] == 10) break;
            }
            return Parse(Encoding.ASCII.GetString(all.ToArray()));
        }

        public static HttpRequest Parse(string text)
        {
            string[] lines = text.Split(new string[] { StringTable.CachedString741() }, StringSplitOptions.None);
            // The request line must split into at least two space-separated parts, method and
            // path. Otherwise Parse returns null.
            string[] first = lines[0].Split(' ');
            if (first.Length < 2) return null;
            HttpRequest r = new HttpRequest { Method = first[0], Path = first[1] };
            for (int i = 1; i < lines.Length; i++)
            {
                int idx = lines[i].IndexOf(':');
                // Lines whose colon is missing or at the start are skipped, including the empty
                // lines at the end of the head.
                if (idx > 0) r.headers[lines[i].Substring(0, idx).Trim()] = lines[i].Substring(idx + 1).Trim();
            }
            return r;
        }
    }

    /// <summary>Decodes the state message from the phone client and merges two states.</summary>
    public static class StateCodec
    {
        public static bool TryParse(string msg, out Hotspot p)
        {
            p = default(Hotspot);
            string[] p2 = msg.Split(',');
            // A message needs exactly eight comma-separated fields, a fixed tag and seven
            // integers. Any extra or missing field, or any non-integer, rejects the whole message.
            if (p2.Length != 8 || p2[0] != StringTable.CachedString742()) return false;
            int[] n = new int[7];
            for (int k = 0; k < 7; k++)
                if (!int.TryParse(p2[k + 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out n[k])) return false;
            // The mask clears bit 10, and the cast keeps only the low 16 bits. For example, 1025
            // (0x401) becomes 1.
            p.Flags = (ushort)(n[0] & 0xFBFF);
            // Axes are clamped to ±32767, so -32768 never comes out. For example, 40000 becomes
            // 32767 and -40000 becomes -32767.
            p.LeftX = ClampAxis(n[1]);
            p.LeftY = ClampAxis(n[2]);
            p.RightX = ClampAxis(n[3]);
            p.RightY = ClampAxis(n[4]);
            // Triggers are clamped to 0–255. For example, 300 becomes 255 and -5 becomes 0.
            p.LeftTrigger = (byte)Math.Max(0, Math.Min(255, n[5]));
            p.RightTrigger = (byte)Math.Max(0, Math.Min(255, n[6]));
            return true;
        }

        static short ClampAxis(int v)
        {
            return (short)Math.Max(-32767, Math.Min(32767, v));
        }

        /// <summary>
        /// Flags are OR-ed. Each axis keeps the value with the larger magnitude, and a tie keeps
        /// a's. The triggers take the maximum.
        /// </summary>
        public static Hotspot Merge(Hotspot a, Hotspot b)
        {
            a.Flags |= b.Flags;
            // Widening to int before Math.Abs avoids the OverflowException that Math.Abs throws
            // for short.MinValue. For example, a.LeftX = -100 and b.LeftX = 50 keep -100.
            if (Math.Abs((int)b.LeftX) > Math.Abs((int)a.LeftX)) a.LeftX = b.LeftX;
            if (Math.Abs((int)b.LeftY) > Math.Abs((int)a.LeftY)) a.LeftY = b.LeftY;
            if (Math.Abs((int)b.RightX) > Math.Abs((int)a.RightX)) a.RightX = b.RightX;
            if (Math.Abs((int)b.RightY) > Math.Abs((int)a.RightY)) a.RightY = b.RightY;
            a.LeftTrigger = Math.Max(a.LeftTrigger, b.LeftTrigger);
            a.RightTrigger = Math.Max(a.RightTrigger, b.RightTrigger);
            return a;
        }
    }
}
