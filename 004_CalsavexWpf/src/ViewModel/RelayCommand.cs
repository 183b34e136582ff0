using System;
using System.Windows.Input;

namespace Calsavex.Wpf.ViewModel
{
   /// <summary>
   /// Command that runs a delegate; without a can-execute delegate it can always run. WPF asks
   /// again whether it can run whenever the command manager re-queries.
   /// </summary>
   public class RelayCommand : ICommand
   {
      private readonly Action<object> _execute;
      private readonly Func<object, bool> _canExecute;

      public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
      {
         _execute = execute;
         _canExecute = canExecute;
      }

      public RelayCommand(Func<object, bool> canExecute, Action<object> execute)
         : this(execute, canExecute)
      {
      }

      public event EventHandler CanExecuteChanged
      {
         add => CommandManager.RequerySuggested += value;
         remove => CommandManager.RequerySuggested -= value;
      }

      public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

      public void Execute(object parameter) => _execute(parameter);
   }
}
