using CommunityToolkit.Mvvm.Input;
using System;

namespace MeldaVik.Interfaces
{
    /// <summary>
    /// Stores a relay command with a command parameter and some optional functionality that may be used in combination with the CommandManager. The function is used to set the commands to be called after the switch back to Selection in the DrawingModule.
    /// </summary>
    /// <remarks>
    /// The function only needs to be set if the called command uses a CDA or opens a Dialog (Message box).
    /// </remarks>
    public interface ICommandManager
    {
        /// <summary>
        /// T is limited to reference types, so a value-type parameter has to be wrapped in a class
        /// before registering.
        /// </summary>
        void Register<T>(IRelayCommand<T> command, T parameter, System.Action beforeExecuteAction = null) where T : class;

        void ExecuteLast();
    }
}
