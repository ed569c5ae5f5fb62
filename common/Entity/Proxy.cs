namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// The system proxy as the operating system reports it.
    /// </summary>
    public class Proxy
    {
        public static Proxy Empty => new Proxy();

        public bool Enabled { get; set; }

        public string Address { get; set; }

        public bool BypassOnLocal { get; set; }

        public string BypassList { get; set; }

        public string AutoConfigURL { get; set; }
    }
}
