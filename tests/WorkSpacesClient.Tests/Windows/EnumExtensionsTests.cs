using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Windows.ipc.model;
using WorkSpacesClient.Windows.Utils;
using Xunit;
using Model = WorkSpacesClient.Windows.ipc.model;

namespace WorkSpacesClient.Tests.Windows
{
    public class EnumExtensionsTests
    {
        [Fact]
        public void NamesThatMeanTheSameCrossTheHandOffAsOneValue()
        {
            // The proxy dialog saves Custom and System; the hand-off speaks CustomProxy and SystemProxy.
            Assert.Equal(Model.ProxyType.CustomProxy, new ProxySettings { ProxyType = Common.UseCases.CommonGateways.HttpClientWorker.ProxyType.Custom }.ToProxyConfig().ProxyType);
            Assert.Equal(Common.UseCases.CommonGateways.HttpClientWorker.ProxyType.System, new ProxyConfig { ProxyType = Model.ProxyType.SystemProxy }.ToProxySettings().ProxyType);

            // A helper window behind another process's window crosses as Background and is shown behind.
            Assert.Equal(Model.WindowZLayerState.Background, Common.Entity.WindowZLayerState.FocusInOtherProcess.TranslateWindowZLayerStateToModel());
            Assert.Equal(Common.Entity.WindowZLayerState.Bottom, Model.WindowZLayerState.Background.TranslateWindowZLayerStateFromModel());
        }
    }
}
