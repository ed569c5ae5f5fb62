/*
 * Lists the reasons a streaming session can end, covering host, user and network causes.
 */
namespace WorkSpacesClient.Common.Protocol
{
    /// <summary>
    /// Why a streaming session ended.
    /// </summary>
    public enum DisconnectReason
    {
        /// <summary>
        /// Other is the first member, so a default-initialized DisconnectReason reads as Other.
        /// </summary>
        Other,
        ConnectionClosed,
        DCUserLoggedOff,
        DCUserLoggedOn,
        DCHostClosed,
        DCHostError,
        DCUserLogoff,
        DCHostRestart,
        DCPCoIPProtocolMismatch,
        DCNetworkConnectionRefused,
        DCNetworkConnectionTimeout,
        DCNetworkError,
        DCNetworkConnectionLost,
        DCNetworkHostAddressNotFound,
        DCNetworkMACAddressTranslationFail,
        DCNetworkUDPLinkLinkFailure
    }
}
