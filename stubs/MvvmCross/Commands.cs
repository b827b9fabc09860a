// Replacement of MvvmCross's commands (package MvvmCross, not served here).
using System;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();
        void Execute();
        bool CanExecute();
    }

    public class MvxCommand<T> : IMvxCommand
    {
        readonly Action<T> _execute;
        readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute((T)parameter);
        public bool CanExecute() => CanExecute(null);
        public void Execute(object parameter)
        {
            if (CanExecute(parameter)) _execute((T)parameter);
        }
        public void Execute() => Execute(null);
        /// <summary>
        /// Handlers are held strongly and run on the calling thread; MvvmCross holds them weakly by
        /// default and can raise on the UI thread.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class MvxCommand : MvxCommand<object>
    {
        public MvxCommand(Action execute, Func<bool> canExecute = null)
            : base(_ => execute(), canExecute == null ? (Func<object, bool>)null : _ => canExecute()) { }
    }
}
