using System;
using System.Diagnostics;
using System.Text;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Byte helpers for Modbus RTU frames: the CRC-16 and conversion between hex text and bytes;
    /// and the opening of a page in the desktop's browser.
    /// </summary>
    public static class Tool
    {
        /// <summary>
        /// Modbus CRC-16 (polynomial 0xA001, start 0xFFFF) of the first length bytes, low byte
        /// first as it goes on the wire.
        /// </summary>
        public static void CRC16(byte[] data, int length, out byte[] crc)
        {
            ushort value = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                value ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    value = (value & 1) != 0 ? (ushort)((value >> 1) ^ 0xA001) : (ushort)(value >> 1);
                }
            }
            crc = new byte[] { (byte)(value & 0xFF), (byte)(value >> 8) };
        }

        /// <summary>
        /// "0103" gives { 0x01, 0x03 }; an odd last character is dropped.
        /// </summary>
        public static void HexStringToRTUArray(string hex, out byte[] bytes)
        {
            bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
        }

        /// <summary>
        /// { 0x01, 0x03 } gives "0103".
        /// </summary>
        public static void RTUArrayToHexString(byte[] bytes, out string hex)
        {
            StringBuilder text = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                text.Append(b.ToString("X2"));
            }
            hex = text.ToString();
        }

        /// <summary>
        /// Opens a web page, a document or a folder on the desktop. Mono's shell start of one
        /// does not reach the desktop's opener on Linux, so there it goes through xdg-open, with
        /// the backslashes of a path (left to MONO_IOMAP) made slashes.
        /// </summary>
        public static void OpenPage(string page)
        {
            Process.Start(Environment.OSVersion.Platform == PlatformID.Unix ? new ProcessStartInfo("xdg-open", "\"" + page.Replace('\\', '/') + "\"") : new ProcessStartInfo(page));
        }
    }
}
