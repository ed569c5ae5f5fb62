/*
 * Error categories carried by WorkspacesClientException; only one exists here.
 */
namespace WorkSpacesClient.Common.Infrastructure.ExceptionHandler
{
    public enum ErrorCode
    {
        InSessionGenericError
    }
}
