using System.Collections.Generic;
using WorkSpacesClient.Common.Entity;

namespace WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    /// <summary>
    /// What the details dialog shows. The member names are the ones the view model reads.
    /// </summary>
    public class WorkspaceInfoDto
    {
        public string Username { get; set; }

        public string RegCode { get; set; }

        public string Region { get; set; }

        public string WorkspaceName { get; set; }

        public string WorkspaceId { get; set; }

        public string ComputeType { get; set; }

        /// <summary>
        /// The state in the current language.
        /// </summary>
        public string Status { get; set; }

        public StatusColor StatusColor { get; set; }

        public string Ip { get; set; }

        public Protocols protocol { get; set; }

        /// <summary>
        /// The terms of the streaming protocol, shown with it.
        /// </summary>
        public string BellatiaTermsUrl { get; set; }

        public List<string> SessionIds { get; set; } = new List<string>();
    }
}
