using System.Collections.Generic;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;

namespace WorkSpacesClient.Common.Entity
{
    /// <summary>
    /// A registration code and what the registration service answered for it.
    /// </summary>
    public class Registration
    {
        public string Code { get; set; }

        public Region Region { get; set; }

        /// <summary>
        /// The organisation's directory the users sign in to.
        /// </summary>
        public string DirectoryId { get; set; }

        /// <summary>
        /// The sign-in methods the directory offers, by name, in order of preference.
        /// </summary>
        public List<string> AuthenticationMethods { get; set; } = new List<string>();

        public PlatformWsAssetsDto Assets { get; set; }
    }
}
