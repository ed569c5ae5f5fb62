/*
 * Starts and stops metric collection for a running streaming session.
 */
namespace WorkSpacesClient.Common.InSession
{
    public interface IInSessionMetricTracker
    {
        void Start();

        void Stop();
    }
}
