/*
 * Maps native PCoIP disconnect causes to the client's DisconnectReason values, one case per cause
 * with matching names and a fallback for anything else.
 */
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Windows.InSession
{
    public static class PCoIPDisconnectReasonExtension
    {
        /// <summary>
        /// Because this is an extension method, callers write cause.ToDisconnectReson() on a native
        /// cause value.
        /// </summary>
        public static DisconnectReason ToDisconnectReson(this ePCOIP_DISCONNECT_CAUSE cause)
        {
            switch (cause)
            {
                // eDCUserLoggedOff and eDCUserLogoff are separate causes and map to separate
                // reasons, so they must not be merged.
                case ePCOIP_DISCONNECT_CAUSE.eDCUserLoggedOff:
                    return DisconnectReason.DCUserLoggedOff;
                case ePCOIP_DISCONNECT_CAUSE.eDCUserLoggedOn:
                    return DisconnectReason.DCUserLoggedOn;
                case ePCOIP_DISCONNECT_CAUSE.eDCHostClosed:
                    return DisconnectReason.DCHostClosed;
                case ePCOIP_DISCONNECT_CAUSE.eDCUserLogoff:
                    return DisconnectReason.DCUserLogoff;
                case ePCOIP_DISCONNECT_CAUSE.eDCHostRestart:
                    return DisconnectReason.DCHostRestart;
                // Protocol mismatch, like host closed, restart and error, is reported from the
                // host side, while the cases below it all come from the network.
                case ePCOIP_DISCONNECT_CAUSE.eDCPCoIPProtocolMismatch:
                    return DisconnectReason.DCPCoIPProtocolMismatch;
                case ePCOIP_DISCONNECT_CAUSE.eDCNetworkConnectionRefused:
                    return DisconnectReason.DCNetworkConnectionRefused;
                case ePCOIP_DISCONNECT_CAUSE.eDCNetworkConnectionTimeout:
                    return DisconnectReason.DCNetworkConnectionTimeout;
                case ePCOIP_DISCONNECT_CAUSE.eDCNetworkError:
                    return DisconnectReason.DCNetworkError;
                case ePCOIP_DISCONNECT_CAUSE.eDCNetworkConnectionLost:
                    return DisconnectReason.DCNetworkConnectionLost;
                case ePCOIP_DISCONNECT_CAUSE.eDCNetworkHostAddressNotFound:
                    return DisconnectReason.DCNetworkHostAddressNotFound;
                case ePCOIP_DISCONNECT_CAUSE.eDCNetworkMACAddressTranslationFail:
                    return DisconnectReason.DCNetworkMACAddressTranslationFail;
                case ePCOIP_DISCONNECT_CAUSE.eDCNetworkUDPLinkLinkFailure:
                    return DisconnectReason.DCNetworkUDPLinkLinkFailure;
                case ePCOIP_DISCONNECT_CAUSE.eDCHostError:
                    return DisconnectReason.DCHostError;
                // Any cause not listed here, including numeric values outside the named members,
                // becomes Other, so an unknown code never throws and callers get a general reason
                // instead.
                default:
                    return DisconnectReason.Other;
            }
        }
    }
}
