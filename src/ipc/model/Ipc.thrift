// The calls between the main process and its sign-in helper (AuthDelegator) and from the single
// sign-on callback (SSOAuthenticationService), both over a named pipe. The build generates the C#
// (thrift --gen netstd:async_postfix); the three enums are hand-written in this folder already.
namespace netstd WorkSpacesClient.Windows.ipc.model

enum WindowZLayerState { Minimized, Background, Foreground }

enum ProxyType { NoProxy, SystemProxy, CustomProxy }

enum SSOAuthenticationServerState { Pending, Started, AuthReceived, AuthFinished, Stopped }

struct ProxyConfig
{
    1: string ProxyAddress;
    2: string ProxyPort;
    3: ProxyType ProxyType;
}

struct AppConfig
{
    1: double Left;
    2: double Top;
    3: WindowZLayerState State;
    4: string Locale;
    5: ProxyConfig ProxyConfig;
    6: bool IsRememberMe;
    7: bool IsSaveRegistrationList;
    8: bool IsAuthCompletion;
    9: bool IsChangeRegCode;
}

struct SSOAuthenticationDetails
{
    1: string AuthState;
    2: string AuthCode;
}

service AuthDelegator
{
    AppConfig ReceiveAppConfig();
    string ReceiveEncryptionKey();
    void SendAppConfig(1: AppConfig appConfig);
    void SendUiReadyMessage();
}

service SSOAuthenticationService
{
    SSOAuthenticationServerState SendAuthenticationDetails(1: SSOAuthenticationDetails authDetails);
}
