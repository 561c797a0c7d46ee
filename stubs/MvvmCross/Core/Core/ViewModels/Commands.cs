// Stands in for MvvmCross 5's commands (MvvmCross.Core.ViewModels: IMvxCommand, MvxCommand,
// MvxCommand<T>, IMvxAsyncCommand, MvxAsyncCommand, MvxAsyncCommand<T>).
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>A command whose CanExecute can be re-queried.</summary>
    public interface IMvxCommand : ICommand
    {
        /// <summary>Raises CanExecuteChanged.</summary>
        void RaiseCanExecuteChanged();
    }

    /// <summary>A command that runs a task.</summary>
    public interface IMvxAsyncCommand : IMvxCommand
    {
        /// <summary>Runs the command when it can execute, returning its task.</summary>
        Task ExecuteAsync(object parameter = null);
    }

    /// <summary>Shared CanExecuteChanged plumbing.</summary>
    public abstract class MvxCommandBase
    {
        /// <summary>Raised when CanExecute may have changed.</summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>Raises CanExecuteChanged.</summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The argument as <typeparamref name="T"/>; null gives the default.</summary>
        protected static T Cast<T>(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }

    /// <summary>A command without parameter; Execute runs the action when CanExecute is true.</summary>
    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        /// <summary>A command running <paramref name="execute"/>.</summary>
        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute();
            }
        }
    }

    /// <summary>A command with a parameter; Execute casts its argument to <typeparamref name="T"/>.</summary>
    public class MvxCommand<T> : MvxCommandBase, IMvxCommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        /// <summary>A command running <paramref name="execute"/>.</summary>
        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(Cast<T>(parameter));
        }

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute(Cast<T>(parameter));
            }
        }
    }

    /// <summary>A command running a task; Execute does not wait for it, ExecuteAsync returns it.</summary>
    public class MvxAsyncCommand : MvxCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        /// <summary>A command running <paramref name="execute"/>.</summary>
        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        /// <inheritdoc />
        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        /// <inheritdoc />
        public Task ExecuteAsync(object parameter = null)
        {
            return CanExecute(parameter) ? _execute() : Task.CompletedTask;
        }
    }

    /// <summary>A command with a parameter running a task.</summary>
    public class MvxAsyncCommand<T> : MvxCommandBase, IMvxAsyncCommand
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        /// <summary>A command running <paramref name="execute"/>.</summary>
        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(Cast<T>(parameter));
        }

        /// <inheritdoc />
        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        /// <inheritdoc />
        public Task ExecuteAsync(object parameter = null)
        {
            return CanExecute(parameter) ? _execute(Cast<T>(parameter)) : Task.CompletedTask;
        }
    }
}
