// Stand-in for Java.Lang / Java.IO / Java.Net (Android's Java APIs can't be had here):
// only the members that this code base calls, handing the real work on to System.Net.Sockets.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class SecurityException : Exception
    {
        public SecurityException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class IOException : Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }

    public class File : Java.Lang.Object
    {
    }

    public class BufferedInputStream
    {
        private readonly Stream stream;

        public BufferedInputStream(Stream stream)
        {
            this.stream = stream;
        }

        public int Available()
        {
            return stream is NetworkStream network ? network.Socket.Available : (int)(stream.Length - stream.Position);
        }

        public int Read(byte[] buffer)
        {
            return stream.Read(buffer, 0, buffer.Length);
        }

        public void Close()
        {
            stream.Close();
        }
    }

    public class BufferedOutputStream
    {
        private readonly BufferedStream stream;

        public BufferedOutputStream(Stream stream)
        {
            this.stream = new BufferedStream(stream);
        }

        public void Write(byte[] buffer)
        {
            stream.Write(buffer, 0, buffer.Length);
        }

        public void Flush()
        {
            stream.Flush();
        }

        public void Close()
        {
            stream.Close();
        }
    }
}

namespace Java.Net
{
    public class InetAddress
    {
        internal IPAddress Address { get; private set; }

        public static InetAddress GetByName(string host)
        {
            return new InetAddress { Address = Dns.GetHostAddresses(host)[0] };
        }
    }

    public class InetSocketAddress
    {
        internal IPEndPoint EndPoint { get; }

        public InetSocketAddress(InetAddress address, int port)
        {
            EndPoint = new IPEndPoint(address.Address, port);
        }
    }

    public class Socket
    {
        private readonly TcpClient client = new TcpClient();

        public void Connect(InetSocketAddress address, int timeout)
        {
            // A timeout throws a plain IOException here, not Android's SocketTimeoutException, and
            // the connect attempt is left running. A refused connection comes out as an
            // AggregateException from Wait.
            if (!client.ConnectAsync(address.EndPoint.Address, address.EndPoint.Port).Wait(timeout)) throw new Java.IO.IOException("connect timed out");
        }

        public bool TcpNoDelay
        {
            get => client.NoDelay;
            set => client.NoDelay = value;
        }

        public Stream InputStream => client.GetStream();

        public Stream OutputStream => client.GetStream();

        public bool IsConnected => client.Connected;

        public void ShutdownOutput()
        {
            client.Client.Shutdown(SocketShutdown.Send);
        }

        public void Close()
        {
            client.Close();
        }
    }
}

namespace Java.Util
{
    public class Locale
    {
        private readonly string name;

        public Locale(string language, string country)
        {
            name = string.IsNullOrEmpty(country) ? language : language + "_" + country;
        }

        /// <summary>The device's locale</summary>
        public static Locale Default { get; set; } = new Locale("en", "US");

        public override string ToString() => name;
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
