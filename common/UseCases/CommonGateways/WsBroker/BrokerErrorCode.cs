namespace WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker
{
    public enum BrokerErrorCode
    {
        /// <summary>The auth code is not one the sign-in issued.</summary>
        Unauthorized,

        WorkspaceNotFound,

        /// <summary>The desktop is busy with another change, or cannot take this one now.</summary>
        WorkspaceBusy,

        /// <summary>The request names a value the broker does not accept.</summary>
        InvalidRequest
    }
}
