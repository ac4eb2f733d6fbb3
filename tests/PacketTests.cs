using System.Linq;
using Xunit;

namespace UnitedUI.Tests
{
    /// <summary>
    /// The commands Packet builds and the replies it parses, with the state they set.
    /// </summary>
    public class PacketTests
    {
        [Fact]
        public void CommandStrings()
        {
            Assert.Equal("@RR1004#", Packet.GetSendPacketString(Packet.Kinds.RegRead, "1004"));
            Assert.Equal("@HS50#", Packet.GetSendPacketString(Packet.Kinds.HwSetJigI2cAddr, "50"));
            Assert.Equal("@RTE#", Packet.GetSendPacketString(Packet.Kinds.RegMonTouch, true));
            Assert.Equal("@RMD#", Packet.GetSendPacketString(Packet.Kinds.RegMonMfm, false));
            Assert.Equal("@HF#", Packet.GetSendPacketString(Packet.Kinds.HwReadJigFwVer));
        }

        [Fact]
        public void MonitorReplies()
        {
            Assert.Equal("010000000", new Packet("@RT010000000#").Touch);
            Packet percent = new Packet("@RO000112.345#");
            Assert.Equal(("0001", "12.345"), (percent.Channel, percent.Percent));
            Packet mfm = new Packet("@RM0D" + string.Concat(Enumerable.Range(1, 9).Select(i => i.ToString("X8"))) + "#");
            Assert.Equal(12, mfm.MfmNo);
            Assert.Equal("00000009", mfm.MfmData[8]);
        }

        [Fact]
        public void RegisterReplies()
        {
            Packet read = new Packet("@RR02A1B2#");
            Assert.Equal(("S", 2, "A1B2"), (read.Succ, read.RCount, read.RegData));
            Packet failed = new Packet("@RRFF#");
            Assert.Equal(("F", -1), (failed.Succ, failed.RCount));
            Assert.Null(failed.RegData);
            Assert.Equal(-1, new Packet("@RA00#").RCount);
            Packet write = new Packet("@RWS0102FF#");
            Assert.Equal("S", write.Succ);
            Assert.Equal(new[] { "01", "02", "FF" }, write.VerifyResult);
            new Packet("@RX1A5C#");
            Assert.Equal("1A", Define.RegControl.OneByteAddr);
            Assert.Equal("5C", Define.RegControl.GetVal("1A"));
        }

        [Fact]
        public void JigReplies()
        {
            new Packet("@HR0101#");
            Assert.Equal("0101", Define.GV.Relay.Status);
            Packet fw = new Packet("@HFV1.0020261214STANDIN#");
            Assert.Equal(("V1.00", "20261214", "STANDIN"), (fw.FWVersion, fw.FWMakeDate, fw.FWTargetIC));
            Assert.Equal("LIB1.0", new Packet("@HLLIB1.0#").JigLibVer);
            new Packet("@HI4A#");
            Assert.Equal(0x4A, Define.GV.JI.I2cAddr);
            Assert.Equal(0x4A, Define.GV.ChipId);
        }

        [Fact]
        public void UnknownHeadAndShortFieldAreNoPackets()
        {
            Assert.False(new Packet("@ZZ12#").IsPacket);
            Assert.False(new Packet("@RP0001#").IsPacket);
        }
    }
}
