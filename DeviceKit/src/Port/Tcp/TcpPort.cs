/*
 * Provides a Port over TCP sockets, keeping one Connection per remote port number in a dictionary
 * filled by the constructor. Port 9100 serves the public Open, Close, Read and Write, and port
 * 26100 is used only inside Reset. Each public call forwards to a private Tcp helper that looks up
 * the Connection by port number and returns an ErrorCode value rather than throwing. Open must
 * succeed before Read or Write, because they use the streams that Open stores in the Connection.
 * Reset reuses the address saved by the last Open to reach port 26100, then closes both
 * connections.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DeviceKit.Common;

namespace DeviceKit.Port.Tcp
{
    public class TcpPort : Port
    {
        /// <summary>
        /// Port
        /// </summary>
        private Dictionary<int, Connection> portSockets;

        /// <summary>
        /// Set by TcpOpen once the address passes the regex, even if the connect later fails; Reset
        /// reads it to reach the same host. Null until an Open call has got that far.
        /// </summary>
        private string ipAddressRaw;

        internal static Port Create()
        {
            return new TcpPort();
        }

        public TcpPort()
        {
            // Each Connection starts with a null socket, which TcpOpen treats as not yet
            // connected.
            this.portSockets = new Dictionary<int, Connection>();
            this.portSockets.Add(9100, new Connection());
            this.portSockets.Add(26100, new Connection());
        }

        public override int Open(string address)
        {
            return this.TcpOpen(address, 9100);
        }

        /// <summary>
        /// Only the Address of the DeviceInfo is used, so this behaves exactly like Open(string).
        /// </summary>
        public override int Open(DeviceInfo deviceInfo)
        {
            return this.Open(deviceInfo.Address);
        }

        public override void Close()
        {
            this.TcpClose(9100);
        }

        public override int Read(out byte[] bytes, int timeout)
        {
            return this.TcpRead(out bytes, timeout, 9100);
        }

        public override int Write(byte[] bytes, int timeout)
        {
            return this.TcpWrite(bytes, timeout, 9100);
        }

        #region TCP
        /// <summary>
        /// Any failure, including the rethrow from the inner catch, becomes DeviceNotConnected, so
        /// callers never see an exception. SharingViolation is returned when the Connection already
        /// holds a socket, so a second Open without Close fails instead of replacing it.
        /// </summary>
        private int TcpOpen(string ipAddress, int port)
        {
            try
            {
                Connection connection;
                if (!this.portSockets.TryGetValue(port, out connection)) return ErrorCode.InvalidParameter;

                // IPアドレス形式かどうかをチェック
                if (!Port.IP_ADDRESS_REGEX.IsMatch(ipAddress)) return ErrorCode.InvalidParameter;
                this.ipAddressRaw = ipAddress;

                // 未接続化どうか
                if (connection.GetSocket() != null) return ErrorCode.SharingViolation;

                connection.SetSocket(new Java.Net.Socket());
                try
                {
                    connection.GetSocket().Connect(new Java.Net.InetSocketAddress(Java.Net.InetAddress.GetByName(ipAddress), port), TCP_CONNECT_TIMEOUT);
                    // Disables Nagle batching so small writes are sent without waiting for more
                    // data.
                    connection.GetSocket().TcpNoDelay = true;
                    connection.SetInput(new Java.IO.BufferedInputStream(connection.GetSocket().InputStream));
                    connection.SetOutput(new Java.IO.BufferedOutputStream(connection.GetSocket().OutputStream));
                }
                catch (System.Exception)
                {
                    // 接続できなかったソケットを閉じる
                    connection.CloseAll();
                    // Rethrown after CloseAll has cleared the half-built Connection, so the outer
                    // catch reports DeviceNotConnected and a later Open can start fresh.
                    throw;
                }
                return ErrorCode.Success;
            }
            catch (System.Exception)
            {
                return ErrorCode.DeviceNotConnected;
            }
        }

        /// <summary>
        /// Unknown port numbers are ignored. Shutdown and draining happen only for a connected
        /// socket, and their errors are swallowed so that CloseAll at the end always runs.
        /// </summary>
        private void TcpClose(int port)
        {
            Connection connection;
            if (!this.portSockets.TryGetValue(port, out connection)) return;
            // ソケットを閉じる
            if (connection.GetSocket() != null && connection.GetSocket().IsConnected)
            {
                try
                {
                    connection.GetSocket().ShutdownOutput();
                }
                catch (System.Exception)
                {
                }

                try
                {
                    // Discards pending input in requests of at most MAX_READ_SIZE bytes until
                    // Available reports nothing or the input is gone. If MAX_READ_SIZE were 4096
                    // and 5000 bytes were pending, the first request would ask for 4096 and the
                    // next for whatever remains.
                    while (true)
                    {
                        if (connection.GetInput() == null) break;
                        int available = connection.GetInput().Available();
                        if (available <= 0) break;
                        connection.GetInput().Read(new byte[available > MAX_READ_SIZE ? MAX_READ_SIZE : available]);
                    }
                }
                catch (System.Exception)
                {
                }
            }
            connection.CloseAll();
        }

        /// <summary>
        /// Polls Available every 100 ms. As soon as a poll finds nothing new after at least one
        /// chunk has arrived, it returns the byte count, so one idle poll marks the end of a
        /// message. With a timeout of 1000 and no data, about ten polls run before Timedout with an
        /// empty array. A timeout of zero or less skips the loop and returns Timedout at once.
        /// </summary>
        private int TcpRead(out byte[] bytes, int timeout, int port)
        {
            bytes = null;
            Connection connection;
            if (!this.portSockets.TryGetValue(port, out connection)) return ErrorCode.InvalidParameter;

            List<byte> readData = new List<byte>();
            try
            {
                // 受信データがなくなるまで、指定時間まで受信する
                DateTime dateTime = DateTime.Now;
                while ((DateTime.Now - dateTime).TotalMilliseconds < timeout)
                {
                    // Reached when Open never succeeded or Close has cleared the streams.
                    if (connection.GetInput() == null) return ErrorCode.PortNotOpened;
                    int available = connection.GetInput().Available();
                    if (available > 0)
                    {
                        byte[] buffer = new byte[available];
                        connection.GetInput().Read(buffer);
                        readData.AddRange(buffer);
                    }
                    else if (readData.Count > 0)
                    {
                        // 受信したデータがある場合は、受信終了
                        bytes = readData.ToArray();
                        return bytes.Length;
                    }
                    // 一秒に10リクエストで受信する
                    Thread.Sleep(100);
                }
                // タイムアウトする場合は、受信したデータがあってもタイムアウト扱いとする
                bytes = readData.ToArray();
                return ErrorCode.Timedout;
            }
            catch (System.Exception)
            {
                return ErrorCode.DeviceNotConnected;
            }
        }

        /// <summary>
        /// The timeout does not limit the write itself; it is compared only after Write and Flush
        /// return, so a write that takes too long still completes and then reports Timedout.
        /// </summary>
        private int TcpWrite(byte[] bytes, int timeout, int port)
        {
            Connection connection;
            if (!this.portSockets.TryGetValue(port, out connection)) return ErrorCode.InvalidParameter;

            DateTime dateTime = DateTime.Now;
            // ソケットのバッファに書き込む
            if (connection.GetOutput() == null) return ErrorCode.DeviceNotConnected;
            try
            {
                connection.GetOutput().Write(bytes);
                connection.GetOutput().Flush();
                if ((DateTime.Now - dateTime).TotalMilliseconds >= timeout)
                {
                    return ErrorCode.Timedout;
                }
                return ErrorCode.Success;
            }
            catch (System.Exception)
            {
                return ErrorCode.DeviceNotConnected;
            }
        }

        #endregion

        /// <summary>
        /// Opens port 26100 and sends escCommand, then reads in one-second rounds for up to ten
        /// seconds until a 13-byte run equal to ntfCommand is found in the collected data. Helper
        /// return codes are not checked, and Success is returned whenever no exception escapes. The
        /// finally block also closes port 9100, so the caller must call Open again after Reset.
        /// </summary>
        public override int Reset()
        {
            // 通常ポートのリセット
            byte[] escCommand = new byte[] { 0x53, 0x49, 0x49, 0x00, 0x00, 0xc0, 0x40, 0x00, 0x00, 0x00, 0x00, 0x08, 0x00 };
            // 通知ポートのリセット
            byte[] ntfCommand = new byte[] { 0x53, 0x49, 0x49, 0x00, 0x00, 0xc1, 0x40, 0x00, 0x00, 0x00, 0x00, 0x08, 0x00 };

            try
            {
                TcpOpen(this.ipAddressRaw, 26100);
                TcpWrite(escCommand, 1000, 26100);
                // ネットIFユニットからリセット完了通知が送信されてくるまで待つ(10秒待っても応答がない場合は、強制的に正常と見做す)
                List<byte> readData = new List<byte>();
                bool judge = true;
                DateTime dateTime = DateTime.Now;
                do
                {
                    TcpRead(out byte[] buffer, 1000, 26100);
                    if (buffer != null && buffer.Length > 0)
                    {
                        readData.AddRange(buffer);
                    }
                    else
                    {
                        // Matching runs only after a round returns no data. Every position whose
                        // byte equals the first byte of ntfCommand and that has at least 13 bytes
                        // after it is checked, and judge ends false only if the last such position
                        // matches all 13 bytes.
                        for (int i = 0; i < readData.Count; i++)
                        {
                            if ((readData[i] == ntfCommand[0]) && ((readData.Count - i) >= 13))
                            {
                                judge = false;
                                for (int j = 0; j < 13; j++)
                                {
                                    if (readData[i + j] != ntfCommand[j])
                                    {
                                        judge = true;
                                    }
                                }
                            }
                        }
                    }
                    if (judge == false)
                    {
                        break;
                    }
                } while ((DateTime.Now - dateTime).TotalMilliseconds < 10000);

                return ErrorCode.Success;
            }
            finally
            {
                TcpClose(26100);
                TcpClose(26100);
                TcpClose(9100);
            }
        }

        /// <summary>
        /// Holds one socket and its buffered streams; all three are null before TcpOpen sets them
        /// and after CloseAll.
        /// </summary>
        internal class Connection
        {
            private Java.Net.Socket socket;
            private Java.IO.BufferedInputStream input;
            private Java.IO.BufferedOutputStream output;

            public Java.Net.Socket GetSocket()
            {
                return socket;
            }

            public void SetSocket(Java.Net.Socket value)
            {
                socket = value;
            }

            public Java.IO.BufferedInputStream GetInput()
            {
                return input;
            }

            public void SetInput(Java.IO.BufferedInputStream value)
            {
                input = value;
            }

            public Java.IO.BufferedOutputStream GetOutput()
            {
                return output;
            }

            public void SetOutput(Java.IO.BufferedOutputStream value)
            {
                output = value;
            }

            /// <summary>
            /// Closes the input, then the output, then the socket, each in its own try so that a
            /// failure in one does not stop the others. The finally blocks null every field
            /// regardless, which returns the Connection to the state TcpOpen expects.
            /// </summary>
            public void CloseAll()
            {
                try
                {
                    if (GetInput() != null) GetInput().Close();
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    SetInput(null);
                }
                try
                {
                    if (GetOutput() != null) GetOutput().Close();
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    SetOutput(null);
                }
                try
                {
                    if (GetSocket() != null) GetSocket().Close();
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    SetSocket(null);
                }
            }
        }
    }
}
