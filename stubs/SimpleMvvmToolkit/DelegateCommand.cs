// Replacement for the SimpleMvvmToolkit package, which no registry serves.
using System;
using System.Windows.Input;

namespace SimpleMvvmToolkit
{
    /// <summary>A command that always can run and runs the action it was given.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;

        public DelegateCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }
}
