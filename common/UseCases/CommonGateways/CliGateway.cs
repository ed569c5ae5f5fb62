using System;
using System.Collections.Generic;
using System.Linq;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.Common.UseCases.StartupUseCase;

namespace WorkSpacesClient.Common.UseCases.CommonGateways
{
    /// <summary>
    /// Reads the command line. Syntax (names are case-insensitive):
    /// <code>
    /// (no command)                                          normal start
    /// authenticator --pipe-name NAME --pipe-handle HANDLE   sign-in helper process
    /// homerun [--csb-url URL]                               connection-test form
    /// stream                                                stream directly
    /// --disable-cef                                         flag, with any of the above
    /// clouddesktop://sso?state=STATE&amp;code=CODE          single sign-on callback (TryReadSsoCallback)
    /// </code>
    /// An unknown word is ignored; an authenticator command without both pipe values starts
    /// normally, since the helper could not reach the main process.
    /// </summary>
    public class CliGateway
    {
        public const string AuthenticatorCommand = "authenticator";
        public const string HomerunCommand = "homerun";
        public const string StreamCommand = "stream";
        public const string PipeNameOption = "--pipe-name";
        public const string PipeHandleOption = "--pipe-handle";
        public const string CsbUrlOption = "--csb-url";
        public const string DisableCefFlag = "--disable-cef";

        /// <summary>
        /// The client's own address, with which the browser ends single sign-on; the system starts
        /// the client with it, the sign-in's state and code in its query.
        /// </summary>
        public const string SsoCallbackUrl = "clouddesktop://sso";

        public bool DisableCEF { get; private set; }

        /// <summary>
        /// How the client was started: an <see cref="AuthProcessConfig"/> for the helper process.
        /// </summary>
        public StartUpConfigDto StartUpConfig { get; private set; } = new StartUpConfigDto();

        /// <summary>
        /// The connection-test form's values, or null when not started for it.
        /// </summary>
        public HomerunConfig HomerunConfig { get; private set; }

        public bool IsDirectStreaming { get; private set; }

        /// <summary>
        /// The command line with which the main process starts the sign-in helper.
        /// </summary>
        public static string BuildAuthenticatorArguments(string pipeName, string pipeHandle)
        {
            return $"{AuthenticatorCommand} {PipeNameOption} {pipeName} {PipeHandleOption} {pipeHandle}";
        }

        /// <summary>
        /// Whether the client was started by the single sign-on callback; its state and code.
        /// </summary>
        public static bool TryReadSsoCallback(IReadOnlyList<string> args, out string state, out string code)
        {
            state = code = null;
            var callback = args.FirstOrDefault(a => a.StartsWith(SsoCallbackUrl, StringComparison.OrdinalIgnoreCase));
            if (callback == null || !Uri.TryCreate(callback, UriKind.Absolute, out var uri))
            {
                return false;
            }

            var query = SignInCallback.ReadQuery(uri);
            query.TryGetValue("state", out state);
            query.TryGetValue("code", out code);
            return !string.IsNullOrEmpty(state);
        }

        public void Parse(IReadOnlyList<string> args)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string command = null;
            for (var i = 0; i < args.Count; i++)
            {
                var arg = args[i];
                if (Is(arg, DisableCefFlag))
                {
                    DisableCEF = true;
                }
                else if (arg.StartsWith("--", StringComparison.Ordinal) && i + 1 < args.Count)
                {
                    options[arg] = args[++i];
                }
                else if (command == null && (Is(arg, AuthenticatorCommand) || Is(arg, HomerunCommand) || Is(arg, StreamCommand)))
                {
                    command = arg.ToLowerInvariant();
                }
                else
                {
                    Log.Warning($"Ignored command-line argument: {arg}");
                }
            }

            switch (command)
            {
                case AuthenticatorCommand:
                    options.TryGetValue(PipeNameOption, out var pipeName);
                    options.TryGetValue(PipeHandleOption, out var pipeHandle);
                    if (string.IsNullOrEmpty(pipeName) || string.IsNullOrEmpty(pipeHandle))
                    {
                        Log.Error("The authenticator command needs a pipe name and a pipe handle; starting normally");
                        break;
                    }

                    StartUpConfig = new AuthProcessConfig { IsAuthenticatorProcess = true, PipeName = pipeName, PipeHandle = pipeHandle };
                    break;
                case HomerunCommand:
                    options.TryGetValue(CsbUrlOption, out var csbUrl);
                    HomerunConfig = new HomerunConfig { CsbUrl = csbUrl };
                    break;
                case StreamCommand:
                    IsDirectStreaming = true;
                    break;
            }
        }

        private static bool Is(string arg, string name) => string.Equals(arg, name, StringComparison.OrdinalIgnoreCase);
    }
}
