using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    /// <summary>
    /// A constant true or false. Used for simple sequence components that don't require user input.
    /// </summary>
    public class ConstantLogicComponent : ILogicComponent
    {
        /// <summary>
        /// Saved-node name that LogicHelper.BuildLogicComponent matches to rebuild this component;
        /// renaming it stops saved workflows from restoring as constants.
        /// </summary>
        public static readonly string ConstantLogicKey = "ConstComparision_Key";
        private static readonly string ConstantLogic_State_Key = "ConstantLogic_State_Key";

        #region "Constructor"

        /// <summary>
        /// The value is fixed at construction; IsTrue has a private setter and nothing here changes
        /// it afterwards, so PropertyChanged is never raised.
        /// </summary>
        public ConstantLogicComponent(bool state)
        {
            this.IsTrue = state;
        }

        /// <summary>
        /// Writes the state as a child node, not as the parent's value; the loader reads the parent
        /// value first and then falls back to the first child.
        /// </summary>
        public ChildWindowSavedProperty GetSavedPropertyNode()
        {
            ChildWindowSavedProperty parentNode = new ChildWindowSavedProperty(ConstantLogicKey, "");
            parentNode.NestedProperties = new List<ChildWindowSavedProperty>();
            //Setup child
            ChildWindowSavedProperty childNode = new ChildWindowSavedProperty(ConstantLogic_State_Key, IsTrue.ToString());
            parentNode.NestedProperties.Add(childNode);

            return parentNode;
        }

        #endregion

        #region "INotifyPropertyChanged Methods"

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public bool IsTrue
        {
            get;
            private set;
        }

        /// <summary>
        /// Nothing to re-evaluate, because the value never changes after construction.
        /// </summary>
        public void ReEval()
        {
            //No re-eval
        }
         #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Holds no resources or subscriptions, so there is nothing to release; it only records
        /// that disposal happened.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
            }
            disposedValue = true;
        }

        ~ConstantLogicComponent()
        {
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override string ToString()
        {
            return "(" + IsTrue + ")";
        }
        #endregion
    }
}
