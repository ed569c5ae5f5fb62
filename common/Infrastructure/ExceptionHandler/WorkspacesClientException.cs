/*
 * An exception that carries an ErrorCode alongside its message, so handlers can branch on the code
 * instead of parsing the text.
 */
using System;

namespace WorkSpacesClient.Common.Infrastructure.ExceptionHandler
{
    public class WorkspacesClientException : Exception
    {
        public WorkspacesClientException(ErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; }
    }
}
