using System;

namespace WorkSpacesClient.Common.Infrastructure
{
    public interface IDialogService
    {
        /// <summary>
        /// Forgets the open dialog of the given presenter type, so that it can be opened again.
        /// </summary>
        void DeregisterDialog(Type presenterType);
    }
}
