/*
 * Converts hexadecimal text into bytes or into bit flags.
 */
using System;
using System.Runtime.CompilerServices;

namespace Advantech.Library
{
    public class AsciiCmdLib
    {
        /// <summary>
        /// Strips spaces, then turns each pair of hex digits into one byte, so "0A FF" gives {0x0A,
        /// 0xFF}. An odd digit count throws.
        /// </summary>
        public static byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "");
            byte[] array = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
            {
                array[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            }
            return array;
        }

        /// <summary>
        /// Each hex character supplies four flags, lowest bit first, and bReverOrder makes the last
        /// character come first. "12" reversed with count 8 gives F,T,F,F,T,F,F,F. Bits past count
        /// are dropped. Any exception, such as a non-hex or missing character, yields null and
        /// false.
        /// </summary>
        public static bool AsciiStringToBoolArray(string s, int count, bool bReverOrder, out bool[] boolArr)
        {
            try
            {
                boolArr = new bool[count];
                int num = 0;
                int num2 = 0;
                byte b;
                char[] array = s.ToCharArray();
                if (bReverOrder)
                {
                    Array.Reverse(array);
                }
                while (num2 < count)
                {
                    b = Convert.ToByte(array[num].ToString(), 16);
                    for (int i = 0; i < 4; i++)
                    {
                        if (num2 < count)
                        {
                            if ((b & (1 << i)) != 0)
                            {
                                boolArr[num2++] = true;
                            }
                            else
                            {
                                boolArr[num2++] = false;
                            }
                        }
                    }
                    num++;
                }
            }
            catch
            {
                boolArr = null;
                return false;
            }
            return true;
        }
    }
}
