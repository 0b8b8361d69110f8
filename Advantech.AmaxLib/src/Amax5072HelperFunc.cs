/*
 * Builds EtherCAT object-dictionary entries for the local I/O image of one device by reflecting
 * over two packed structs, and formats EtherNet/IP byte.bit address ranges for display.
 * GenerateAmax5072LocalIOPdoList walks the fields of the input or output struct and passes each
 * one to GetAmax5072LocalIOEcatOdEntry. That method threads a shared running bit offset through
 * the calls, so every entry starts where the previous one ended. GetEtherCatType turns each
 * field's CLR type name into an IEC type name. BuildEthernetIpAddressOffsetString can then turn an
 * entry's offset and size into a readable range.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Advantech.AmaxLib
{
    public class Amax5072HelperFunc
    {
        /// <summary>
        /// Suffixes that callers pass as the title argument of BuildEthernetIpAddressOffsetString
        /// to mark input and output ranges.
        /// </summary>
        public static string EthernetIpInputTitle = "(IN)";
        public static string EthernetIpOutputTitle = "(OUT)";

        /// <summary>
        /// Pack = 2 keeps the 32-bit field at byte 18, right after nine 16-bit fields. The
        /// marshalled layout therefore matches the bit offsets that the generator sums: 0, 16, …,
        /// 128 for the ushorts, then 144 for the uint and 176 onward, for 224 bits in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        public struct Amax5072LocalInput
        {
            public ushort Over_Voltage_1;
            public ushort Under_Voltage_1;
            public ushort Over_Voltage_2;
            public ushort Under_Voltage_2;
            public ushort Over_Current;
            public ushort Voltage_1;
            public ushort Voltage_2;
            public ushort Current;
            public ushort ID_Switch;
            public uint Current_SubDevice_Count;
            public ushort Cable_Redundancy_Status;
            public ushort Cable_Redundancy_Linking;
            public ushort Module_Error;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        public struct Amax5072LocalOutput
        {
            public ushort Device_Control;
        };

        /// <summary>
        /// Matches the CLR short type name exactly. Any name not listed, such as "Byte", falls back
        /// to "UINT".
        /// </summary>
        public static string GetEtherCatType(string cSharpType)
        {
            // Ref http://infosys.beckhoff.com/english.php?content=../content/1033/tc3_generaldocs/9309090443.html&id=1303279897331297071
            var etherCatType = "UINT";
            switch (cSharpType)
            {
                case "UInt16":
                    etherCatType = "UINT";
                    break;
                case "UInt32":
                    etherCatType = "UDINT";
                    break;
                case "Int16":
                    etherCatType = "INT";
                    break;
                case "Int32":
                    etherCatType = "DINT";
                    break;
            }
            return etherCatType;
        }

        /// <summary>
        /// The caller must pass bitOffset as the running total. The method stamps it into the entry
        /// and then advances it, so calls must follow field order for the offsets to stay
        /// contiguous.
        /// </summary>
        public static EcatOdEntry GetAmax5072LocalIOEcatOdEntry(FieldInfo field, uint fieldIndex, ref int bitOffset)
        {
            var od = new EcatOdEntry();
            {
                od.Name = field.Name;
                // Indices are 1-based, so field position 0 becomes Index 1.
                od.Index = (fieldIndex + 1);
                od.SubIndex = 0x00;
                od.Type = GetEtherCatType(field.FieldType.Name);
                // Size comes from the marshalled size in bytes times 8, so a ushort gives 16 bits
                // and a uint gives 32.
                od.BitSize = Marshal.SizeOf(field.FieldType) * 8;
                od.BitOffs = bitOffset;
                od.Access = false;

                // The next field starts right after this one. After Current_SubDevice_Count at 144
                // with 32 bits, the next offset is 176.
                bitOffset += od.BitSize;
            }

            return od;
        }

        /// <summary>
        /// Any source type other than PdoInput, including Sdo, produces the output list. Each call
        /// starts a fresh list and restarts the bit offset at 0.
        /// </summary>
        public static void GenerateAmax5072LocalIOPdoList(AmaxHelper.DataSourceType dataSourceType, out List<EcatOdEntry> pdoList)
        {
            pdoList = new List<EcatOdEntry>();
            uint index = 0x0000;

            // Calc. the bit offset.
            var bitOffset = 0x0000;

            if (dataSourceType == AmaxHelper.DataSourceType.PdoInput)
            {
                foreach (var field in typeof(Amax5072LocalInput).GetFields())
                {
                    pdoList.Add(Amax5072HelperFunc.GetAmax5072LocalIOEcatOdEntry(field, index, ref bitOffset));
                    ++index;
                }
            }
            else
            {
                // Output indices continue after the input ones. With 13 input fields,
                // Device_Control gets Index 14 while its bit offset restarts at 0.
                index = (uint)(typeof(Amax5072LocalInput).GetFields().Length);
                foreach (var field in typeof(Amax5072LocalOutput).GetFields())
                {
                    pdoList.Add(Amax5072HelperFunc.GetAmax5072LocalIOEcatOdEntry(field, index, ref bitOffset));
                    ++index;
                }
            }
        }

        /// <summary>
        /// offsetBase is in bytes and bitOffs in bits. The byte part is printed as three
        /// zero-padded decimal digits after the "0x" text.
        /// </summary>
        public static string BuildEthernetIpAddressOffsetString(int offsetBase, int bitOffs, int bitSize, string title)
        {
            // Example: offsetBase 2, bitOffs 144 and bitSize 32 give start bit 160 and end bit
            // 191. The output is "0x020.0 ... 0x023.7" followed by the title.
            var bitOffsIO = bitOffs + (offsetBase * 8);
            var bitEndIO = bitOffsIO + bitSize - 1;

            return String.Format("0x{0}.{1} ... 0x{2}.{3} {4}",
               (bitOffsIO / 8).ToString("D3"), (bitOffsIO % 8).ToString(),
               (bitEndIO / 8).ToString("D3"), (bitEndIO % 8).ToString(),
               title);
        }
    }
}
