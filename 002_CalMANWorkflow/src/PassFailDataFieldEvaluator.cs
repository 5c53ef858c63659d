/*
 * Evaluates one pass/fail condition by comparing a left data field with either a second field or a
 * typed-in target, and exposes the outcome as IsTrue for logic trees. Each side owns a
 * ChildWindowBaseVM and a DataProviderProperty. LeftSourceValue is bound to the left provider, and
 * RightSourceValue is bound to the right provider only while UserDefinedTarget is false; otherwise
 * TargetValue is the right operand. Any change to a bound string, EvalType, UserDefinedTarget,
 * TargetValue or Margin calls UpdatePassFail, which recomputes IsTrue.
 */
using System;
using CalBinding;
using System.Globalization;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Class for setting up conditions which are evaluated as pass or fail.
    /// </summary>
    public class PassFailDataFieldEvaluator : SimpleDependencyObject, ILogicComponent
    {
        /// <summary>
        /// Node names for the saved layout. PassFailKey is also matched by
        /// LogicHelper.BuildLogicComponent to choose this type, so renaming any of them stops
        /// existing saves from restoring.
        /// </summary>
        public static readonly string PassFailKey = "PassFailDataFieldEvaluator";
        private static readonly string PassFail_EvalType_Key = "PassFail_EvalType_Key";
        private static readonly string PassFail_TargetVal_Key = "PassFail_TargetVal_Key";
        private static readonly string PassFail_IsUserDefined_Key = "PassFail_IsUserDefined_Key";
        private static readonly string PassFail_Margin_Key = "PassFail_Margin_Key";
        private static readonly string PassFail_LeftSide_Key = "PassFail_LeftSide_Key";
        private static readonly string PassFail_RightSide_Key = "PassFail_RightSide_Key";

        #region "Constructor"

        public PassFailDataFieldEvaluator(AppContext appContext, WorkflowBase parentWorkflow, WorkflowComponent containingComponent, ChildWindowSaved savedState)
        {
            //Fill in Left Side
            LeftFieldContext = new ChildWindowBaseVM(appContext, parentWorkflow, containingComponent);
            LeftDataProviderProp = new DataProviderProperty(LeftFieldContext);
            // Each side's chart source is first restored from the whole saved state; RestoreState
            // below then restores it again from that side's own nested node when one exists.
            LeftFieldContext.ChartSourceProp.RestoreData(savedState);

            //Fill in Right Side
            RightFieldContext = new ChildWindowBaseVM(appContext, parentWorkflow, containingComponent);
            RightDataProviderProp = new DataProviderProperty(RightFieldContext);
            RightFieldContext.ChartSourceProp.RestoreData(savedState);

            // Settings are restored before the left binding is created, so the recomputations
            // their setters trigger run while no left value is bound yet and therefore yield
            // false.
            RestoreState(savedState);

            //Link the two evaluation properties
            BindingOperations.SetBinding(this, LeftSourceValueProperty, new Binding("MyDataSource.PropertyValue.ValueAsString") { Source = LeftDataProviderProp });

            // Runs after RestoreState so the right binding matches the restored UserDefinedTarget.
            // When that value stayed false, its setter never ran, and this call is what links
            // RightSourceValue to the right provider.
            SetTargetType();
        }

        public ChildWindowSavedProperty GetSavedPropertyNode()
        {
            ChildWindowSaved leftSaved = new ChildWindowSaved();
            ChildWindowSaved rightSaved = new ChildWindowSaved();
            // Only this object's Properties list is kept; it becomes the nested list of the
            // returned PassFailKey node, which LogicHelper hands back as the saved state on
            // restore.
            ChildWindowSaved parentSavePlaceholder = new ChildWindowSaved();

            // Each side's provider and chart source write into one shared list, which becomes that
            // side's nested node, the same list RestoreState reads for both of them.
            LeftDataProviderProp.SaveData(leftSaved);
            LeftFieldContext.ChartSourceProp.SaveData(leftSaved);

            RightDataProviderProp.SaveData(rightSaved);
            RightFieldContext.ChartSourceProp.SaveData(rightSaved);

            //Left side
            parentSavePlaceholder.Properties.Add(new ChildWindowSavedProperty(PassFail_LeftSide_Key, "") { NestedProperties = leftSaved.Properties});

            //Right Side
            parentSavePlaceholder.Properties.Add(new ChildWindowSavedProperty(PassFail_RightSide_Key, "") { NestedProperties = rightSaved.Properties });

            //Save Eval Type
            parentSavePlaceholder.Properties.Add(new ChildWindowSavedProperty(PassFail_EvalType_Key, EvalType.ToString()));

            double parsedTarget;
            // TargetValue is parsed in the current culture and, if numeric, stored in invariant
            // form; for example "1,5" typed under a comma-decimal culture is stored as "1.5". Text
            // that does not parse, such as a status word, is stored exactly as typed.
            if(double.TryParse(TargetValue, out parsedTarget))
            {
                //Serialize as invariant
                parentSavePlaceholder.Properties.Add(new ChildWindowSavedProperty(PassFail_TargetVal_Key, parsedTarget.ToString(CultureInfo.InvariantCulture)));
            }
            else
            {
                parentSavePlaceholder.Properties.Add(new ChildWindowSavedProperty(PassFail_TargetVal_Key, TargetValue));
            }

            parentSavePlaceholder.Properties.Add(new ChildWindowSavedProperty(PassFail_IsUserDefined_Key, UserDefinedTarget.ToString()));
            // The margin is written in invariant form; on restore it is parsed as invariant first,
            // then in the current culture for older saves.
            parentSavePlaceholder.Properties.Add(new ChildWindowSavedProperty(PassFail_Margin_Key, Margin.ToString(CultureInfo.InvariantCulture)));

            //Return Root
            return new ChildWindowSavedProperty(PassFailKey, "") { NestedProperties = parentSavePlaceholder.Properties };
        }

        /// <summary>
        /// A null savedData leaves every setting unchanged, and each missing node leaves only its
        /// own setting unchanged. Values are assigned through the property setters, so each
        /// restored value triggers a recomputation.
        /// </summary>
        private void RestoreState(ChildWindowSaved savedData)
        {
            if(savedData != null)
            {
                ChildWindowSavedProperty node;

                //Restore Left Side
                if(ExtensionMethods.TryFindNode(savedData.Properties, PassFail_LeftSide_Key, out node))
                {
                    ChildWindowSaved placeholder = new ChildWindowSaved();
                    placeholder.Properties = node.NestedProperties;
                    // The provider and the chart source read the same nested list, mirroring how
                    // GetSavedPropertyNode writes both of them into one list.
                    LeftDataProviderProp.RestoreData(placeholder);
                    LeftFieldContext.ChartSourceProp.RestoreData(placeholder);
                }

                //Restore Right Side
                if (ExtensionMethods.TryFindNode(savedData.Properties, PassFail_RightSide_Key, out node))
                {
                    ChildWindowSaved placeholder = new ChildWindowSaved();
                    placeholder.Properties = node.NestedProperties;
                    RightDataProviderProp.RestoreData(placeholder);
                    RightFieldContext.ChartSourceProp.RestoreData(placeholder);
                }

                if(ExtensionMethods.TryFindNode(savedData.Properties, PassFail_EvalType_Key, out node))
                {
                    // Starts from the current EvalType, so an unknown or empty name, which makes
                    // Enum.Parse throw, keeps the existing operator.
                    ComparisonOperators type = EvalType;
                    try
                    {
                        type = (ComparisonOperators)Enum.Parse(typeof(ComparisonOperators), node.Value);
                    }
                    catch
                    {
                        //Unable to restore so use default
                    }
                    EvalType = type;
                }

                if(ExtensionMethods.TryFindNode(savedData.Properties, PassFail_TargetVal_Key, out node))
                {
                    double parsedVal;
                    // Reads the invariant form written on save, then stores it back through
                    // ToString() in the current culture, so "1.50" becomes "1.5" under an
                    // invariant-style culture and "1,5" where the comma is the decimal mark.
                    // Values that do not parse are kept verbatim.
                    if(double.TryParse(node.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out parsedVal))
                    {
                        //Clean up trailing zeros etc.
                        TargetValue = parsedVal.ToString();
                    }
                    else
                    {
                        TargetValue = node.Value;
                    }
                }

                bool pass;
                if(ExtensionMethods.TryFindNode(savedData.Properties, PassFail_IsUserDefined_Key, out node))
                {
                    // bool.TryParse accepts only true or false, ignoring case and surrounding
                    // spaces; any other text keeps the current setting.
                    if(bool.TryParse(node.Value, out pass))
                    {
                        UserDefinedTarget = pass;
                    }
                }

                double passDouble;
                if(ExtensionMethods.TryFindNode(savedData.Properties, PassFail_Margin_Key, out node))
                {
                    // NumberStyles.Float does not allow group separators, so "0,5" fails the
                    // invariant parse and falls through to the current-culture parse, which gives
                    // 0.5 under a comma-decimal culture.
                    if(double.TryParse(node.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out passDouble) || double.TryParse(node.Value, out passDouble))
                    {
                        Margin = passDouble;
                    }
                }
            }
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Data Source Controller which gets added to the primary context to keep data available
        /// </summary>
        public DataProviderProperty LeftDataProviderProp
        {
            get;
            private set;
        }

        /// <summary>
        /// The Left hand side of the evaluator
        /// </summary>
        public ChildWindowBaseVM LeftFieldContext
        {
            get;
            private set;
        }

        /// <summary>
        /// The right-side counterpart of LeftDataProviderProp; SetTargetType binds it to
        /// RightSourceValue only while UserDefinedTarget is false.
        /// </summary>
        public DataProviderProperty RightDataProviderProp
        {
            get;
            private set;
        }

        /// <summary>
        /// The Right hand side of the evaluator
        /// </summary>
        public ChildWindowBaseVM RightFieldContext
        {
            get;
            private set;
        }

        /// <summary>
        /// Switches the right operand between manual entry and the right provider. Clearing the
        /// binding stops provider updates from writing to RightSourceValue, which DoCompare ignores
        /// in this mode because it reads TargetValue instead.
        /// </summary>
        public void SetTargetType()
        {
            if(this.UserDefinedTarget)
            {
                //No link, manual entry
                BindingOperations.ClearBinding(this, RightSourceValueProperty);
            }
            else
            {
                //Link right to the right side
                BindingOperations.SetBinding(this, RightSourceValueProperty, new Binding("MyDataSource.PropertyValue.ValueAsString") { Source = RightDataProviderProp });
            }
        }

        #endregion

        #region "CalBinding Properties"

        /// <summary>
        /// The left side of the evaluation. String for binding compatitbility and coverted into correct type on comparison.
        /// </summary>
        public string LeftSourceValue
        {
            get
            {
                return (string)GetValue(LeftSourceValueProperty);
            }
            set
            {
                SetValue(LeftSourceValueProperty, value);
            }
        }

        /// <summary>
        /// The right side of the evaluation. String for binding compatitbility and coverted into correct type on comparison.
        /// </summary>
        public string RightSourceValue
        {
            get
            {
                return (string)GetValue(RightSourceValueProperty);
            }
            set
            {
                SetValue(RightSourceValueProperty, value);
            }
        }

        /// <summary>
        /// Both properties share SourceValChanged, so a new value arriving through either binding
        /// recomputes IsTrue immediately.
        /// </summary>
        public static SimpleDependencyProperty LeftSourceValueProperty =
            SimpleDependencyProperty.Register("LeftSourceValue", typeof(string), typeof(PassFailDataFieldEvaluator), new PropertyChangedCallback(SourceValChanged), null, null);
        public static SimpleDependencyProperty RightSourceValueProperty =
            SimpleDependencyProperty.Register("RightSourceValue", typeof(string), typeof(PassFailDataFieldEvaluator), new PropertyChangedCallback(SourceValChanged), null, null);

        private static void SourceValChanged(SimpleDependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the owning evaluator is recovered from obj; objects of
            // any other type are ignored.
            PassFailDataFieldEvaluator context = obj as PassFailDataFieldEvaluator;
            if (context != null)
            {
                context.UpdatePassFail();
            }
        }

        #endregion



        public ComparisonOperators EvalType
        {
            get
            {
                return _EvalType;
            }
            set
            {
                if (this._EvalType != value)
                {
                    this._EvalType = value;
                    OnPropertyChanged("EvalType");
                    UpdatePassFail();
                }
            }
        }

        /// <summary>
        /// Use the value in TargetValue to do the evaluation or use another field for the right side of the evaluation
        /// </summary>
        public bool UserDefinedTarget
        {
            get
            {
                return _UserDefinedTarget;
            }
            set
            {
                if (_UserDefinedTarget != value)
                {
                    _UserDefinedTarget = value;
                    OnPropertyChanged("UserDefinedTarget");
                    // The binding is switched before recomputing, so the comparison reads the
                    // newly selected right-side source.
                    SetTargetType();
                    UpdatePassFail();
                }
            }
        }

        private ComparisonOperators _EvalType; 
        private bool _UserDefinedTarget;

        /// <summary>
        /// The manual entry right side value
        /// </summary>
        public string TargetValue
        {
            get
            {
                return _TargetValue;
            }
            set
            {
                if (_TargetValue != value)
                {
                    _TargetValue = value;
                    OnPropertyChanged("TargetValue");
                    UpdatePassFail();
                }
            }
        }
        /// <summary>
        /// May be null, and in user-defined mode a null target makes the comparison false.
        /// </summary>
        private string _TargetValue;

        /// <summary>
        /// The margin for automatic comparison modes (i.e make sure left side field = right side target +-Margin)
        /// </summary>
        public double Margin
        {
            get
            {
                return _Margin;
            }
            set
            {
                // Margin only affects Equal and NotEqual against a field target. A negative margin
                // makes the Equal band empty, because rightDVal - Margin then exceeds rightDVal +
                // Margin.
                if (_Margin != value)
                {
                    _Margin = value;
                    OnPropertyChanged("Margin");
                    UpdatePassFail();
                }
            }
        }
        private double _Margin;

        #region "ILogicComponent Properties"

        /// <summary>
        /// Get if the evaluation currently passes
        /// </summary>
        public bool IsTrue
        {
            get
            {
                return _IsTrue;
            }
            private set
            {
                // Raises IsTrue only when the outcome flips; LogicComparision listens for exactly
                // this property name.
                if (this._IsTrue != value)
                {
                    this._IsTrue = value;
                    //Notify UI
                    OnPropertyChanged("IsTrue");
                }
            }
        }
        private bool _IsTrue;
        #endregion

        /// <summary>
        /// Re-evaluate this logic componenet. REquired to get around currently existing bindings.
        /// </summary>
        public void ReEval()
        {
            // Recomputes from the values the properties currently hold; it does not refresh the
            // bindings or the data providers.
            UpdatePassFail();
        }

        #region "Private Methods"

        private void UpdatePassFail()
        {
            // The only place IsTrue is written; every setter and the binding callback reach it
            // through this method.
            IsTrue = DoCompare(); 
        }

        private bool DoCompare()
        {
            // Both operands must be present: the bound left value, and the right value from
            // whichever source UserDefinedTarget selects. If either is null, the result is false.
            if (LeftSourceValue != null)
            {
                if ((TargetValue != null && UserDefinedTarget) || (RightSourceValue != null && !UserDefinedTarget))
                {
                    //Potential Convert
                    double leftDVal, rightDVal;
                    // Parsing uses the current culture, and the numeric branch runs only when both
                    // operands parse as doubles.
                    bool isLeftDouble = double.TryParse(LeftSourceValue, out leftDVal);
                    string useRightVal = UserDefinedTarget ? TargetValue : RightSourceValue;
                    bool isRightDouble = double.TryParse(useRightVal, out rightDVal);

                    if (isLeftDouble)
                    {
                        if (isRightDouble)
                        {
                            //Both sides numeric - compare as numbers
                            switch (EvalType)
                            {
                                case ComparisonOperators.Equal:
                                    // With a typed target, Equal means exact double equality and
                                    // Margin is ignored. With a field target it is an inclusive
                                    // band: left 10.2, right 10 and margin 0.5 give 9.5 <= 10.2 <=
                                    // 10.5, which is true.
                                    if (UserDefinedTarget)
                                    {
                                        return leftDVal == rightDVal;
                                    }
                                    else
                                    {
                                        return (leftDVal >= (rightDVal - Margin) && leftDVal <= (rightDVal + Margin));
                                    }
                                case ComparisonOperators.NotEqual:
                                    // NotEqual against a field is the complement of that band:
                                    // with right 10 and margin 0.5, only values below 9.5 or above
                                    // 10.5 are true, and 9.5 itself is false.
                                    if (UserDefinedTarget)
                                    {
                                        return leftDVal != rightDVal;
                                    }
                                    else
                                    {
                                        return (leftDVal < (rightDVal - Margin) || leftDVal > (rightDVal + Margin));
                                    }

                                // Ordering comparisons never use Margin, whichever target mode is
                                // selected.
                                case ComparisonOperators.GreaterThan:
                                    return leftDVal > rightDVal;
                                case ComparisonOperators.EqualGreaterThan:
                                    return leftDVal >= rightDVal;
                                case ComparisonOperators.LessThan:
                                    return leftDVal < rightDVal;
                                case ComparisonOperators.EqualLessThan:
                                    return leftDVal <= rightDVal;
                                default:
                                    return false;
                            }
                        }
                        else
                        {
                            //Do String Comparison
                            switch (EvalType)
                            {
                                // When the right operand does not parse, both values are compared
                                // as exact, case-sensitive strings, so "5" against "five" is
                                // unequal; the ordering operators give false.
                                case ComparisonOperators.Equal:
                                    return LeftSourceValue == useRightVal;
                                case ComparisonOperators.NotEqual:
                                    return LeftSourceValue != useRightVal;
                                default:
                                    return false;
                            }
                        }
                    }
                    else
                    {
                        //Do String Comparision
                        switch (EvalType)
                        {
                            // A non-numeric left value is likewise compared as text even when the
                            // right value is numeric, so "N/A" NotEqual "3" is true.
                            case ComparisonOperators.Equal:
                                return (LeftSourceValue == useRightVal);
                            case ComparisonOperators.NotEqual:
                                return LeftSourceValue != useRightVal;
                            default:
                                return false;
                        }
                    }
                }
            }

            return false;
        }

        #endregion
        #region IDisposable Support

        /// <summary>
        /// Disposes and nulls both sides' providers and contexts, then removes the two bindings;
        /// GetSavedPropertyNode and ToString read the providers, so neither should be called after
        /// this.
        /// </summary>
        protected override void DisposeManaged()
        {
            LeftDataProviderProp.Dispose();
            LeftFieldContext.Dispose();
            LeftDataProviderProp = null;
            LeftFieldContext = null;

            RightDataProviderProp.Dispose();
            RightFieldContext.Dispose();
            RightDataProviderProp = null;
            RightFieldContext = null;

            BindingOperations.ClearBinding(this, LeftSourceValueProperty);
            BindingOperations.ClearBinding(this, RightSourceValueProperty);
        }

        #endregion  

        public override string ToString()
        {
            // The output has the form "(left op right)", built from the providers' namespace
            // strings.
            string leftSide = LeftDataProviderProp.AsNameSpaceString();
            string compSymbol;
            switch(EvalType)
            {
                case ComparisonOperators.Equal:
                    compSymbol = "=";
                    break;

                case ComparisonOperators.NotEqual:
                    compSymbol = "≠";
                    break;

                case ComparisonOperators.GreaterThan:
                    compSymbol = ">";
                    break;

                case ComparisonOperators.LessThan:
                    compSymbol = "<";
                    break;

                case ComparisonOperators.EqualGreaterThan:
                    compSymbol = "≥";
                    break;

                case ComparisonOperators.EqualLessThan:
                    compSymbol = "≤";
                    break;

                default:
                    // Throws for any EvalType outside the six listed operators, whereas DoCompare
                    // returns false for one.
                    throw new ArgumentOutOfRangeException("EvalType");
            }

            string rightSide;
            if(UserDefinedTarget)
            {
                // A typed target is shown as entered and never with the margin, consistent with
                // DoCompare ignoring Margin for user-defined targets.
                rightSide = TargetValue;
            }
            else
            {
                rightSide = RightDataProviderProp.AsNameSpaceString();
                if(Margin != 0)
                {
                    // The margin is formatted to at most three decimals, so 0.12345 shows as 0.123
                    // and 0.5 as 0.5.
                    rightSide = rightSide + "(" + rightSide + " ± " + Margin.ToString("0.###") + ")";
                }
            }

            return string.Format("({0} {1} {2})", leftSide, compSymbol, rightSide);
        }
    }
}
