using System;
using System.Collections.Generic;
using System.Drawing;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;
using WorkSpacesClient.Common.WindowManager;

namespace WorkSpacesClient.Common.InSession
{
    /// <summary>
    /// The session windows as the protocol adapters, the menu and the session factory see them.
    /// Window indexes follow the order of the topologies the desktop last returned.
    /// </summary>
    public interface IWindowManager : IToggleFullScreenMenuAction, ISendCtrlAltDeleteMenuAction
    {
        void ExecuteOnMainThread(Action action);

        /// <summary>
        /// Ends the session for the application's exit. True when the application may close at
        /// once; otherwise the Closing state is set when the protocol has stopped.
        /// </summary>
        bool Exit();

        void SetSessionFactory(ISessionFactory sessionFactory);

        /// <summary>
        /// The local screens, the primary one first.
        /// </summary>
        List<LocalScreen> GetScreens();

        /// <summary>
        /// One topology per session window, the primary screen's at 0,0.
        /// </summary>
        List<Topology> GetProtocolTopologies();

        void UpdateAppState(WorkspaceAppState state, bool isSet);

        /// <summary>
        /// The union of the desktop's display areas.
        /// </summary>
        Rectangle GetBoundingRectangle();

        /// <summary>
        /// The desktop ended the session: resumes it when the adapter allows, otherwise closes
        /// the windows and shows the session-ended page.
        /// </summary>
        void CloseInSession(DisconnectReason reason, string detail);

        void BeginReconnectSession();

        /// <summary>
        /// The adapter calls it once the session streams again after BeginReconnectSession.
        /// </summary>
        void EndReconnectSession();

        int GetInsessionWindowCount();

        void UpdateWindowViewSize(int index, Rectangle screenArea);

        void SetAgentPerceivedWindowDimension(int index, Rectangle screenArea);

        void ResetImageSource(int index);

        IntPtr GetImageBuffer(int index);

        void RefreshScreen(int displayId, Rectangle dirtyRectangle);
    }
}
