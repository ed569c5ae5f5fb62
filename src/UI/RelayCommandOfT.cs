/*
 * Wraps a typed action as a WPF command. Each call converts the untyped command parameter to T
 * before passing it to the optional enable check and the action. The enabled state is asked for
 * again whenever WPF re-queries its commands.
 */
using System;
using System.Windows.Input;

namespace WorkSpacesClient.Windows.UI
{
    /// <summary>
    /// A command that runs an action with the command parameter, converted to T
    /// through its text when it is not a T already.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter)
        {
            // Without a check the command is always enabled, and the parameter is not converted at
            // all.
            return _canExecute == null || _canExecute(Convert(parameter));
        }

        public void Execute(object parameter)
        {
            // The parameter is converted once for the check and again for the action.
            if (CanExecute(parameter))
            {
                _execute(Convert(parameter));
            }
        }

        /// <summary>
        /// A T passes through unchanged, and null becomes default(T). Anything else goes through
        /// its text: the int 5 for T = string gives "5", and the string "3" for T = int gives 3.
        /// Text that will not convert makes ChangeType throw.
        /// </summary>
        private static T Convert(object parameter)
        {
            if (parameter is T value)
            {
                return value;
            }

            return parameter == null ? default(T) : (T)System.Convert.ChangeType(parameter.ToString(), typeof(T));
        }
    }
}
