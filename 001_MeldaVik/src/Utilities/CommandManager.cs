using CommunityToolkit.Mvvm.Input;
using MeldaVik.Interfaces;

namespace MeldaVik.Utilities;

internal sealed class CommandManager : ICommandManager
{
    internal static CommandManager Instance => Lazy.Value;

    #region private Felder
    static readonly Lazy<CommandManager> Lazy = new(() => new CommandManager());

    /// <summary>
    /// Die letzte vom Nutzer aufgerufene Command wird hier gespeichert. <see cref="CommandInfo{T}"/>
    /// </summary>
    private object _lastInfo;
    private Action _beforeExecuteAction;   // was soll vor der Command-Ausführung passieren
    private bool _isWorking;
    #endregion

    private CommandManager()
    {}

    /// <summary>
    /// Die letzte vom Nutzer aufgerufene Command wird hier
    /// gespeichert. Wenn <see cref="CommandManager"/> ausführt wird, wird die benitze Command bzw. Methode 
    /// aufgerufen.
    /// </summary>
    /// <typeparam name="T">IRelaydCommand-RelaydCommand-Generic </typeparam>
    /// <param name="command">Command z.B. CommandProjektOeffnen</param>
    /// <param name="parameter">Parameter z.B. ein Menüitem</param>
    public void Register<T>(IRelayCommand<T> command, T parameter, Action beforeExecuteAction = null) where T : class
    {
        // A command replayed by ExecuteLast may call Register again, so registrations during a
        // repeat are dropped to keep the stored entry and its preparatory step.
        if (_isWorking)
            return;

        _lastInfo = new CommandInfo<T>(command, parameter);
        // Passing no action clears the step stored with the previous command.
        _beforeExecuteAction = beforeExecuteAction;
    }

    /// <summary>
    /// Ausführen der letzten Command
    /// </summary>
    public void ExecuteLast()
    {
        // The entry is stored as object so any CommandInfo<T> fits, and dynamic reaches Command
        // and Parameter without knowing T. With nothing registered, nothing runs.
        bool canExecute = _lastInfo != null
            && ((_lastInfo as dynamic).Command.CanExecute((_lastInfo as dynamic).Parameter));

        if (canExecute)
        {
            _isWorking = true;
            // The preparatory step runs only once CanExecute has passed, and inside the working
            // window, so its own registrations are ignored too.
            _beforeExecuteAction?.Invoke();

            (_lastInfo as dynamic).Command.Execute((_lastInfo as dynamic).Parameter);
            _isWorking = false;
        }
    }
}

internal class CommandInfo<T>
where T : class
{
    internal IRelayCommand<T> Command;
    internal T Parameter;

    internal CommandInfo(IRelayCommand<T> command, T parameter)
    {
        Command = command;

        Parameter = parameter;
    }
}
