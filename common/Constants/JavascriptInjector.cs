using Newtonsoft.Json;

namespace WorkSpacesClient.Common.Constants
{
    /// <summary>
    /// Scripts run in the sign-in pages, and the messages those pages post back to the client.
    /// </summary>
    public static class JavascriptInjector
    {
        public enum JSCallbackAction
        {
            NAVIGATE
        }

        /// <summary>
        /// Evaluates to the whole HTML of the loaded page.
        /// </summary>
        public const string RetrievePageContent = "document.documentElement.outerHTML";

        /// <summary>
        /// A page message as posted to the client's callback: {"action": ..., "value": ...}.
        /// </summary>
        public static string BuildJsonMsg(string action, string value)
        {
            return JsonConvert.SerializeObject(new { action, value });
        }
    }
}
