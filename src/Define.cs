using Class;
using System;
using System.Windows.Forms;

namespace UnitedUI
{
    internal class Define
    {
        public static string Version { get; } = "V1.61";

        #region 전역변수 필드
        /// <summary>
        /// 전역변수 필드 
        /// </summary>
        public const int MAX_CH_CNT = 9;
        /// <summary>
        /// Channel counts: 9 is the size of the threshold array and of the MFM fields per packet, 8
        /// is a separate count.
        /// </summary>
        public const int DM_CH_CNT = 8;
        /// <summary>
        /// Packet MFM numbers run 1 to this count before they are made zero-based.
        /// </summary>
        public const int MAX_MFM_CNT = 13;

        // 레지스터 모니터링 주기
        public static FormChangeMonInterval T_FrmChangeMonInterval = null;

        // Debug
        public static bool T_RegDebug = false;

        // 감도 평균치 카운터..
        public static int T_AverageCnt = 1;

        /// <summary>
        /// Shared static state is read and written from the receive path and from the forms alike.
        /// </summary>
        public static int T_SenseLoop = 0;

        // 릴레이 리드 했을 때 수신인지 구분..
        public static bool T_EEPRomLoad = false;

        public static int T_OtpWriteCnt = 0;

        // 모니터링 상태 플레그..
        public static MonDataDisplay T_MDDisplay = MonDataDisplay.None;

        public enum MonDataDisplay { None = -1, Touch, ALL }

        // 로그인 Id..
        public enum LoginIds { None = -1, Engineer, Test, Work, Admin }
        #endregion

        #region 전역변수 프러퍼티.

        /// <summary>
        /// 전역 변수 프러퍼티..
        /// </summary>
        public static LoginIds LoginId { get; set; }
        public static string ComPort { get; set; }
        public static FormLogin FrmLogin { get; set; } = null;
        public static FormMain FrmMain { get; set; } = null;
        public static FormMfm FrmMfm { get; set; } = null;

        // 단일 바이트 레지스터 타입 
        public static RegisterController m_regControl = new RegisterController();
        public static bool PercentFilter { get; set; }
        public static MonitorData MonData { get; set; }
        public static FormChangeI2cAddr FrmChangeI2cAddr { get; set; }
        public static FormChangeI2cSpeed FrmChangeI2cSpeed { get; set; }
        #endregion

        /// <summary>
        /// Rx 수신 큐..
        /// </summary>
        public static volatile System.Collections.Generic.Queue<string> T_RecvDataQue = new System.Collections.Generic.Queue<string>();

        /// <summary>
        /// PKQUEUE..
        /// </summary>
        public static volatile System.Collections.Generic.Queue<Packet> T_RPKQue = new System.Collections.Generic.Queue<Packet>();

        /// <summary>
        /// 터치 로그 - Jig에서 넘버온 히스토리 ..
        /// </summary>
        public static PelneMex.MonitoringLog TouchLog { get; set; } = new PelneMex.MonitoringLog();

        /// <summary>
        /// Percent 로그 - Jig에 넘겨준 히스토리..
        /// </summary>
        public static PelneMex.MonitoringLog PercentLog { get; set; } = new PelneMex.MonitoringLog();

        /// <summary>
        /// Monitoring 상태 적용 플레그..
        /// </summary>
        public static volatile bool T_MonMfm = false;

        public delegate void DisplayMfmDelegate();

        public static DisplayMfmDelegate displayMfm;

        /// <summary>
        /// One threshold for each channel, indexed 0 to MAX_CH_CNT - 1.
        /// </summary>
        public static double[] T_Threshold = new double[MAX_CH_CNT];
        
        /// <summary>
        /// RegControl and m_regControl are two separate instances; Packet writes single-byte reads
        /// only to RegControl.
        /// </summary>
        public static RegisterController RegControl { get; } = new RegisterController();
               
        public static GlobalVariables GV { get; } = new GlobalVariables();
    }
}
