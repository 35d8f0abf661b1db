// Stand-in for the System.Waf library: a command that calls delegates.
using System.Windows.Input;

namespace System.Waf.Applications
{
    /// <summary>
    /// A command whose execute and can-execute logic are delegates.
    /// </summary>
    public class DelegateCommand : ICommand, IDisposable
    {
        private Action execute;
        private Func<bool> canExecute;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="execute">Called when the command runs.</param>
        /// <param name="canExecute">Tells whether the command can run; null means always.</param>
        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException("execute");
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Occurs when the result of <see cref="CanExecute"/> may have changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Tells whether the command can run. A disposed command cannot.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            if (execute == null)
            {
                return false;
            }
            return canExecute == null || canExecute();
        }

        /// <summary>
        /// Runs the command if it can run.
        /// </summary>
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                execute();
            }
        }

        /// <summary>
        /// Raises <see cref="CanExecuteChanged"/>.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Drops the delegates and the handlers.
        /// </summary>
        public void Dispose()
        {
            execute = null;
            canExecute = null;
            CanExecuteChanged = null;
        }
    }
}
