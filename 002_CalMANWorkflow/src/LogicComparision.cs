/*
 * Combines two child logic components with And or Or and keeps its own IsTrue current as the
 * children change. Every child assigned through LeftObj or RightObj is subscribed to, and when a
 * child raises PropertyChanged for IsTrue, the result is recomputed. If that result changed, this
 * node raises IsTrue as well, so a change at a leaf travels up through nested comparisons.
 * GetSavedPropertyNode writes the tree as nested saved properties, and Restore reads them back,
 * building each child through LogicHelper.BuildLogicComponent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class LogicComparision : ILogicComponent
    {
        /// <summary>
        /// These node names are written by GetSavedPropertyNode and matched by Restore and
        /// LogicHelper, so changing any of the strings stops previously saved trees from being
        /// found.
        /// </summary>
        public static readonly string LogicComparisionKey = "LogicComparision_Key";
        private static readonly string LeftObjKey = "Logic_Compare_LeftKey";
        private static readonly string RightObjKey = "Logic_Compare_RightKey";
        private static readonly string ComparerKey = "Logic_Compare_CompareKey";

        /// <summary>
        /// Passed to LogicHelper.BuildLogicComponent during Restore, so rebuilt children use this
        /// same context.
        /// </summary>
        private ChildWindowBaseVM dataContext;

        #region "Constructor"

        public LogicComparision(ChildWindowBaseVM dataContext)
        {
            // Starts with no children, so IsTrue stays false until both sides are set; And is the
            // default operator.
            setupObject(dataContext, null, null, LogicalOperators.And); 
        }

        public LogicComparision(ChildWindowBaseVM dataContext, ILogicComponent LeftObj, ILogicComponent RightObj)
        {
            setupObject(dataContext, LeftObj, RightObj, LogicalOperators.And);
        }

        public LogicComparision(ChildWindowBaseVM dataContext, ILogicComponent LeftObj, ILogicComponent RightObj, LogicalOperators comparer)
        {
            setupObject(dataContext, LeftObj, RightObj, comparer);
        }

        /// <summary>
        /// Writes the operator field directly, then assigns the children through the property
        /// setters, so constructor-supplied children are subscribed to and IsTrue is computed here.
        /// </summary>
        private void setupObject(ChildWindowBaseVM dataContext, ILogicComponent LeftObj, ILogicComponent RightObj, LogicalOperators comparer)
        {
            this.dataContext = dataContext;
            // Assigned to the field rather than through CompareType, so no CompareType
            // notification is raised during construction and the operator is already in place when
            // the child setters below run DoComparison.
            this._CompareType = comparer;
            this.LeftObj = LeftObj;
            this.RightObj = RightObj;
        }

        public ChildWindowSavedProperty GetSavedPropertyNode()
        {
            // Layout: a LogicComparisionKey node whose nested list holds an optional LeftObjKey
            // wrapper, an optional RightObjKey wrapper and a ComparerKey node carrying the
            // operator name. Each wrapper holds one nested entry, the child's own saved node, so
            // the format recurses for nested comparisons.
            ChildWindowSavedProperty parentNode = new ChildWindowSavedProperty(LogicComparisionKey, "");
            parentNode.NestedProperties = new List<ChildWindowSavedProperty>();
            //Setup L & R
            if(LeftObj != null)
            {
                ChildWindowSavedProperty leftNode = new ChildWindowSavedProperty(LeftObjKey, "");
                leftNode.NestedProperties = new List<ChildWindowSavedProperty>();
                leftNode.NestedProperties.Add(LeftObj.GetSavedPropertyNode());

                parentNode.NestedProperties.Add(leftNode);
            }
            // A null child is left out of the saved list, and Restore then leaves that side as it
            // was.
            if(RightObj != null)
            {
                ChildWindowSavedProperty rightNode = new ChildWindowSavedProperty(RightObjKey, "");
                rightNode.NestedProperties = new List<ChildWindowSavedProperty>();
                rightNode.NestedProperties.Add(RightObj.GetSavedPropertyNode());

                parentNode.NestedProperties.Add(rightNode);
            }
            //Comparer type node
            parentNode.NestedProperties.Add(new ChildWindowSavedProperty(ComparerKey, CompareType.ToString()));

            return parentNode;
        }

        public void Restore(ChildWindowSaved savedData)
        {
            ChildWindowSavedProperty node;
            // Only the first nested entry is read, which matches the single child that
            // GetSavedPropertyNode writes into each wrapper. BuildLogicComponent returns null for
            // an unknown node name, and assigning that null leaves this side empty.
            if (ExtensionMethods.TryFindNode(savedData.Properties, LeftObjKey, out node))
            {
                if(node.NestedProperties != null && node.NestedProperties.Count > 0)
                {
                    LeftObj = LogicHelper.BuildLogicComponent(node.NestedProperties[0], this.dataContext);
                }
            }

            if (ExtensionMethods.TryFindNode(savedData.Properties, RightObjKey, out node))
            {
                if (node.NestedProperties != null && node.NestedProperties.Count > 0)
                {
                    RightObj = LogicHelper.BuildLogicComponent(node.NestedProperties[0], this.dataContext);
                }
            }

            if (ExtensionMethods.TryFindNode(savedData.Properties, ComparerKey, out node))
            {
                // Enum.Parse throws on an unknown or empty operator name; the catch keeps the
                // current operator, which is And for a node freshly built by LogicHelper.
                LogicalOperators logicOp = CompareType;
                try
                {
                    logicOp = (LogicalOperators)Enum.Parse(typeof(LogicalOperators), node.Value);
                }
                catch
                {
                    //Keep the current value
                }
                CompareType = logicOp;
            }
        }
        
        #endregion

        #region "INotifyPropertyChanged Methods"

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// The left hand logic component
        /// </summary>
        public ILogicComponent LeftObj
        {
            get
            {
                return this._LeftObj;
            }
            set
            {
                // Rejects a reassignment of the same child and rejects this node itself, which
                // would subscribe the node to its own events. The old child is unsubscribed before
                // the swap so that a replaced child no longer triggers recomputation here.
                if(this._LeftObj != value && this != value)
                {
                    //Remove old links
                    if(this._LeftObj != null)
                    {
                        this._LeftObj.PropertyChanged -= ValueIsTrueChanged;
                    }
                    //Set new value
                    this._LeftObj = value;

                    //Add link to new object
                    if(this._LeftObj != null)
                    {
                        this._LeftObj.PropertyChanged += ValueIsTrueChanged;
                    }

                    //Notify UI
                    OnPropertyChanged("LeftObj");
                    //Update comparison
                    IsTrue = DoComparison();
                }
            }
        }

        /// <summary>
        /// The right hand logic component
        /// </summary>
        public ILogicComponent RightObj
        {
            get
            {
                return this._RightObj;
            }
            set
            {
                if(this._RightObj != value && value != this)
                {
                    if(this._RightObj != null)
                    {
                        this._RightObj.PropertyChanged -= ValueIsTrueChanged;
                    }
                    this._RightObj = value;
                    if(this._RightObj != null)
                    {
                        this._RightObj.PropertyChanged += ValueIsTrueChanged;
                    }

                    OnPropertyChanged("RightObj");
                    IsTrue = DoComparison();
                }
            }
        }

        /// <summary>
        /// Reacts only to IsTrue notifications. Other notifications from a nested comparison, such
        /// as LeftObj or CompareType, are ignored because they already update that child's IsTrue
        /// whenever its result changes.
        /// </summary>
        private void ValueIsTrueChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "IsTrue")
            {
                IsTrue = DoComparison();
            }
        }

        public LogicalOperators CompareType
        {
            get
            {
                return this._CompareType;
            }
            set
            {
                if(this._CompareType != value)
                {
                    //Update & evaluate new parms
                    this._CompareType = value;
                    OnPropertyChanged("CompareType");
                    // Changing only the operator can flip the result: a true left side with a
                    // false right side gives false under And and true under Or.
                    IsTrue = DoComparison();
                }
            }
        }

        public bool IsTrue
        {
            get
            {
                return this._IsTrue;
            }
            set
            {
                // Raises IsTrue only on an actual change, so repeated recomputations do not send
                // redundant notifications up to parent comparisons.
                if(this._IsTrue != value)
                {
                    this._IsTrue = value;
                    //Notify UI
                    OnPropertyChanged("IsTrue");
                }
            }
        }

        

        #region "Private Methods"

        /// <summary>
        /// Re-evaluate the input and update whether this comparision is true
        /// </summary>
        public void ReEval()
        {
            // Recomputes only from the children's current IsTrue values; it does not call ReEval
            // on the children.
            IsTrue = DoComparison();
        }

        /// <summary>
        /// Re-evaluate the input and return whether this comparision is true
        /// </summary>
        private bool DoComparison()
        {
            // A missing side makes the node false whatever the operator, even under Or when the
            // other side is true.
            if(LeftObj == null)
            {
                return false;
            }
            if(RightObj == null)
            {
                return false;
            }

            switch(CompareType)
            {
                case LogicalOperators.And:
                    return (LeftObj.IsTrue && RightObj.IsTrue);
                case LogicalOperators.Or:
                    return (LeftObj.IsTrue || RightObj.IsTrue);
                // Any operator value other than And or Or evaluates to false.
                default:
                    //Should never hit
                    return false;
            }
        }

        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString()
        {
            // Expects both children to be set. For two constant components, true and false under
            // And, the result is "(True) &&" on one line and "(False)" on the next.
            string left = LeftObj.ToString();
            string right = RightObj.ToString();
            string comp = CompareType == LogicalOperators.And ? "&&" : "||";
            return string.Format("{0} {1}\n{2}", left, comp, right);
        }

        #region "Privates"
        private ILogicComponent _LeftObj;
        private ILogicComponent _RightObj;
        private LogicalOperators _CompareType;

        private bool _IsTrue;
        #endregion


        #region IDisposable Support
        /// <summary>
        /// After the first Dispose, later calls skip the unsubscribing and clearing below.
        /// </summary>
        protected bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribes from both children so they stop calling ValueIsTrueChanged on this
            // node, then drops the children and this node's own subscribers; the children are not
            // disposed here.
            if (!disposedValue)
            {
                if (_RightObj != null)
                {
                    _RightObj.PropertyChanged -= ValueIsTrueChanged;
                }
                if (_LeftObj != null)
                {
                    _LeftObj.PropertyChanged -= ValueIsTrueChanged;
                }
                _RightObj = null;
                _LeftObj = null;
                PropertyChanged = null;
            }
            disposedValue = true;
        }

        ~LogicComparision()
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
        #endregion
    }
}
