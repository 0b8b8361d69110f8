/*
 * Codes for analog channel ranges, each member name spelling its span and unit. Every value is an
 * explicit hex code, so the number identifies a range, not its position in the list.
 * ValueRangeInfo.iGainCode holds one of these codes.
 */
namespace Advantech.AmaxLib
{
    public enum AmaxValueRange
    {
        // +/-50mv
        mV_Neg50To50 = 0x0101,  // -50~50 mV
        mV_Neg100To100 = 0x0102,  // -100~100 mV
        mV_Neg150To150 = 0x0103,  // -150~150 mV
        mV_Neg500To500 = 0x0104,  // -500~500 mV


        // +/-1V
        V_Neg1To1 = 0x0140,  // -1V ~ +1V
        V_Neg2pt5To2pt5 = 0x0141,  // -2.5V ~ +2.5V
        V_Neg5To5 = 0x0142,  // -5V ~ +5V
        V_Neg10To10 = 0x0143,  // -10V ~ +10V

        //0-150mV
        mV_0To150 = 0x0105,
        mV_0To500 = 0x0106,

        //0-1V
        V_0To1 = 0x0145,
        V_0To5 = 0x0147,
        V_0To10 = 0x0148,

        //4-20mA
        mA_4To20 = 0x0180,
        mA_Neg20To20 = 0x0181,
        mA_0To20 = 0x0182,

        // RTD
        Balcon500_Neg30To120 = 0x0300,
        Ni518_Neg80To100 = 0x0320,
        Ni518_0To100 = 0x0321,

        //pt100
        Pt100_Neg200To420 = 0x03AA,
        Pt100_Neg50To150 = 0x03A4,
        Pt100_0To100 = 0x03A5,
        Pt100_0To200 = 0x03A6,
        Pt100_0To400 = 0x03A7,
        Pt100_Neg200To200 = 0x03A2,
        Pt392_Neg50To150 = 0x03C4,
        Pt392_0To100 = 0x03C5,
        Pt392_0To200 = 0x03C6,
        Pt392_0To400 = 0x03C7,
        Pt392_Neg200To200 = 0x03C2,
        Pt1000_Neg40To160 = 0x03E2,

        // TC
        Jtype_0To760C = 0x0400,
        Ktype_0To1370C = 0x0420,
        Ttype_Neg100To400C = 0x0440,
        Etype_0To1000C = 0x0460,
        Rtype_500To1750C = 0x0480,
        Rtype_200To1300C = 0x0484,
        Stype_500To1750C = 0x04A0,
        Btype_500To1800C = 0x04C0,
        Ntype_Neg270To1300C = 0x04E1,


        //MIT500 (AMAX-5072 Only)
        V_0To30 = 0xA001,
        A_0To3 = 0xA002

    }

}
