// Stand-in for SQL Server: one client connection. Reads TDS messages (optionally inside MARS
// SMP frames), hands SQL batches, RPCs and transaction requests to the engine, and writes the
// replies as TDS token streams. Only what the project's SqlClient code sends is understood.
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

/// <summary>
/// Serves one client: it rebuilds TDS messages, either plain or inside MARS SMP frames, and hands
/// each one to the session by message type. The replies go back in packets of the size set at
/// login. Unlike SQL Server, it answers only the message types listed in Handle.
/// </summary>
public class TdsConnection
{
    private const byte SmpId = 0x53;
    private const byte SmpSyn = 0x01, SmpAck = 0x02, SmpFin = 0x04, SmpData = 0x08;

    private readonly TcpClient _client;
    private readonly NetworkStream _stream;
    private readonly Session _session;
    private int _packetSize = 4096;
    private bool _marsRequested;
    private readonly Dictionary<ushort, SmpState> _smp = new Dictionary<ushort, SmpState>();

    private class SmpState
    {
        public uint SendSeq;
        public uint ReceivedSeq;
        public MemoryStream Message = new MemoryStream();
        public byte MessageType;
        public byte Status;
    }

    public TdsConnection(TcpClient client, Database database)
    {
        _client = client;
        _stream = client.GetStream();
        _session = new Session(database);
    }

