// Stand-in for the bit-field helpers (namespace BitField) of the outside utility library: a struct
// marked IBitField describes a packed word; each property's BitFieldInfo gives its bit offset and
// length. CreateBitField fills such a struct from the word a module returned.
using System;
using System.Reflection;

namespace BitField
{
    /// <summary>Marks a struct whose properties are bit fields of one packed word.</summary>
    public interface IBitField
    {
    }

    /// <summary>Bit offset (from the least significant bit) and length of a bit-field property.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class BitFieldInfoAttribute : Attribute
    {
        public BitFieldInfoAttribute(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        public int Offset { get; private set; }

        public int Length { get; private set; }
    }

    /// <summary>Width in bits of the packed word a bit-field struct describes.</summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class)]
    public sealed class BitFieldNumberOfBitsAttribute : Attribute
    {
        public BitFieldNumberOfBitsAttribute(int bits)
        {
            Bits = bits;
        }

        public int Bits { get; private set; }
    }

    public static class BitFieldExtensions
    {
        /// <summary>
        /// Unpacks the word into a new T: each property with a BitFieldInfo gets the bits at its
        /// offset and length (a bool is true when any of them is set). Bits above the struct's
        /// BitFieldNumberOfBits are ignored.
        /// </summary>
        public static T CreateBitField<T>(this ulong value) where T : struct, IBitField
        {
            BitFieldNumberOfBitsAttribute width = (BitFieldNumberOfBitsAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(BitFieldNumberOfBitsAttribute));
            if (width != null && width.Bits < 64)
                value &= (1UL << width.Bits) - 1;

            object boxed = new T();
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                BitFieldInfoAttribute info = (BitFieldInfoAttribute)Attribute.GetCustomAttribute(property, typeof(BitFieldInfoAttribute));
                if (info == null || !property.CanWrite) continue;
                ulong mask = info.Length >= 64 ? ulong.MaxValue : (1UL << info.Length) - 1;
                ulong bits = (value >> info.Offset) & mask;
                object converted = property.PropertyType == typeof(bool)
                    ? (object)(bits != 0)
                    : Convert.ChangeType(bits, property.PropertyType);
                property.SetValue(boxed, converted, null);
            }
            return (T)boxed;
        }
    }
}
