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

        private string ipAddressRaw;

        internal static Port Create()
        {
            return new TcpPort();
        }

        public TcpPort()
        {
            Dictionary<int, Connection> dic = new Dictionary<int, Connection>();
            dic.Add(9100, new Connection());
            dic.Add(26100, new Connection());
            this.portSockets = dic;
        }

        public override int Open(string address)
        {
            return this.TcpOpen(address, 9100);
        }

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
        private int TcpOpen(string ipAddress, int port)
        {
            try
            {
                Connection tcpPortSockets;
                if (!this.portSockets.TryGetValue(port, out tcpPortSockets)) return -9999;

                // IPアドレス形式かどうかをチェック
                if (!Port.IP_ADDRESS_REGEX.IsMatch(ipAddress)) return -9999;
                this.ipAddressRaw = ipAddress;

                // 未接続化どうか
                if (tcpPortSockets.GetSocket() != null) return -11;

                tcpPortSockets.SetSocket(new Java.Net.Socket());
                try
                {
                    tcpPortSockets.GetSocket().Connect(new Java.Net.InetSocketAddress(Java.Net.InetAddress.GetByName(ipAddress), port), TCP_CONNECT_TIMEOUT);
                    tcpPortSockets.GetSocket().TcpNoDelay = true;
                    tcpPortSockets.SetInput(new Java.IO.BufferedInputStream(tcpPortSockets.GetSocket().InputStream));
                    tcpPortSockets.SetOutput(new Java.IO.BufferedOutputStream(tcpPortSockets.GetSocket().OutputStream));
                }
                catch (System.Exception)
                {
                    // 接続できなかったソケットを閉じる
                    tcpPortSockets.CloseAll();
                    throw;
                }
                return 0;
            }
            catch (System.Exception)
            {
                return -21;
            }
        }

        private void TcpClose(int port)
        {
            Connection tcpPortSockets;
            if (!this.portSockets.TryGetValue(port, out tcpPortSockets)) return;
            // ソケットを閉じる
            if (tcpPortSockets.GetSocket() != null && tcpPortSockets.GetSocket().IsConnected)
            {
                try
                {
                    tcpPortSockets.GetSocket().ShutdownOutput();
                }
                catch (System.Exception)
                {
                }

                try
                {
                    while (true)
                    {
                        if (tcpPortSockets.GetInput() == null) break;
                        int available = tcpPortSockets.GetInput().Available();
                        if (available <= 0) break;
                        tcpPortSockets.GetInput().Read(new byte[available > MAX_READ_SIZE ? MAX_READ_SIZE : available]);
                    }
                }
                catch (System.Exception)
                {
                }
            }
            tcpPortSockets.CloseAll();
        }

        private int TcpRead(out byte[] bytes, int timeout, int port)
        {
            bytes = null;
            Connection tcpPortSockets;
            if (!this.portSockets.TryGetValue(port, out tcpPortSockets)) return -9999;

            List<byte> readData = new List<byte>();
            try
            {
                // 受信データがなくなるまで、指定時間まで受信する
                DateTime dateTime = DateTime.Now;
                while ((DateTime.Now - dateTime).TotalMilliseconds < (double)timeout)
                {
                    if (tcpPortSockets.GetInput() == null) return -12;
                    int available = tcpPortSockets.GetInput().Available();
                    if (available > 0)
                    {
                        byte[] buffer = new byte[available];
                        tcpPortSockets.GetInput().Read(buffer);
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
                return -201;
            }
            catch (System.Exception)
            {
                return -21;
            }
        }

        private int TcpWrite(byte[] bytes, int timeout, int port)
        {
            Connection tcpPortSockets;
            if (!this.portSockets.TryGetValue(port, out tcpPortSockets)) return -9999;

            DateTime dateTime = DateTime.Now;
            // ソケットのバッファに書き込む
            if (tcpPortSockets.GetOutput() == null) return -21;
            try
            {
                tcpPortSockets.GetOutput().Write(bytes);
                tcpPortSockets.GetOutput().Flush();
                if ((DateTime.Now - dateTime).TotalMilliseconds >= timeout)
                {
                    return -201;
                }
                return 0;
            }
            catch (System.Exception)
            {
                return -21;
            }
        }

        #endregion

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
                int timout = 10000;
                do
                {
                    TcpRead(out byte[] buffer, 1000, 26100);
                    if (buffer != null && buffer.Length > 0)
                    {
                        readData.AddRange(buffer);
                    }
                    else
                    {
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
                } while ((DateTime.Now - dateTime).TotalMilliseconds < timout);

                return 0;
            }
            finally
            {
                TcpClose(26100);
                TcpClose(26100);
                TcpClose(9100);
            }
        }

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
