using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;

namespace Advantech.AmaxLib.Core
{
    /// <summary>
    /// Provide basic data transfer function.
    /// </summary>
    class DataTransferHelper
    {
        /// <summary>
        /// Transfers the data to byte array.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="originalData">The original data.</param>
        /// <param name="dataBuffer">The data buffer.</param>
        internal static bool TransferDataToByteArray(string dataType, object originalData, out byte[] dataBuffer)
        {
            // Types not listed, such as INT, LINT or STRING, leave dataBuffer null, yet the method
            // still returns true; callers must check for null.
            dataBuffer = null;
            switch (dataType)
            {

                case "UINT":
                    var m_UINT = Convert.ToUInt16(originalData);
                    dataBuffer = BitConverter.GetBytes(m_UINT);
                    break;
                case "BOOL":
                case "BIT5":
                case "USINT":
                    var m_USINT = Convert.ToByte(originalData);
                    // These one-byte types are widened to Int16, so the buffer is 2 bytes, for
                    // example 5 becomes {05, 00}. Convert.ToByte throws for values above 255.
                    dataBuffer = BitConverter.GetBytes(Convert.ToInt16(m_USINT));
                    break;
                case "DINT":
                    var m_DINT = Convert.ToInt32(originalData);
                    dataBuffer = BitConverter.GetBytes(m_DINT);
                    break;
                case "UDINT":
                    var m_UDINT = Convert.ToUInt32(originalData);
                    dataBuffer = BitConverter.GetBytes(m_UDINT);
                    break;
                case "ULINT":
                    var m_ULINT = Convert.ToUInt64(originalData);
                    dataBuffer = BitConverter.GetBytes(m_ULINT);
                    break;
                case "REAL":
                    var m_REAL = Convert.ToSingle(originalData);
                    dataBuffer = BitConverter.GetBytes(m_REAL);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Transfers the byte array to data.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="dataBuffer">The data buffer.</param>
        /// <param name="transferedData">The transfered data.</param>
        internal static bool TransferByteArrayToData(string dataType, byte[] dataBuffer, ref object transferedData)
        {
            // Byte order follows BitConverter, which is little-endian on the usual platforms. The
            // buffer must hold at least the type's size, or BitConverter throws. An unknown type
            // leaves transferedData unchanged and still returns true.
            switch (dataType)
            {
                case "UINT":
                    transferedData = BitConverter.ToUInt16(dataBuffer, 0);
                    break;
                case "BIT5":
                case "BIT8":
                case "USINT":
                    transferedData = dataBuffer[0];
                    break;
                case "BOOL":
                    // Only the first byte is tested; any nonzero value means true.
                    if (dataBuffer[0] > 0)
                        transferedData = true;
                    else
                        transferedData = false;
                    break;

                case "DINT":
                    transferedData = BitConverter.ToInt32(dataBuffer, 0);
                    break;
                case "UDINT":
                    transferedData = BitConverter.ToUInt32(dataBuffer, 0);
                    break;
                case "ULINT":
                    transferedData = BitConverter.ToUInt64(dataBuffer, 0);

                    break;
                case "REAL":
                    transferedData = BitConverter.ToSingle(dataBuffer, 0);
                    break;
                default:
                    if (dataType.Contains("STRING"))
                        transferedData = System.Text.Encoding.UTF8.GetString(dataBuffer);
                    break;
            }
            return true;
        }


        /// <summary>
        /// Transfers the bool array to data.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="dataBuffer">The data buffer.</param>
        /// <param name="transferedData">The transfered data.</param>
        internal static bool TransferBoolArrayToData(string dataType, bool[] dataBuffer, ref object transferedData)
        {
            // Bit 0 of the array is the least significant bit. Unknown types leave transferedData
            // untouched and still return true.
            switch (dataType)
            {
                case "UINT":
                    transferedData = DataTransferHelper.BoolArrayToUint16(dataBuffer);
                    break;
                case "INT":
                    transferedData = DataTransferHelper.BoolArrayToInt16(dataBuffer);
                    break;
                case "BIT5":
                case "USINT":
                    transferedData = DataTransferHelper.BoolArrayToByte(dataBuffer);
                    break;
                case "BOOL":
                    // Only the first element counts; an empty array throws.
                    transferedData = dataBuffer[0];
                    break;

                case "UDINT":
                    transferedData = DataTransferHelper.BoolArrayToUint32(dataBuffer);
                    break;
                case "DINT":
                    transferedData = DataTransferHelper.BoolArrayToInt32(dataBuffer);
                    break;
                case "ULINT":
                    transferedData = DataTransferHelper.BoolArrayToUint64(dataBuffer);
                    break;
                case "LINT":
                    transferedData = DataTransferHelper.BoolArrayToInt64(dataBuffer);
                    break;
                case "REAL":
                    transferedData = DataTransferHelper.BoolArrayToFloat(dataBuffer);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Transfers the data to bool array.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="orgData">The org data.</param>
        /// <param name="dataBuffer">The data buffer.</param>
        internal static bool TransferDataToBoolArray(string dataType, object orgData, ref bool[] dataBuffer)
        {
            switch (dataType)
            {
                case "UINT":
                    dataBuffer = DataTransferHelper.Uint16ToBoolArray(Convert.ToUInt16(orgData));
                    break;
                case "INT":
                    dataBuffer = DataTransferHelper.Int16ToBoolArray(Convert.ToInt16(orgData));
                    break;
                case "BIT5":
                case "USINT":
                    dataBuffer = DataTransferHelper.ByteToBoolArray(Convert.ToByte(orgData));
                    break;
                case "BOOL":
                    dataBuffer = new bool[1];
                    dataBuffer[0] = Convert.ToBoolean(orgData);
                    break;

                case "UDINT":
                    dataBuffer = DataTransferHelper.Uint32ToBoolArray(Convert.ToUInt32(orgData));
                    break;
                case "DINT":
                    dataBuffer = DataTransferHelper.Int32ToBoolArray(Convert.ToInt32(orgData));
                    break;
                case "ULINT":
                    dataBuffer = DataTransferHelper.Uint64ToBoolArray(Convert.ToUInt64(orgData));
                    break;
                case "LINT":
                    dataBuffer = DataTransferHelper.Int64ToBoolArray(Convert.ToInt64(orgData));
                    break;
                case "REAL":
                    dataBuffer = DataTransferHelper.FloatToBoolArray(Convert.ToSingle(orgData));
                    break;
            }
            return true;
        }

        /// <summary>
        /// Gets the partial bit from bit array.
        /// </summary>
        /// <param name="all">All.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="output">The output.</param>
        internal static bool GetPartialBitFromBitArray(ref BitArray all, int startIndex, bool[] output)
        {
            // Fails when the start is past the end or the requested slice would run beyond the
            // array. An empty output with a valid start copies nothing and returns true.
            if (startIndex > all.Count - 1)
                return false;
            if (startIndex + output.Length > all.Count)
                return false;
            int idx = 0;
            for (int i = startIndex; i < all.Count; i++)
            {
                output[idx] = all.Get(i);
                idx++;
                // Stops once output is full; the check above guarantees output fits in the array.
                if (idx > output.Length - 1)
                    break;
            }
            return true;
        }

        /// <summary>
        /// Sets the partial bit to bit array.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="output">The output.</param>
        /// <param name="all">All.</param>
        internal static bool SetPartialBitToBitArray(int startIndex, bool[] output, ref BitArray all)
        {
            if (startIndex > all.Count - 1)
                return false;
            if (startIndex + output.Length > all.Count)
                return false;
            int idx = 0;
            for (int i = startIndex; i < all.Count; i++)
            {
                all.Set(i, output[idx]);
                idx++;
                if (idx > output.Length - 1)
                    break;
            }
            return true;
        }


        /// <summary>
        /// Bits the array to byte array.
        /// </summary>
        /// <param name="bits">The bits.</param>
        internal static byte[] BitArrayToByteArray(BitArray bits)
        {
            // Rounds up to whole bytes, for example 9 bits gives (8/8)+1 = 2 bytes. An empty
            // BitArray gives (-1/8)+1 = 1 byte.
            byte[] ret = new byte[(bits.Length - 1) / 8 + 1];
            bits.CopyTo(ret, 0);
            return ret;
        }

        /// <summary>
        /// Bools the array to byte.
        /// </summary>
        /// <param name="bits">The bits.</param>
        private static byte BoolArrayToByte(bool[] bits)
        {
            return (byte)BoolArrayToSbyte(bits);
        }

        /// <summary>
        /// Bools the array to sbyte.
        /// </summary>
        /// <param name="bits">The bits.</param>
        private static sbyte BoolArrayToSbyte(bool[] bits)
        {
            // The value is built in an int and cast, so bit 7 makes it negative as an sbyte;
            // BoolArrayToByte casts it back to unsigned.
            if (bits.Length > 8)
                throw new System.ArgumentException("Can only fit 8 bits in a int");
            int me = 0;
            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i])
                    me |= 1 << i;
            }
            return (sbyte)me;
        }

        /// <summary>
        /// Bools the array to uint16.
        /// </summary>
        /// <param name="bits">The bits.</param>
        private static UInt16 BoolArrayToUint16(bool[] bits)
        {
            return (UInt16)BoolArrayToInt16(bits);
        }

        /// <summary>
        /// Bools the array to int16.
        /// </summary>
        /// <param name="bits">The bits.</param>
        private static Int16 BoolArrayToInt16(bool[] bits)
        {
            // The limit is 32, not 16; bits 16 to 31 are set in the int but then dropped by the
            // Int16 cast.
            if (bits.Length > 32)
                throw new System.ArgumentException("Can only fit 16 bits in a int");
            int me = 0;
            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i])
                    me |= 1 << i;
            }
            return (Int16)me;
        }

        /// <summary>
        /// Bools the array to uint32.
        /// </summary>
        /// <param name="bits">The bits.</param>
        private static UInt32 BoolArrayToUint32(bool[] bits)
        {
            return (UInt32)BoolArrayToInt32(bits);
        }

        /// <summary>
        /// Bools the array to int32.
        /// </summary>
        /// <param name="bits">The bits.</param>
        private static Int32 BoolArrayToInt32(bool[] bits)
        {
            if (bits.Length > 32)
                throw new System.ArgumentException("Can only fit 32 bits in a int");
            Int32 me = 0;
            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i])
                    me |= (1 << i);
            }
            return me;
        }

        /// <summary>
        /// Bools the array to float.
        /// </summary>
        /// <param name="bit">The bit.</param>
        private static Single BoolArrayToFloat(bool[] bit)
        {
            // Reinterprets the 32 bits as IEEE-754 single, for example 0x3F800000 becomes 1.0f.
            return BitConverter.ToSingle(BitConverter.GetBytes(BoolArrayToInt32(bit)), 0);
        }

        /// <summary>
        /// Bools the array to uint64.
        /// </summary>
        /// <param name="bits">The bits.</param>
        private static UInt64 BoolArrayToUint64(bool[] bits)
        {
            return (UInt64)BoolArrayToInt64(bits);
        }

        /// <summary>
        /// Bools the array to int64.
        /// </summary>
        /// <param name="bits">The bits.</param>
        private static Int64 BoolArrayToInt64(bool[] bits)
        {
            if (bits.Length > 64)
                throw new System.ArgumentException("Can only fit 64 bits in a int");
            Int64 me = 0;
            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i])
                    me |= (Int64)1 << i;
            }
            return me;
        }

        /// <summary>
        /// Bools the array to double.
        /// </summary>
        /// <param name="bits">The bits.</param>
        private static Double BoolArrayToDouble(bool[] bits)
        {
            return BitConverter.Int64BitsToDouble(BoolArrayToInt64(bits));
        }

        /// <summary>
        /// Bytes to bool array.
        /// </summary>
        /// <param name="data">The data.</param>
        private static bool[] ByteToBoolArray(byte data)
        {
            sbyte b = (sbyte)data;
            return SbyteToBoolArray(b);
        }

        /// <summary>
        /// Sbytes to bool array.
        /// </summary>
        /// <param name="data">The data.</param>
        private static bool[] SbyteToBoolArray(sbyte data)
        {
            bool[] me = new bool[8];
            for (int i = 0; i < me.Length; i++)
            {
                // Arithmetic shift on a signed value; the & 1 mask keeps sign extension from
                // affecting the result. Always returns 8 elements, least significant bit first.
                me[i] = ((data >> i) & 1) == 1;
            }
            return me;
        }

        /// <summary>
        /// Uint16s to bool array.
        /// </summary>
        /// <param name="data">The data.</param>
        private static bool[] Uint16ToBoolArray(UInt16 data)
        {
            // This cast only reinterprets the bits, for example 0xFFFF becomes -1, and gives the
            // same 16 bits.
            Int16 b = (Int16)data;
            return Int16ToBoolArray(b);
        }

        /// <summary>
        /// Int16s to bool array.
        /// </summary>
        /// <param name="data">The data.</param>
        private static bool[] Int16ToBoolArray(Int16 data)
        {
            bool[] me = new bool[16];
            for (int i = 0; i < me.Length; i++)
            {
                me[i] = ((data >> i) & 1) == 1;
            }
            return me;
        }

        /// <summary>
        /// Uint32s to bool array.
        /// </summary>
        /// <param name="data">The data.</param>
        private static bool[] Uint32ToBoolArray(UInt32 data)
        {
            return Int32ToBoolArray((int)data);
        }

        /// <summary>
        /// Int32s to bool array.
        /// </summary>
        /// <param name="data">The data.</param>
        private static bool[] Int32ToBoolArray(Int32 data)
        {
            bool[] me = new bool[32];
            for (int i = 0; i < me.Length; i++)
            {
                me[i] = ((data >> i) & 1) == 1;
            }
            return me;
        }

        /// <summary>
        /// Floats to bool array.
        /// </summary>
        /// <param name="data">The data.</param>
        private static bool[] FloatToBoolArray(Single data)
        {
            // Round-trips through bytes to get the float's raw bit pattern, not its numeric value.
            return Int32ToBoolArray(BitConverter.ToInt32(BitConverter.GetBytes(data), 0));
        }

        /// <summary>
        /// Uint64s to bool array.
        /// </summary>
        /// <param name="data">The data.</param>
        private static bool[] Uint64ToBoolArray(UInt64 data)
        {
            return Int64ToBoolArray((Int64)data);
        }

        /// <summary>
        /// Int64s to bool array.
        /// </summary>
        /// <param name="data">The data.</param>
        private static bool[] Int64ToBoolArray(Int64 data)
        {
            bool[] me = new bool[64];
            for (int i = 0; i < me.Length; i++)
            {
                me[i] = ((data >> i) & 1) == 1;
            }
            return me;
        }

        /// <summary>
        /// Doubles to bool array.
        /// </summary>
        /// <param name="data">The data.</param>
        private static bool[] DoubleToBoolArray(Double data)
        {
            return Int64ToBoolArray(BitConverter.DoubleToInt64Bits(data));
        }
    }
}
