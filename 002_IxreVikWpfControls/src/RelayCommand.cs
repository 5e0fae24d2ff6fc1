/*
 * Wraps delegates as an ICommand: Execute calls the action, CanExecute asks the optional predicate
 * and returns true when none was given, and RaiseCanExecuteChanged notifies listeners.
 */
using System;
using System.Windows.Input;

namespace IxreVik.WpfControls;

public class RelayCommand : ICommand
{
	private readonly Action<object> _execute;
	private readonly Func<object, bool> _canExecute;

	public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
	{
		_execute = execute;
		_canExecute = canExecute;
	}

	public bool CanExecute(object parameter)
	{
		return _canExecute == null || _canExecute(parameter);
	}

	public void Execute(object parameter)
	{
		_execute(parameter);
	}

	public event EventHandler CanExecuteChanged;

	public void RaiseCanExecuteChanged()
	{
		CanExecuteChanged?.Invoke(this, EventArgs.Empty);
	}
}
