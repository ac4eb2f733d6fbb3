/*
 * Converts between the jig's serial strings, which are one leading character, a two-character
 * head, a body and one trailing character, and typed packet fields. On receive, the constructor
 * calls RecvSet, which cuts out the head and body. It then calls _set_pkkind to map the head to a
 * Kinds value, and _set_pk to split the body by that kind into fields read through the properties.
 * Some kinds also write straight into shared Define state: RegControl, GV and the open forms. On
 * send, the static GetSendPacketString builds "@" + head + body + "#" by looking the head up in
 * m_dicPacket by the position of the Kinds value.
 */
using System;
using System.Linq;

namespace UnitedUI
{
    class Packet
    {
        public enum Kinds
        {
            None = -1,
            RegMonTouch,
            RegMonPercent,
            RegMonPercentOneCh,
            RegMonMfm,
            RegRead,
            RegWrite,
            RegReadChipId,
            RegWriteChipId,
            RegReadBaseInfo,
            RegSwReset,
            RegSingleRead,
            RegSingleWrite,
            MonReadMonInterval,
            MonSetMonInterval,
            HwReadRelayStatus,
            HwSetRelayStatus,
            HwReadJigFwVer,
            HwReadJigLibVer,
            HwReadJigI2cSpeed,
            HwSetJigI2cSpeed,
            HwReadJigI2cAddr,
            HwSetJigI2cAddr,
        }
        /// <summary>
        /// Set true by _set_pkkind for a recognized head, and cleared for an unknown head or when
        /// parsing the body throws.
        /// </summary>
        private bool m_bPKData;
        private string m_sRecv;
        /// <summary>
        /// The only property with a setter; the receive path fills it with the whole body of an
        /// "HL" packet.
        /// </summary>
        public string JigLibVer
        {
            get { return m_jigLibVer; }
            set { m_jigLibVer = value; }
        }
        private Kinds m_PKKind;
        private string m_sHead;
        private string m_sData;
        private string m_sTouch;
        private string m_sChStr;
        private string m_sPercent;
        private int m_iRCnt;
        private string m_sRegData;
        private string m_sChipID;
        private int m_iMfmNo;
        private string m_sSucc;
        private string m_sFWVer;
        private string m_sMakeDate;
        private string m_sFWTargetIC;
        private string m_jigLibVer;
        private ushort m_jigI2cSpeed;
        private ushort m_monInterval;

        /// <summary>
        /// 수신스트링이 정상팬킷인지..
        /// </summary>
        public bool IsPacket
        {
            get { return m_bPKData; }
        }

        /// <summary>
        /// 수신한 팬킷 종류..
        /// </summary>
        public Kinds Kind
        {
            get { return m_PKKind; }
        }

        /// <summary>
        /// Percent 정보 채널..
        /// </summary>
        public string Channel
        {
            get { return m_sChStr; }
        }

        /// <summary>
        /// Percent 정보
        /// </summary>
        public string Percent
        {
            get { return m_sPercent; }
        }

        /// <summary>
        /// 레지스터 카운트..
        /// </summary>
        public int RCount
        {
            get { return m_iRCnt; }
        }

        /// <summary>
        /// 레지스터셋..
        /// </summary>
        public string RegData
        {
            get { return m_sRegData; }
        }

        /// <summary>
        /// 레지스터 작업, 칩ID 작업 성공실패유무..
        /// </summary>
        public string Succ
        {
            get { return m_sSucc; }
        }

        /// <summary>
        /// 터치정보,
        /// </summary>
        public string Touch
        {
            get { return m_sTouch; }
        }
        /// <summary>
        /// Nine slots, one per channel, refilled in place by each "RM" packet; MfmData hands out
        /// this same array, not a copy.
        /// </summary>
        private string[] m_asMfmData = new string[Define.MAX_CH_CNT];
        /// <summary>
        /// Filled only by an "RW" reply, with three two-character fields; for every other kind the
        /// entries stay null.
        /// </summary>
        public string[] VerifyResult { get; } = new string[3];
        public int MfmNo
        {
            get { return m_iMfmNo; }
        }
        public string[] MfmData
        {
            get { return m_asMfmData; }
        }


