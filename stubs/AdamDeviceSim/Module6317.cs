// Stand-in for an I/O module: the ADAM-6317 of the 6300 (OPC UA) family, as its window
// (FormAdam63XXDIO) and its AI_nn pages (Form63XXAlarmSetting) read it: 8 analog inputs, 11 DI and
// 10 DO (from coil 33) and six counters as the 6350's (Counter4000.cs). Its analog inputs sit where its
// table (Adam63XXModbusTable) has them: the raw values at input registers 1-8 (0..65535 over each
// channel's range, "$AA?InputRange,n", what "$AA=InputRange,n,code" set, else +/-10 V), each
// channel's status at 9-16 (0: normal) and its range at 101-108; their alarms are Alarms.cs's.
namespace AdamDeviceSim
{
    partial class Module
    {
        private void Registers6317()
        {
            for (int ch = 0; ch < Model.Ai; ch++)
            {
                Regs[8 + ch] = 0;
                Regs[100 + ch] = (ushort)RangeOf(ch);
            }
        }
    }
}
