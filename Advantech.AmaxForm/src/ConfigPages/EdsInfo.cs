using System.Collections.Generic;

namespace Advantech.AmaxForm.ConfigPages
{
    /// <summary>
    /// Content of an EtherNet/IP EDS file: the parameters of the input (T->O) and output (O->T)
    /// assemblies, in the order they are laid out. Sizes are in bits.
    /// </summary>
    public class EdsInfo
    {
        public const string InputTitle = "Input";
        public const string OutputTitle = "Output";

        public enum ParamType
        {
            Input,
            Output
        }

        /// <summary>CIP elementary data types; the names match the EtherCAT basic type names.</summary>
        public enum EipDataType
        {
            BOOL = 0xC1,
            SINT = 0xC2,
            INT = 0xC3,
            DINT = 0xC4,
            LINT = 0xC5,
            USINT = 0xC6,
            UINT = 0xC7,
            UDINT = 0xC8,
            ULINT = 0xC9,
            REAL = 0xCA,
            LREAL = 0xCB,
            STRING = 0xD0,
            BYTE = 0xD1,
            WORD = 0xD2,
            DWORD = 0xD3,
            LWORD = 0xD4
        }

        public class Param
        {
            public string name;
            public string description;
            public ParamType paramType;
            public int size;
            public EipDataType dataType;

            public Param(string name, string description, ParamType paramType, int size, EipDataType dataType)
            {
                this.name = name;
                this.description = description;
                this.paramType = paramType;
                this.size = size;
                this.dataType = dataType;
            }
        }

        public List<Param> paramList = new List<Param>();
    }
}
