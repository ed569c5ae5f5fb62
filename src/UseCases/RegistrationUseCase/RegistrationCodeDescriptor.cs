/*
 * Pairs a readable description with a registration code. ToString returns only Description, so a
 * list or combo box that shows items through ToString displays the description while RegCode stays
 * available on the item.
 */
using System.ComponentModel;
using System.Windows;
using WorkSpacesClient.Windows.Infrastructure;
using WorkSpacesClient.Windows.UI;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Windows.UseCases.RegistrationUseCase
{
    public class RegistrationCodeDescriptor
    {
        public string Description { get; set; }
        public string RegCode { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }
}
