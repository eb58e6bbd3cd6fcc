// Stand-in for a network printer (a device can't be had here): listens on the data port
// and the reset port, keeps the bytes it is sent, answers with the bytes it was given,
// and answers the reset command with its notify.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Printer
{
    public class TcpPrinter : IDisposable
    {
        private static readonly byte[] ResetCommand = { 0x53, 0x49, 0x49, 0x00, 0x00, 0xc0, 0x40, 0x00, 0x00, 0x00, 0x00, 0x08, 0x00 };
        private static readonly byte[] ResetNotify = { 0x53, 0x49, 0x49, 0x00, 0x00, 0xc1, 0x40, 0x00, 0x00, 0x00, 0x00, 0x08, 0x00 };

        private readonly List<TcpListener> listeners = new List<TcpListener>();
        private readonly List<byte> received = new List<byte>();
        private readonly List<byte> resetReceived = new List<byte>();

        /// <summary>Bytes that the printer answers to what it receives on the data port</summary>
        public byte[] Reply { get; set; } = new byte[0];

        /// <summary>Whether the printer answers the reset command with its notify</summary>
        public bool NotifiesReset { get; set; } = true;

        public TcpPrinter(int dataPort = 9100, int resetPort = 26100)
        {
            Listen(dataPort, (stream, bytes) =>
            {
                lock (received) received.AddRange(bytes);
                if (Reply.Length > 0) stream.Write(Reply, 0, Reply.Length);
            });
            Listen(resetPort, (stream, bytes) =>
            {
                lock (resetReceived)
                {
                    resetReceived.AddRange(bytes);
                    if (!NotifiesReset || !Contains(resetReceived, ResetCommand)) return;
                    resetReceived.Clear();
                }
                stream.Write(ResetNotify, 0, ResetNotify.Length);
                ResetCount++;
            });
        }

        public byte[] Received
        {
            get { lock (received) return received.ToArray(); }
        }

        public int ResetCount { get; private set; }

        private void Listen(int port, Action<NetworkStream, byte[]> onReceive)
        {
            // Binds only to loopback, so only clients on the same machine can reach this printer,
            // unlike a real network printer.
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            listeners.Add(listener);
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await listener.AcceptTcpClientAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Serve(client, onReceive));
                }
            });
        }

        private static void Serve(TcpClient client, Action<NetworkStream, byte[]> onReceive)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                byte[] buffer = new byte[4096];
                try
                {
                    int count;
                    while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        byte[] bytes = new byte[count];
                        Array.Copy(buffer, bytes, count);
                        onReceive(stream, bytes);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private static bool Contains(List<byte> data, byte[] command)
        {
            for (int i = 0; i + command.Length <= data.Count; i++)
            {
                int j = 0;
                while (j < command.Length && data[i + j] == command[j]) j++;
                if (j == command.Length) return true;
            }
            return false;
        }

        public void Dispose()
        {
            foreach (TcpListener listener in listeners) listener.Stop();
        }
    }
}
