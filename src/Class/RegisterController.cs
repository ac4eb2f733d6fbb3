using System;

namespace Class
{
    /// <summary>
    /// The chip's 256 one-byte registers, addressed and valued in hex text.
    /// </summary>
    internal class RegisterController
    {
        private readonly byte[] m_regs = new byte[256];

        /// <summary>
        /// Address of the last single-byte read, two hex digits.
        /// </summary>
        public string OneByteAddr { get; set; }

        /// <summary>
        /// Value of the last single-byte read, two hex digits.
        /// </summary>
        public string OneByteVal { get; set; }

        /// <summary>
        /// Writes a value into the register table.
        /// </summary>
        public void ForceSetVal(string addr, string val)
        {
            m_regs[Convert.ToByte(addr, 16)] = Convert.ToByte(val, 16);
        }

        /// <summary>
        /// Reads a value back from the register table as two hex digits.
        /// </summary>
        public string GetVal(string addr)
        {
            return m_regs[Convert.ToByte(addr, 16)].ToString("X2");
        }
    }
}