        /// <summary>
        /// 펌웨어 버전..
        /// </summary>
        public string FWVersion
        {
            get { return m_sFWVer; }
        }

        /// <summary>
        /// 펌웨어 빌드날짜.
        /// </summary>
        public string FWMakeDate
        {
            get { return m_sMakeDate; }
        }

        /// <summary>
        /// 펌웨어 타겟 IC.
        /// </summary>
        public string FWTargetIC
        {
            get { return m_sFWTargetIC; }
        }

        /// <summary>
        /// 생성자..
        /// </summary>
        /// <param name="recvdata">수신 String</param>
        public Packet(string recvdata)
        {
            RecvSet(recvdata);
        }

        /// <summary>
        /// 수신패킷 데이타 분석 메쏘드.
        /// </summary>
        /// <param name="recvdata">수신 String</param>
        public virtual void RecvSet(string recvdata)
        {
            // For "@RT1234#" the head is "RT" and the data is "1234". A string shorter than four
            // characters makes Substring throw here, before the try in _set_pk.
            m_sRecv = recvdata;
            // read packet
            m_sHead = m_sRecv.Substring(1, 2);
            // The kind must be known before _set_pk runs, because _set_pk switches on it.
            _set_pkkind();
            // The start index 3 skips the leading character and the head, and the length Length -
            // 4 also drops the final character.
            m_sData = m_sRecv.Substring(3, m_sRecv.Length - 2 - 2);
            _set_pk();
        }

        /// <summary>
        /// 패킷의 종류..
        /// </summary>
        private void _set_pkkind()
        {
            // Only the default case clears the flag, and an unknown head leaves m_PKKind
            // unchanged. "RC" and "RH" exist in m_dicPacket but not here, so received packets with
            // those heads count as not valid.
            m_bPKData = true;

            switch (m_sHead)
            {
                case "RT": m_PKKind = Kinds.RegMonTouch;  break;
                case "RP": m_PKKind = Kinds.RegMonPercent;  break;
                case "RO": m_PKKind = Kinds.RegMonPercentOneCh;  break;
                case "RM": m_PKKind = Kinds.RegMonMfm;  break;
                case "RR": m_PKKind = Kinds.RegRead;  break;
                case "RW": m_PKKind = Kinds.RegWrite;  break;
                case "RA": m_PKKind = Kinds.RegReadBaseInfo;  break;
                case "RI": m_PKKind = Kinds.RegSwReset;  break;
                case "RX": m_PKKind = Kinds.RegSingleRead;  break;
                case "RY": m_PKKind = Kinds.RegSingleWrite;  break;
                case "MR": m_PKKind = Kinds.MonReadMonInterval;  break;
                case "MW": m_PKKind = Kinds.MonSetMonInterval;  break;
                case "HR": m_PKKind = Kinds.HwReadRelayStatus;  break;
                case "HW": m_PKKind = Kinds.HwSetRelayStatus;  break;
                case "HF": m_PKKind = Kinds.HwReadJigFwVer;  break;
                case "HL": m_PKKind = Kinds.HwReadJigLibVer;  break;
                case "HD": m_PKKind = Kinds.HwReadJigI2cSpeed; break;
                case "HP": m_PKKind = Kinds.HwSetJigI2cSpeed; break;
                case "HI": m_PKKind = Kinds.HwReadJigI2cAddr; break;
                case "HS": m_PKKind = Kinds.HwSetJigI2cAddr; break;
                default: m_bPKData = false; break;
            }
        }

