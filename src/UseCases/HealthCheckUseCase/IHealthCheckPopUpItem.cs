/*
 * Declares a pop-up item that can hide its grid panels and be disposed.
 */
namespace WorkSpacesClient.Windows.UseCases.HealthCheckUseCase
{
    using System;

    public interface IHealthCheckPopUpItem : IDisposable
    {
        void hideGridPanels();
    }
}
