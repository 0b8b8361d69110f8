using System.Threading;

namespace Advantech.AdamForm
{
    /// <summary>
    /// One pending password exchange with a module over the TLS server: what to answer (its type
    /// and data) and, once the module reports back, its result code.
    /// </summary>
    public class CmdProcessContext
    {
        private readonly ManualResetEvent m_finished = new ManualResetEvent(false);
        private object[] m_data = new object[0];
        private int m_errorCode = (int)TlsTransationResult.NoDefined;

        public TlsCmdResponserType ResponserType { get; private set; }

        public CmdProcessContext(TlsCmdResponserType type)
        {
            ResponserType = type;
        }

        public void SetData(object[] data)
        {
            m_data = data;
        }

        public object[] GetData()
        {
            return m_data;
        }

        /// <summary>
        /// Records the module's result and wakes WaitForFinish.
        /// </summary>
        public void Finish(int errorCode)
        {
            m_errorCode = errorCode;
            m_finished.Set();
        }

        public int GetErrorCode()
        {
            return m_errorCode;
        }

        public bool WaitForFinish(int millisecondsTimeout)
        {
            return m_finished.WaitOne(millisecondsTimeout);
        }
    }
}
