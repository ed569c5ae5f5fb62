/*
 * Implements the dialog window that the dialog service resolves. It closes on Escape, on
 * CloseWindow, or when it loses focus while CloseWhenDeactivated is set. An optional callback can
 * veto each close, and a close that completes deregisters the presenter type with the dialog
 * service. When the constructor is asked to, the window removes its system menu style once loaded,
 * which hides the close button in the title bar.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Windows.Infrastructure.Dialog
{
    public partial class DialogWindow : IDialogWindow
    {
        private readonly IDialogService _dialogService;
        private readonly Type _presenterType;
        private Func<bool> _windowShouldClose;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public DialogWindow(IDialogService dialogService, Type presenterType, bool shouldHideClose)
        {
            _dialogService = dialogService;
            _presenterType = presenterType;
            InitializeComponent();
            PreviewKeyDown += HandleEsc;

            if (shouldHideClose)
            {
                // The style change needs the window's native handle, so it is put off until Loaded
                // rather than done in the constructor.
                Loaded += HideXButton;
            }
        }

        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000; //window styles

        private void HideXButton(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            // Clears only the WS_SYSMENU bit and keeps the other style bits; for example, a style
            // of 0x16CF0000 becomes 0x16C70000.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE)
                                                & ~WS_SYSMENU);//Disable close button
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            { 
                base.Close();
            }
        }

        public void CloseWindow()
        {
            base.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            _dialogService.DeregisterDialog(_presenterType);
        }

        public void SetTitle(string title)
        {
            Title = title;
        }

        public bool CloseWhenDeactivated { get; set; }


        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // The close is cancelled only when a callback is set and returns false; with no
            // callback, the close goes ahead.
            e.Cancel = _windowShouldClose?.Invoke() == false;
        }

        public void SetWindowShouldCloseCallBack(Func<bool> func)
        {
            _windowShouldClose = func;
        }

        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
            if (CloseWhenDeactivated)
            {
                CloseWindow();
            }
        }
    }
}
