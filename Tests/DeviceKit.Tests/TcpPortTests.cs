using DeviceKit.Common;
using DeviceKit.Port;
using Printer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeviceKit.Tests
{
    public class TcpPortTests
    {
        [Fact]
        public void Port_writes_reads_and_resets_over_tcp()
        {
            using (TcpPrinter printer = new TcpPrinter { Reply = new byte[] { 0x10, 0x20 } })
            {
                Port.Port port = Port.Port.Create(PortType.Tcp);
                Assert.Equal(ErrorCode.Success, port.Open(new DeviceInfo(PortType.Tcp, ProductID.Unknown, "printer", "127.0.0.1")));
                Assert.Equal(ErrorCode.Success, port.Write(new byte[] { 0x1b, 0x40 }, 1000));
                // On success Read returns the byte count, here 2, rather than ErrorCode.Success.
                Assert.Equal(2, port.Read(out byte[] reply, 3000));
                Assert.Equal(new byte[] { 0x10, 0x20 }, reply);
                Assert.Equal(ErrorCode.Success, port.Reset());
                Assert.Equal(1, printer.ResetCount);
                // Reset leaves the connection closed, so a later Write reports DeviceNotConnected
                // and the printer sees only the first command.
                Assert.Equal(ErrorCode.DeviceNotConnected, port.Write(new byte[] { 0x00 }, 1000));
                Assert.Equal(new byte[] { 0x1b, 0x40 }, printer.Received);
            }
        }

        [Fact]
        public void Open_rejects_invalid_address_second_open_and_missing_printer()
        {
            Assert.Equal(ErrorCode.InvalidParameter, Port.Port.Create(PortType.Tcp).Open("192.168.1"));
            Port.Port port = Port.Port.Create(PortType.Tcp);
            // Nothing is listening yet, so the connect fails; the same port object still opens
            // once a printer is up.
            Assert.Equal(ErrorCode.DeviceNotConnected, port.Open("127.0.0.1"));
            using (new TcpPrinter())
            {
                Assert.Equal(ErrorCode.Success, port.Open("127.0.0.1"));
                // A second Open on a port that is already open is refused and does not replace the
                // connection.
                Assert.Equal(ErrorCode.SharingViolation, port.Open("127.0.0.1"));
                port.Close();
            }
        }

        [Fact]
        public void Write_and_read_fail_when_not_open()
        {
            Port.Port port = Port.Port.Create(PortType.Tcp);
            // An unopened port answers Write and Read with different codes.
            Assert.Equal(ErrorCode.DeviceNotConnected, port.Write(new byte[] { 0x00 }, 1000));
            Assert.Equal(ErrorCode.PortNotOpened, port.Read(out _, 1000));
        }

        [Fact]
        public void Read_times_out_without_reply()
        {
            using (new TcpPrinter())
            {
                Port.Port port = Port.Port.Create(PortType.Tcp);
                port.Open("127.0.0.1");
                Assert.Equal(ErrorCode.Timedout, port.Read(out byte[] reply, 500));
                // After a timeout the out array is empty, not null.
                Assert.Empty(reply);
                port.Close();
            }
        }

        [Fact]
        public void Reset_without_notify_gives_up_and_closes()
        {
            using (TcpPrinter printer = new TcpPrinter { NotifiesReset = false })
            {
                Port.Port port = Port.Port.Create(PortType.Tcp);
                port.Open("127.0.0.1");
                // Reset still reports Success when the printer never confirms it, but the port is
                // closed afterwards.
                Assert.Equal(ErrorCode.Success, port.Reset());
                Assert.Equal(0, printer.ResetCount);
                Assert.Equal(ErrorCode.PortNotOpened, port.Read(out _, 100));
            }
        }
    }
}
