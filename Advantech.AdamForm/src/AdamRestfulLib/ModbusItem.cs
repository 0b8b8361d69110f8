namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Address keeps its area prefix, e.g. "0x0012" or "4x0010".
    /// </summary>
    public class ModbusItem
    {
        /// <summary>
        /// 名稱
        /// </summary>
        public string ItemName { set; get; }

        /// <summary>
        /// 位址
        /// </summary>
        public string Address { set; get; }

        /// <summary>
        /// 長度
        /// </summary>
        public int Length { set; get; }
    }
}
