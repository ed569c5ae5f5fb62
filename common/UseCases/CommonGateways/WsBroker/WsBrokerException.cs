/*
 * The broker's refusal as an exception that carries the broker's error code, so a catch can branch
 * on the code instead of the message.
 */
using System;

namespace WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker
{
    /// <summary>
    /// The broker refused a request.
    /// </summary>
    public class WsBrokerException : Exception
    {
        public WsBrokerException(BrokerErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public BrokerErrorCode ErrorCode { get; }
    }
}
