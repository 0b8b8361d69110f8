using System;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    // The graphic condition logic (GCL) rules: each rule has three inputs, a logic, a condition
    // and three outputs. A rule travels to and from the module, and into a project file, as the
    // fixed byte block of GetAllBytesArray (multi-byte values big-endian).

    /// <summary>
    /// The detail of one input/output slot of a rule: how the input is compared (operation, post
    /// operation, threshold, optional low/high scale) and what the output does (target module IP
    /// index, target ID and range, output value).
    /// </summary>
    public class RuleDetailsClass
    {
        public const int ByteLength = 23;

        public byte byOperationType;
        public byte byPostOperationType;
        public uint iScalingResult;
        private float[] m_fScalings = new float[2];
        public byte byIdxIP = 15;
        public byte[] byTargetID = new byte[2];
        public byte[] byTargetRange = new byte[2];
        public uint iOutputVal;

        /// <summary>The user scale: 0 is the low end, 1 the high end (both 0 = not scaled).</summary>
        public float Get_ScalingsF(int i_iIdx)
        {
            return m_fScalings[i_iIdx];
        }

        public void Set_ScalingsF(int i_iIdx, float i_fValue)
        {
            m_fScalings[i_iIdx] = i_fValue;
        }

        public void GetBytes(byte[] o_byData, int i_iOffset)
        {
            int i = i_iOffset;
            o_byData[i++] = byOperationType;
            o_byData[i++] = byPostOperationType;
            RuleClass.PutUInt(o_byData, ref i, iScalingResult, 4);
            RuleClass.PutUInt(o_byData, ref i, BitConverter.ToUInt32(BitConverter.GetBytes(m_fScalings[0]), 0), 4);
            RuleClass.PutUInt(o_byData, ref i, BitConverter.ToUInt32(BitConverter.GetBytes(m_fScalings[1]), 0), 4);
            o_byData[i++] = byIdxIP;
            o_byData[i++] = byTargetID[0];
            o_byData[i++] = byTargetID[1];
            o_byData[i++] = byTargetRange[0];
            o_byData[i++] = byTargetRange[1];
            RuleClass.PutUInt(o_byData, ref i, iOutputVal, 4);
        }

        public void SetBytes(byte[] i_byData, int i_iOffset)
        {
            int i = i_iOffset;
            byOperationType = i_byData[i++];
            byPostOperationType = i_byData[i++];
            iScalingResult = RuleClass.GetUInt(i_byData, ref i, 4);
            m_fScalings[0] = BitConverter.ToSingle(BitConverter.GetBytes(RuleClass.GetUInt(i_byData, ref i, 4)), 0);
            m_fScalings[1] = BitConverter.ToSingle(BitConverter.GetBytes(RuleClass.GetUInt(i_byData, ref i, 4)), 0);
            byIdxIP = i_byData[i++];
            byTargetID[0] = i_byData[i++];
            byTargetID[1] = i_byData[i++];
            byTargetRange[0] = i_byData[i++];
            byTargetRange[1] = i_byData[i++];
            iOutputVal = RuleClass.GetUInt(i_byData, ref i, 4);
        }
    }

    /// <summary>
    /// One GCL rule of an ADAM-6000 module. iTimeUnit is the execution time in 0.1 s; 0 means the
    /// rule is disabled.
    /// </summary>
    public class RuleClass
    {
        protected const int BaseLength = 24 + 3 * RuleDetailsClass.ByteLength;

        public ushort iTimeUnit;
        public byte byReverseDigitalVal;
        public byte[] byInputType = new byte[3];
        public byte[] byInputIdxCh = new byte[3];
        public byte byLogicType;
        public byte byConditionType = (byte)RuleConditionType.OnlyOnce;
        public uint iConditionParameter;
        public byte[] byOutputType = new byte[3];
        public ushort[] iOutputMbAddr = new ushort[3];
        public RuleDetailsClass[] ruleDetails = new RuleDetailsClass[] { new RuleDetailsClass(), new RuleDetailsClass(), new RuleDetailsClass() };

        public virtual byte[] GetAllBytesArray()
        {
            byte[] byData = new byte[BaseLength];
            int i = 0;
            PutUInt(byData, ref i, iTimeUnit, 2);
            byData[i++] = byReverseDigitalVal;
            for (int j = 0; j < 3; j++) byData[i++] = byInputType[j];
            for (int j = 0; j < 3; j++) byData[i++] = byInputIdxCh[j];
            byData[i++] = byLogicType;
            byData[i++] = byConditionType;
            PutUInt(byData, ref i, iConditionParameter, 4);
            for (int j = 0; j < 3; j++) byData[i++] = byOutputType[j];
            for (int j = 0; j < 3; j++) PutUInt(byData, ref i, iOutputMbAddr[j], 2);
            for (int j = 0; j < 3; j++) ruleDetails[j].GetBytes(byData, i + j * RuleDetailsClass.ByteLength);
            return byData;
        }

        public virtual void SetAllBytesArray(ref byte[] i_byData)
        {
            int i = 0;
            iTimeUnit = (ushort)GetUInt(i_byData, ref i, 2);
            byReverseDigitalVal = i_byData[i++];
            for (int j = 0; j < 3; j++) byInputType[j] = i_byData[i++];
            for (int j = 0; j < 3; j++) byInputIdxCh[j] = i_byData[i++];
            byLogicType = i_byData[i++];
            byConditionType = i_byData[i++];
            iConditionParameter = GetUInt(i_byData, ref i, 4);
            for (int j = 0; j < 3; j++) byOutputType[j] = i_byData[i++];
            for (int j = 0; j < 3; j++) iOutputMbAddr[j] = (ushort)GetUInt(i_byData, ref i, 2);
            for (int j = 0; j < 3; j++) ruleDetails[j].SetBytes(i_byData, i + j * RuleDetailsClass.ByteLength);
        }

        internal static void PutUInt(byte[] o_byData, ref int io_iPos, uint i_iValue, int i_iLen)
        {
            for (int k = i_iLen - 1; k >= 0; k--) o_byData[io_iPos++] = (byte)(i_iValue >> (8 * k));
        }

        internal static uint GetUInt(byte[] i_byData, ref int io_iPos, int i_iLen)
        {
            uint iValue = 0;
            for (int k = 0; k < i_iLen; k++) iValue = (iValue << 8) | i_byData[io_iPos++];
            return iValue;
        }
    }

    /// <summary>
    /// One GCL rule of an ADAM-5000/TCP: a rule as above whose inputs and outputs also name the
    /// slot of their I/O module.
    /// </summary>
    public class Adam5000TCP_RuleClass : RuleClass
    {
        public byte[] byInputSlot = new byte[3];
        public byte[] byOutputSlot = new byte[3];

        public override byte[] GetAllBytesArray()
        {
            byte[] byData = new byte[BaseLength + 6];
            Array.Copy(base.GetAllBytesArray(), byData, BaseLength);
            Array.Copy(byInputSlot, 0, byData, BaseLength, 3);
            Array.Copy(byOutputSlot, 0, byData, BaseLength + 3, 3);
            return byData;
        }

        public override void SetAllBytesArray(ref byte[] i_byData)
        {
            base.SetAllBytesArray(ref i_byData);
            Array.Copy(i_byData, BaseLength, byInputSlot, 0, 3);
            Array.Copy(i_byData, BaseLength + 3, byOutputSlot, 0, 3);
        }
    }

    /// <summary>The I/O module in one slot of an ADAM-5000/TCP and its analog range codes.</summary>
    public class SlotDetail
    {
        private Adam5000Type m_Adam5000Type;
        public byte[] Analog_Range;

        public SlotDetail(Adam5000Type i_Adam5000Type, byte[] i_byAnalogRange)
        {
            m_Adam5000Type = i_Adam5000Type;
            Analog_Range = i_byAnalogRange;
        }

        public Adam5000Type GetAdam5000Type()
        {
            return m_Adam5000Type;
        }
    }

    // The codes below are the same as those of the ADAM-6000 GCL (GCL_InputType, GCL_OutputType,
    // GCL_LogicType, GCL_ConditionType, GCL_PostOperationType, GCL_TargetRange in Enum.cs).

    public enum RuleInputType : byte
    {
        DI = 1,
        DI_Cnt = 2,
        DI_Frq = 3,
        AI = 4,
        Rule = 6,
        Timer = 7,
        DO = 8,
        AuxFlag = 9,
        DO_Cnt = 10,
        AO = 11,
    }

    public enum RuleOutputType : byte
    {
        DO = 1,
        AO = 2,
        DI_Cnt = 3,
        DO_Pulse = 4,
        RemoteMsg = 5,
        Timer = 6,
        AuxFlag = 7,
        DO_Cnt = 8,
    }

    public enum RuleLogicType : byte
    {
        And = 0,
        Or = 1,
        Nand = 4,
        Nor = 5,
    }

    public enum RuleConditionType : byte
    {
        OnlyOnce = 1,
        IfNotMet = 5,
    }

    /// <summary>
    /// Post operations (compare of an input) and, for byOperationType, ChangePercent (deviation
    /// in % of full scale); the two fields use separate codes.
    /// </summary>
    public enum RuleOperationType : byte
    {
        GreaterEqual = 1,
        LessEqual = 2,
        Equal = 3,
        NotEqual = 4,
        EqualZero = 5,
        ChangePercent = 2,
    }

    /// <summary>Output target range codes; their meaning depends on the output type.</summary>
    public enum RuleBitSetType : byte
    {
        Set = 1,
        On = 1,
        Start = 1,
        Reset = 2,
        Off = 2,
        Stop = 2,
        R_Reset = 10,
    }

    public enum RuleTimerType : byte
    {
        OnDelay = 1,
        OffDelay = 2,
    }
}
