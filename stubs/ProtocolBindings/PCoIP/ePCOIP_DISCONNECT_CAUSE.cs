// Stand-in for the PCoIP client SDK binding's ePCOIP_DISCONNECT_CAUSE (global namespace, as the
// binding declares it): why a session ended.
public enum ePCOIP_DISCONNECT_CAUSE
{
    eDCUserLoggedOff,
    eDCUserLoggedOn,
    eDCHostClosed,
    eDCUserLogoff,
    eDCHostRestart,
    eDCPCoIPProtocolMismatch,
    eDCNetworkConnectionRefused,
    eDCNetworkConnectionTimeout,
    eDCNetworkError,
    eDCNetworkConnectionLost,
    eDCNetworkHostAddressNotFound,
    eDCNetworkMACAddressTranslationFail,
    eDCNetworkUDPLinkLinkFailure,
    eDCHostError
}