        private void _set_pk()
        {
            try
            {
                switch (m_PKKind)
                {
                    case Kinds.RegMonTouch:
                        {
                            m_sTouch = m_sData;
                        }
                        break;
                    case Kinds.RegMonPercent:
                    case Kinds.RegMonPercentOneCh:
                        {
                            // The first 4 characters are the channel and the next 6 are the
                            // percent value, so data "000112.345" splits into "0001"
                            // and "12.345".
                            m_sChStr = m_sData.Substring(0, 4);
                            m_sPercent = m_sData.Substring(4, 6);
                        }
                        break;
                    case Kinds.RegMonMfm:
                        {
                            // MFM numbers arrive 1-based in hex and are stored 0-based; for
                            // example "0D" gives 13 - 1 = 12.
                            m_iMfmNo = Convert.ToInt16(m_sData.Substring(0, 2), 16) - 1; // MFM 13개 시작 번호 1~

                            // After the two-character number come nine eight-character fields, so
                            // the body needs 2 + 9 * 8 = 74 characters. Field i starts at 2 + 8i,
                            // and the last one starts at 66.
                            for (int i = 0; i < Define.MAX_CH_CNT; i++)
                            {
                                m_asMfmData[i] = m_sData.Substring(2 + (i * 8), 8);
                            }
                        }
                        break;

                    case Kinds.RegRead:
                    case Kinds.RegReadBaseInfo:
                        {
                            // The first two hex characters give the register count. "FF" parses to
                            // 255, so it is caught by its text and, like a count of zero, turned
                            // into -1 with failure flag "F".
                            m_iRCnt = Convert.ToInt16(m_sData.Substring(0, 2), 16);
                            if (m_sData.Substring(0, 2) == "FF" || m_iRCnt == 0)
                            {
                                m_iRCnt = -1;
                                m_sSucc = "F";
                            }
                            // For data "03AABBCC" the count is 3, Succ is "S" and RegData is
                            // "AABBCC".
                            if (m_iRCnt > 0)
                            {
                                m_sSucc = "S";
                                m_sRegData = m_sData.Substring(2);
                            }
                        }

                        break;
                    case Kinds.RegSingleRead:
                        {
                            // The result goes into the shared Define.RegControl rather than into
                            // this packet. Data "1A2B" gives address "1A" and value "2B", and both
                            // are stored before ForceSetVal receives them.
                            Define.RegControl.OneByteAddr = m_sData.Substring(0, 2);
                            Define.RegControl.OneByteVal = m_sData.Substring(2, 2);
                            Define.RegControl.ForceSetVal(Define.RegControl.OneByteAddr, Define.RegControl.OneByteVal);
                        }
                        break;
                    case Kinds.RegWrite:
                        {
                            // The body is one flag character followed by three two-character
                            // verify fields at offsets 1, 3 and 5, so it needs at least seven
                            // characters.
                            m_sSucc = m_sData.Substring(0,1);
                            VerifyResult[0] = m_sData.Substring(1, 2);
                            VerifyResult[1] = m_sData.Substring(3, 2);
                            VerifyResult[2] = m_sData.Substring(5, 2);
                        }
                        break;
                    case Kinds.HwReadRelayStatus:
                        {
                            // The whole body is handed to the shared Define.GV.Relay, and the
                            // packet keeps none of it.
                            Define.GV.Relay.Set(m_sData);
                        }
                        break;
                    case Kinds.HwReadJigFwVer:
                        {
                            // The first five characters are the version and the next eight the
                            // build date; the rest is the target IC, so at least 13 characters are
                            // needed.
                            m_sFWVer = m_sData.Substring(0, 5);
                            m_sMakeDate = m_sData.Substring(5, 8);
                            m_sFWTargetIC = m_sData.Substring(13);
                        }
                        break;
                    case Kinds.HwReadJigLibVer:
                        {
                            m_jigLibVer = m_sData;
                        }
                        break;
                    case Kinds.HwReadJigI2cSpeed:
                    case Kinds.HwSetJigI2cSpeed:
                        {
                            // Both the read and set replies carry the speed in hex, so "0190"
                            // gives 400. The value is shown only when the speed form is open, by
                            // calling the form's Invoke with the display delegate and the value.
                            m_jigI2cSpeed = Convert.ToUInt16(m_sData, 16);
                            if (Define.FrmChangeI2cSpeed != null)
                            {
                                Define.FrmChangeI2cSpeed.Invoke(Define.GV.delDisplaySpeed, m_jigI2cSpeed);
                            }
                        }
                        break;
                    case Kinds.MonReadMonInterval:
                    case Kinds.MonSetMonInterval:
                        {
                            // Same pattern as the I2C speed: the hex interval is parsed, then
                            // passed to the interval form's display delegate when that form
                            // exists.
                            m_monInterval = Convert.ToUInt16(m_sData, 16);
                            if (Define.T_FrmChangeMonInterval != null)
                            {
                                Define.T_FrmChangeMonInterval.Invoke(Define.GV.delDisplayMonInterval, m_monInterval);
                            }
                        }
                        break;
                    case Kinds.HwReadJigI2cAddr:
                    case Kinds.HwSetJigI2cAddr:
                        {
                            // Both the jig I2C address and ChipId get the same byte; for example
                            // "50" becomes 0x50, which is 80.
                            Define.GV.JI.I2cAddr = Convert.ToByte(m_sData, 16);
                            Define.GV.ChipId = Convert.ToByte(m_sData, 16);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception from Substring or a hex conversion, such as a short body or
                // non-hex text, is logged together with the body and marks the packet invalid.
                // Fields assigned before the failure keep their values.
                PelneMex.SystemLog.ERROUT($"[Packet][_set_pk() : {m_sData}]");
                PelneMex.SystemLog.ExceptionLog(e);

                m_bPKData = false;
            }
        }


        /// <summary>
        /// GetSendPacketString finds heads by position, not by key. Entry n must therefore stay the
        /// head for the Kinds value n, and adding, removing or reordering in either the enum or
        /// this table shifts every later head.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, Kinds> m_dicPacket = new System.Collections.Generic.Dictionary<string, Kinds>()
        {
            {"RT", Kinds.RegMonTouch}
            ,{"RP", Kinds.RegMonPercent}
            ,{"RO", Kinds.RegMonPercentOneCh}
            ,{"RM", Kinds.RegMonMfm}
            ,{"RR", Kinds.RegRead}
            ,{"RW", Kinds.RegWrite}
            ,{"RC", Kinds.RegReadChipId}
            ,{"RH", Kinds.RegWriteChipId }
            ,{"RA", Kinds.RegReadBaseInfo}
            ,{"RI", Kinds.RegSwReset}
            ,{"RX", Kinds.RegSingleRead}
            ,{"RY", Kinds.RegSingleWrite}
            ,{"MR", Kinds.MonReadMonInterval}
            ,{"MW", Kinds.MonSetMonInterval}
            ,{"HR", Kinds.HwReadRelayStatus}
            ,{"HW", Kinds.HwSetRelayStatus}
            ,{"HF", Kinds.HwReadJigFwVer}
            , {"HL", Kinds.HwReadJigLibVer}
            , {"HD", Kinds.HwReadJigI2cSpeed}
            , {"HP", Kinds.HwSetJigI2cSpeed}
            , {"HI", Kinds.HwReadJigI2cAddr}
            , {"HS", Kinds.HwSetJigI2cAddr}
        };

        /// <summary>
        /// 송신패킷 생성기..
        /// </summary>
        public static string GetSendPacketString(params object[] args)
        {
            string sHead = String.Empty;
            string sData = "";

            Kinds kind;

            kind = (Kinds)args[0];
            // ElementAt takes the enum value as an index, so Kinds.None (-1) throws
            // ArgumentOutOfRangeException.
            sHead = m_dicPacket.ElementAt((int)kind).Key;

            switch (kind)
            {
                case Kinds.RegRead: // 한바이트 : 번지 output[0]  추가 . 원펙 단일 address read
                case Kinds.RegWrite:
                case Kinds.RegReadBaseInfo:
                case Kinds.RegSingleRead:
                case Kinds.RegSingleWrite:
                case Kinds.MonSetMonInterval:
                case Kinds.HwSetRelayStatus:
                case Kinds.HwSetJigI2cSpeed:
                case Kinds.HwSetJigI2cAddr:
                    // These kinds expect args[1] to be the already formatted body string; for
                    // example (RegRead, "10") gives "@RR10#".
                    sData = (string)args[1];
                    break;
                case Kinds.RegMonTouch:
                case Kinds.RegMonPercent:
                case Kinds.RegMonPercentOneCh:
                case Kinds.RegMonMfm:
                    // Monitoring kinds expect a bool in args[1] that becomes "E" or "D", so
                    // (RegMonTouch, true) gives "@RTE#". An argument of the wrong type throws
                    // InvalidCastException.
                    sData = (bool)args[1] ? "E" : "D";
                    break;
            }

            // Kinds not listed above send an empty body; for example HwReadJigFwVer gives "@HF#".
            return "@" + sHead + sData + "#";
        }
    }
}
