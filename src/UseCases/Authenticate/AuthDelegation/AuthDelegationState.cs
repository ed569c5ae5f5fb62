/*
 * Stages of an auth delegation server, from its start to its stop.
 */
namespace WorkSpacesClient.Windows.UseCases.Authenticate.AuthDelegation
{
	public enum AuthDelegationState
	{
		ServerStarted,
		ClientConnected,
		CredentialsReceived,
		AuthCompleted,
		RegcodeChangeRequested,
		ServerStopped
	}
}
