using System.Collections.ObjectModel;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Covers types of components that activate and deactivate. Also exposes lock-ability
    /// </summary>
    public interface IActivate : IRunTypeProvider
    {
        /// <summary>
        /// Requests the object to be active
        /// </summary>
        void Activate();

        /// <summary>
        /// Requests the object to be inactive
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Gets the active state of this object.
        /// </summary>
        bool Active { get; }

        /// <summary>
        /// Gets a set of <see cref="PropertiesControlVM"/> related to this object
        /// </summary>
        ReadOnlyObservableCollection<PropertiesControlVM> Properties { get; }

        /// <summary>
        /// Returns help in <see cref="IHelpContent"/>
        /// </summary>
        IHelpContent Help { get; }

        /// <summary>
        /// Gets the lockable properties
        /// </summary>
        ILockerProperty LockProp { get; }

        /// <summary>
        /// Gets the user-facing name of the type of element.
        /// </summary>
        string ElementName { get; }
    }
}
