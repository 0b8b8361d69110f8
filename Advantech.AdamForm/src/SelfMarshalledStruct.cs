using System;

namespace Advantech.AdamForm
{
    /// <summary>
    /// A fixed-size byte block read and written field by field at byte offsets, in the machine's
    /// (little-endian) byte order, so the block can go over the wire as it is.
    /// </summary>
    public class SelfMarshalledStruct
    {
        public byte[] data;

        public SelfMarshalledStruct(int size)
        {
            data = new byte[size];
        }

        public SelfMarshalledStruct(byte[] data, int offset)
        {
            this.data = new byte[data.Length - offset];
            Array.Copy(data, offset, this.data, 0, this.data.Length);
        }

        public int GetInt32(int offset) { return BitConverter.ToInt32(data, offset); }
        public uint GetUInt32(int offset) { return BitConverter.ToUInt32(data, offset); }
        public ushort GetUInt16(int offset) { return BitConverter.ToUInt16(data, offset); }

        public byte[] GetSlice(int offset, int length)
        {
            byte[] slice = new byte[length];
            Array.Copy(data, offset, slice, 0, length);
            return slice;
        }

        public void SetInt32(int offset, int value) { Array.Copy(BitConverter.GetBytes(value), 0, data, offset, 4); }
        public void SetUInt32(int offset, uint value) { Array.Copy(BitConverter.GetBytes(value), 0, data, offset, 4); }
        public void SetUInt16(int offset, ushort value) { Array.Copy(BitConverter.GetBytes(value), 0, data, offset, 2); }

        /// <summary>
        /// Copies up to length bytes of value to the offset; a shorter value leaves the rest.
        /// </summary>
        public void SetSlice(int offset, int length, byte[] value)
        {
            Array.Copy(value, 0, data, offset, Math.Min(length, value.Length));
        }

        /// <summary>
        /// Writes value as the given field type (int, uint, ushort, short or byte).
        /// </summary>
        public void Set(Type type, int offset, object value)
        {
            if (type == typeof(int)) SetInt32(offset, Convert.ToInt32(value));
            else if (type == typeof(uint)) SetUInt32(offset, Convert.ToUInt32(value));
            else if (type == typeof(ushort)) SetUInt16(offset, Convert.ToUInt16(value));
            else if (type == typeof(short)) Array.Copy(BitConverter.GetBytes(Convert.ToInt16(value)), 0, data, offset, 2);
            else if (type == typeof(byte)) data[offset] = Convert.ToByte(value);
            else throw new ArgumentException("Unsupported field type " + type);
        }
    }

    /// <summary>
    /// The ROM monitor context used by the static momcom functions; the same 4164-byte layout as
    /// EVA_ROMMON_CTX2.
    /// </summary>
    public class EVA_ROMMON_CTX : EVA_ROMMON_CTX2
    {
        public EVA_ROMMON_CTX() { }
    }
}