    public void Run()
    {
        try
        {
            var plain = new MemoryStream();
            byte plainType = 0, plainStatus = 0;
            while (true)
            {
                var first = ReadExact(1);
                if (first == null) break;
                if (first[0] == SmpId)
                {
                    ReadSmpFrame();
                    continue;
                }
                var rest = ReadExact(7);
                if (rest == null) break;
                var header = new[] { first[0] }.Concat(rest).ToArray();
                int length = (header[2] << 8) | header[3];
                var body = ReadExact(length - 8) ?? throw new EndOfStreamException();
                if (plain.Length == 0) { plainType = header[0]; plainStatus = header[1]; }
                plain.Write(body);
                if ((header[1] & 0x01) != 0)
                {
                    var reply = Handle(plainType, plainStatus, plain.ToArray());
                    plain = new MemoryStream();
                    if (reply != null) WritePackets(reply, null);
                }
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        catch (Exception ex)
        {
            Console.Error.WriteLine("stand-in connection error: " + ex);
        }
        finally
        {
            _session.Dispose();
            _client.Close();
        }
    }

    private void ReadSmpFrame()
    {
        var header = ReadExact(15) ?? throw new EndOfStreamException();
        byte flags = header[0];
        ushort sid = BitConverter.ToUInt16(header, 1);
        int length = BitConverter.ToInt32(header, 3);
        uint seq = BitConverter.ToUInt32(header, 7);
        var payload = length > 16 ? ReadExact(length - 16) : Array.Empty<byte>();
        if (!_smp.TryGetValue(sid, out var state)) _smp[sid] = state = new SmpState();

        if ((flags & SmpSyn) != 0 || (flags & SmpAck) != 0) return;
        if ((flags & SmpFin) != 0)
        {
            WriteSmp(sid, SmpFin, Array.Empty<byte>(), state);
            _smp.Remove(sid);
            return;
        }
        if ((flags & SmpData) == 0) return;

        state.ReceivedSeq = seq;
        int packetLength = (payload[2] << 8) | payload[3];
        if (state.Message.Length == 0) { state.MessageType = payload[0]; state.Status = payload[1]; }
        state.Message.Write(payload, 8, packetLength - 8);
        if ((payload[1] & 0x01) == 0)
        {
            WriteSmp(sid, SmpAck, Array.Empty<byte>(), state);
            return;
        }
        var message = state.Message.ToArray();
        state.Message = new MemoryStream();
        var reply = Handle(state.MessageType, state.Status, message);
        if (reply != null) WritePackets(reply, sid);
    }

    private byte[] ReadExact(int count)
    {
        var buffer = new byte[count];
        int read = 0;
        while (read < count)
        {
            int n = _stream.Read(buffer, read, count - read);
            if (n == 0) return null;
            read += n;
        }
        return buffer;
    }

    private void WritePackets(byte[] payload, ushort? sid)
    {
        int max = _packetSize - 8;
        int offset = 0;
        byte packetId = 1;
        do
        {
            int chunk = Math.Min(max, payload.Length - offset);
            bool last = offset + chunk >= payload.Length;
            var packet = new byte[chunk + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)((chunk + 8) >> 8);
            packet[3] = (byte)((chunk + 8) & 0xff);
            // Bytes 4 and 5 hold the SPID, which stays 0 here, where SQL Server sends the
            // session's id.
            packet[6] = packetId++;
            Buffer.BlockCopy(payload, offset, packet, 8, chunk);
            if (sid.HasValue) WriteSmp(sid.Value, SmpData, packet, _smp[sid.Value]);
            else _stream.Write(packet);
            offset += chunk;
        } while (offset < payload.Length);
        _stream.Flush();
    }

    private void WriteSmp(ushort sid, byte flags, byte[] payload, SmpState state)
    {
        var frame = new byte[16 + payload.Length];
        frame[0] = SmpId;
        frame[1] = flags;
        BitConverter.GetBytes(sid).CopyTo(frame, 2);
        BitConverter.GetBytes(frame.Length).CopyTo(frame, 4);
        if (flags == SmpData) state.SendSeq++;
        BitConverter.GetBytes(state.SendSeq).CopyTo(frame, 8);
        BitConverter.GetBytes(state.ReceivedSeq + 4).CopyTo(frame, 12);
        payload.CopyTo(frame, 16);
        _stream.Write(frame);
    }

    // ---- messages ----

    private byte[] Handle(byte type, byte status, byte[] message)
    {
        if ((status & 0x08) != 0) _session.Reset();
        switch (type)
        {
            case 0x12: return PreLogin(message);
            case 0x10: return Login(message);
            case 0x01: return Batch(message);
            case 0x03: return Rpc(message);
            case 0x0E: return TransactionRequest(message);
            case 0x06:
                {
                    var w = new TokenWriter();
                    w.Done(0x0020, 0, null, TokenWriter.DoneToken);
                    return w.ToArray();
                }
            default:
                Console.Error.WriteLine("stand-in: message type " + type + " not supported");
                return null;
        }
    }

    private byte[] PreLogin(byte[] message)
    {
        // Read the client's options; remember whether it asks for MARS.
        for (int i = 0; i < message.Length && message[i] != 0xFF; i += 5)
        {
            int offset = (message[i + 1] << 8) | message[i + 2];
            int length = (message[i + 3] << 8) | message[i + 4];
            if (message[i] == 0x04 && length > 0) _marsRequested = message[offset] != 0;
        }
        var options = new List<(byte token, byte[] data)>
        {
            (0x00, new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }),
            (0x01, new byte[] { 0x02 }),
            (0x02, new byte[] { 0x00 }),
            (0x03, Array.Empty<byte>()),
            (0x04, new byte[] { (byte)(_marsRequested ? 1 : 0) })
        };
        var result = new MemoryStream();
        int dataOffset = options.Count * 5 + 1;
        foreach (var (token, data) in options)
        {
            result.WriteByte(token);
            result.WriteByte((byte)(dataOffset >> 8)); result.WriteByte((byte)dataOffset);
            result.WriteByte((byte)(data.Length >> 8)); result.WriteByte((byte)data.Length);
            dataOffset += data.Length;
        }
        result.WriteByte(0xFF);
        foreach (var (_, data) in options) result.Write(data);
        return result.ToArray();
    }

    /// <summary>
    /// No login name or password is checked here, and a LOGINACK is always sent, where SQL Server
    /// rejects a failed login with an error. Only the packet size and the database are taken from
    /// LOGIN7.
    /// </summary>
    private byte[] Login(byte[] message)
    {
        int requested = BitConverter.ToInt32(message, 8);
        if (requested >= 512 && requested <= 32767) _packetSize = requested;
        int databaseOffset = BitConverter.ToUInt16(message, 68);
        int databaseLength = BitConverter.ToUInt16(message, 70);
        var database = Encoding.Unicode.GetString(message, databaseOffset, databaseLength * 2);
        if (!string.IsNullOrEmpty(database)) _session.CurrentDatabase = database;

        var w = new TokenWriter();
        w.EnvChangeString(1, _session.CurrentDatabase, "master");
        w.EnvChangeBytes(7, TdsType.Collation, Array.Empty<byte>());
        w.EnvChangeString(4, _packetSize.ToString(), "4096");
        w.LoginAck();
        w.Done(0, 0, null, TokenWriter.DoneToken);
        return w.ToArray();
    }

    private static int SkipAllHeaders(byte[] message)
    {
        return BitConverter.ToInt32(message, 0);
    }

    private byte[] Batch(byte[] message)
    {
        int start = SkipAllHeaders(message);
        var sql = Encoding.Unicode.GetString(message, start, message.Length - start);
        var w = new TokenWriter();
        _session.RunBatch(sql, w);
        return w.ToArray();
    }

    private byte[] TransactionRequest(byte[] message)
    {
        int pos = SkipAllHeaders(message);
        int request = BitConverter.ToUInt16(message, pos);
        var w = new TokenWriter();
        try
        {
            // Only begin (5), commit (7) and rollback (8) do anything here. Any other request,
            // such as saving a transaction, gets a bare DONE, where SQL Server carries it out. The
            // isolation level and transaction name sent with a begin are not read.
            switch (request)
            {
                case 5:
                    w.EnvChangeBytes(8, _session.BeginTransaction(), Array.Empty<byte>());
                    break;
                case 7:
                    w.EnvChangeBytes(9, Array.Empty<byte>(), _session.CommitTransaction());
                    break;
                case 8:
                    w.EnvChangeBytes(10, Array.Empty<byte>(), _session.RollbackTransaction());
                    break;
            }
            w.Done(0, 0, null, TokenWriter.DoneToken);
        }
        catch (SqlError error)
        {
            w.Error(error);
            w.Done(0x0002, 0, null, TokenWriter.DoneToken);
        }
        return w.ToArray();
    }

    private byte[] Rpc(byte[] message)
    {
        var r = new TdsReader(message, SkipAllHeaders(message));
        int nameLength = r.UInt16();
        string procedure;
        if (nameLength == 0xFFFF)
        {
            int id = r.UInt16();
            procedure = id == 10 ? "sp_executesql" : "#" + id;
        }
        else
        {
            procedure = r.Unicode(nameLength);
        }
        r.UInt16();
        var parameters = new List<RpcParameter>();
        // Parameter reading stops at the 0x80 or 0xFF separator, so only the first procedure of a
        // batched RPC message is run, whereas SQL Server runs each of them in turn.
        while (!r.End && r.Peek() != 0x80 && r.Peek() != 0xFF)
        {
            var p = new RpcParameter { Name = r.Unicode(r.Byte()) };
            p.Output = (r.Byte() & 0x01) != 0;
            p.Type = r.TypeInfo();
            p.Value = r.Value(p.Type);
            parameters.Add(p);
        }
        var w = new TokenWriter();
        _session.RunProcedure(procedure, parameters, w);
        return w.ToArray();
    }
}

public class RpcParameter
{
    public string Name;
    public bool Output;
    public TdsType Type;
    public object Value;
}
