/*
 * Code-behind for the prepare workspace view, excluded from code coverage, with a constructor that
 * takes no action.
 */
using System.Diagnostics.CodeAnalysis;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Windows.Infrastructure.Scaling;

namespace WorkSpacesClient.Windows.UseCases.PrepareWorkspaceUseCase
{
    [ExcludeFromCodeCoverage]
    public partial class PrepareWorkspaceView
    {
        public PrepareWorkspaceView()
        {
            
        }
    }
}
