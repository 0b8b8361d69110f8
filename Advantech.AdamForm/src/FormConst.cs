namespace Advantech.AdamForm
{
    /// <summary>
    /// Constants shared by the channel pages.
    /// </summary>
    public static class FormConst
    {
        /// <summary>
        /// The kind of a DI channel page: plain DI (0) or counter (1).
        /// </summary>
        public enum ChnType
        {
            DI = 0,
            Counter = 1,
        }
    }
}
