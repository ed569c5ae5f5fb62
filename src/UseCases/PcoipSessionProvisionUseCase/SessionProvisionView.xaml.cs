/*
 * Code-behind for the session provision view, excluded from code coverage; its constructor takes
 * no action.
 */
using System.Diagnostics.CodeAnalysis;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.Infrastructure.Scaling;

namespace WorkSpacesClient.Windows.UseCases.PcoipSessionProvisionUseCase
{
    [ExcludeFromCodeCoverage]
    public partial class SessionProvisionView
    {
        public SessionProvisionView()
        {
           
        }
    }
}
