using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class GclRuleClassesTests
    {
        // A GCL project file stores each rule as the byte block of GetAllBytesArray and reads it
        // back with SetAllBytesArray at a fixed rule length.
        [Fact]
        public void RuleSurvivesTheProjectFileByteBlock()
        {
            var rule = new Adam5000TCP_RuleClass
            {
                iTimeUnit = 0x1234,
                byReverseDigitalVal = 1,
                byLogicType = (byte)RuleLogicType.Nor,
                byConditionType = (byte)RuleConditionType.IfNotMet,
                iConditionParameter = 0xA1B2C3D4,
            };
            rule.byInputType[2] = (byte)RuleInputType.AI;
            rule.byInputIdxCh[2] = 7;
            rule.byInputSlot[2] = 3;
            rule.byOutputType[1] = (byte)RuleOutputType.DO_Pulse;
            rule.byOutputSlot[1] = 5;
            rule.iOutputMbAddr[1] = 0x0102;
            RuleDetailsClass detail = rule.ruleDetails[2];
            detail.byOperationType = (byte)RuleOperationType.ChangePercent;
            detail.byPostOperationType = (byte)RuleOperationType.LessEqual;
            detail.iScalingResult = 40000;
            detail.Set_ScalingsF(0, -12.5f);
            detail.Set_ScalingsF(1, 250.25f);
            detail.byIdxIP = 4;
            detail.byTargetID[0] = 0x24;
            detail.byTargetRange[1] = (byte)RuleBitSetType.R_Reset;
            detail.iOutputVal = 4095;

            byte[] bytes = rule.GetAllBytesArray();
            var copy = new Adam5000TCP_RuleClass();
            copy.SetAllBytesArray(ref bytes);

            Assert.Equal(new Adam5000TCP_RuleClass().GetAllBytesArray().Length, bytes.Length);
            Assert.Equal(bytes, copy.GetAllBytesArray());
            Assert.Equal(0x1234, copy.iTimeUnit);
            Assert.Equal(0xA1B2C3D4, copy.iConditionParameter);
            Assert.Equal(3, copy.byInputSlot[2]);
            Assert.Equal(5, copy.byOutputSlot[1]);
            Assert.Equal(0x0102, copy.iOutputMbAddr[1]);
            Assert.Equal(40000u, copy.ruleDetails[2].iScalingResult);
            Assert.Equal(-12.5f, copy.ruleDetails[2].Get_ScalingsF(0));
            Assert.Equal(250.25f, copy.ruleDetails[2].Get_ScalingsF(1));
            Assert.Equal(4, copy.ruleDetails[2].byIdxIP);
            Assert.Equal((byte)RuleBitSetType.R_Reset, copy.ruleDetails[2].byTargetRange[1]);
            Assert.Equal(4095u, copy.ruleDetails[2].iOutputVal);
        }
    }
}
