/*
 * Checks the command strings Packet builds and the fields it parses from replies, including failed
 * reads and malformed replies.
 */
using Xunit;

namespace UnitedUI.Tests
{
    /// <summary>
    /// The commands Packet builds and the reply fields and rules that JigTests do not reach.
    /// </summary>
    public class PacketTests
    {
        [Fact]
        public void CommandStrings()
        {
            Assert.Equal("@RR1004#", Packet.GetSendPacketString(Packet.Kinds.RegRead, "1004"));
            // A bool argument ends the command in E for true and D for false.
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
        }

        [Fact]
        public void FailedRegisterReads()
        {
            Packet failed = new Packet("@RRFF#");
            // A failed read gives F as Succ, with RCount -1 and no RegData.
            Assert.Equal(("F", -1), (failed.Succ, failed.RCount));
            Assert.Null(failed.RegData);
            Assert.Equal(-1, new Packet("@RA00#").RCount);
        }

        [Fact]
        public void JigReplies()
        {
            Packet fw = new Packet("@HFV1.0020261214STANDIN#");
            Assert.Equal(("V1.00", "20261214", "STANDIN"), (fw.FWVersion, fw.FWMakeDate, fw.FWTargetIC));
            Assert.Equal("LIB1.0", new Packet("@HLLIB1.0#").JigLibVer);
            // Parsing an address reply stores the address in Define.GV as both the jig's I2C
            // address and the chip id, so building the packet alone has that effect.
            new Packet("@HI4A#");
            Assert.Equal(0x4A, Define.GV.JI.I2cAddr);
            Assert.Equal(0x4A, Define.GV.ChipId);
        }

        [Fact]
        public void UnknownHeadAndShortFieldAreNoPackets()
        {
            // Neither an unknown head nor a too-short field throws; both just leave IsPacket
            // false.
            Assert.False(new Packet("@ZZ12#").IsPacket);
            Assert.False(new Packet("@RP0001#").IsPacket);
        }
    }
}
