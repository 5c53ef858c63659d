using System;
using Cal.CalIO;
using System.ComponentModel;
using System.Windows;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Node of a pass or fail logic statement. It is disposable, so the owner disposes of nodes it
    /// discards.
    /// </summary>
    public interface ILogicComponent: INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets a value of whether this statement (or statemnet part) is true based on the current test state
        /// </summary>
        bool IsTrue { get; }

        /// <summary>
        /// Generates a save node for saved properties
        /// </summary>
        /// <returns><see cref="ChildWindowSavedProperty"/>.</returns>
        ChildWindowSavedProperty GetSavedPropertyNode();

        /// <summary>
        /// Requests the statment to be reevaluated becaues a change may have occured
        /// </summary>
        void ReEval();
    }
}
