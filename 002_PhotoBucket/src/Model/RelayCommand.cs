/*
 * An ICommand that forwards Execute to a delegate and CanExecute to an optional predicate; with no
 * predicate, the command can always run.
 */
using System;
using System.Windows.Input;
namespace PhotoBucket.Model
{
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// CanExecuteChanged hooks CommandManager.RequerySuggested, so WPF re-checks CanExecute on
        /// its own requeries rather than on calls from this class.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;
        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public void Execute(object parameter) => execute(parameter);
    }
}
