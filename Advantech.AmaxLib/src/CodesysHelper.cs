/*
 * Declares two enums with fixed numeric values, plus a struct that bundles a data type name, an
 * I/O type and an access mode.
 */
using System.Xml.Serialization;
using Advantech.AmaxLib.Protocol;

namespace Advantech.AmaxLib
{
    public class CodesysHelper
    {
        public enum IoNodeAccessMode { ReadOnly = 0, ReadWrite = 1, WriteOnly = 2, NoAccess = 3, UserAccess = 4 };
        public enum ModbusFixedModeType { Input = 0, Output = 1 };

        public struct ModbusInfoBackup
        {
            public string DataType;
            public IoType IoType;
            public IoNodeAccessMode Access;
        }
    }
}
