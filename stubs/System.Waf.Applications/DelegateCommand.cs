// Stand-in for the System.Waf library: a command that calls delegates.
using System.Windows.Input;

namespace System.Waf.Applications
{
    public class DelegateCommand : ICommand, IDisposable
    {
        private Action execute;
        private Func<bool> canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException("execute");
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            if (execute == null)
            {
                return false;
            }
            return canExecute == null || canExecute();
        }

        /// <summary>
        /// Here a command that cannot run is silently skipped, unlike the WAF DelegateCommand,
        /// which throws InvalidOperationException.
        /// </summary>
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                execute();
            }
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            execute = null;
            canExecute = null;
            CanExecuteChanged = null;
        }
    }
}
