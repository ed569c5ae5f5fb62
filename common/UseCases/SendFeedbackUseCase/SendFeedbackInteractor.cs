using System;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.SendFeedbackUseCase
{
    /// <summary>
    /// Builds the feedback email for the user's mail client, used when the registration's
    /// branding gives no support link.
    /// </summary>
    public class SendFeedbackInteractor
    {
        private const string FeedbackAddress = "feedback@support.example";

        private readonly IDevice _device;

        public SendFeedbackInteractor(IDevice device)
        {
            _device = device;
        }

        public string GetEmailLaunchString()
        {
            var subject = $"Client feedback ({_device.Platform} {_device.ProductVersion})";
            return $"mailto:{FeedbackAddress}?subject={Uri.EscapeDataString(subject)}";
        }
    }
}
