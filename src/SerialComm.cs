using System;
using System.IO.Ports;
using System.Threading;

namespace UnitedUI
{
    /// <summary>
    /// The serial link to the jig: sends the commands Packet builds and queues its parsed replies.
    /// </summary>
    internal static class SerialComm
    {
        private static SerialPort m_port;

        /// <summary>
        /// Opens Define.ComPort at 115200 8N1 and starts reading the replies.
        /// </summary>
        public static void Open()
        {
            SerialPort port = new SerialPort(Define.ComPort, 115200, Parity.None, 8, StopBits.One);
            port.Open();
            m_port = port;
            new Thread(() => Read(port)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Sends one command, with the arguments of Packet.GetSendPacketString.
        /// </summary>
        public static void Send(params object[] args)
        {
            m_port.Write(Packet.GetSendPacketString(args));
        }

        /// <summary>
        /// Closes the link, which ends the reading.
        /// </summary>
        public static void Close()
        {
            m_port?.Close();
            m_port = null;
        }

        /// <summary>
        /// Reads each reply up to its '#', parses it off the UI thread and queues the Packet.
        /// </summary>
        private static void Read(SerialPort port)
        {
            while (true)
            {
                string reply;
                try
                {
                    string text = port.ReadTo("#");
                    reply = text.Substring(Math.Max(text.LastIndexOf('@'), 0)) + "#";
                }
                catch (Exception)
                {
                    return;
                }

                lock (Define.T_RecvDataQue)
                {
                    Define.T_RecvDataQue.Enqueue(reply);
                    reply = Define.T_RecvDataQue.Dequeue();
                }

                try
                {
                    Packet packet = new Packet(reply);
                    lock (Define.T_RPKQue)
                    {
                        Define.T_RPKQue.Enqueue(packet);
                    }
                }
                catch (Exception e)
                {
                    PelneMex.SystemLog.ExceptionLog(e);
                }
            }
        }
    }
}
