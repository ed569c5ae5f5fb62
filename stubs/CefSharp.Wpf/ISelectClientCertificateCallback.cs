// Stand-in for CefSharp's ISelectClientCertificateCallback: the answer to a page's request for a client certificate (null: none).
using System.Security.Cryptography.X509Certificates;

namespace CefSharp
{
    public interface ISelectClientCertificateCallback
    {
        void Select(X509Certificate2 certificate);
    }
}
