namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// The parts of an https URL that the TLS 1.3 client connects with.
    /// </summary>
    public class UrlInfo
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Path { get; set; }
    }
}
