namespace CalMAN_Workflow
{
    /// <summary>
    /// Static class which provides helper functions for building logic trees out of saved data.
    /// </summary>
    public static class LogicHelper
    {
        /// <summary>
        /// Build a full logic tree based on the node of saved properties.
        /// </summary>
        /// <param name="logicNode"></param>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        public static ILogicComponent BuildLogicComponent(ChildWindowSavedProperty logicNode, ChildWindowBaseVM dataContext)
        {
            ChildWindowSaved innerNode = new ChildWindowSaved();
            innerNode.Properties = logicNode.NestedProperties;

            ILogicComponent returnComponent = null;

            if (logicNode.Name == LogicComparision.LogicComparisionKey)
            {
                returnComponent = new LogicComparision(dataContext);
                (returnComponent as LogicComparision).Restore(innerNode);
            }
            else if (logicNode.Name == PassFailDataFieldEvaluator.PassFailKey)
            {
                // Builds a new data context from the given one's app context, workflow and
                // component, rather than reusing the given context.
                returnComponent = new PassFailDataFieldEvaluator(dataContext.TheAppContext, dataContext.ParentWorkflow, dataContext.ContainingComponent, innerNode);
            }
            else if(logicNode.Name == ConstantLogicComponent.ConstantLogicKey)
            {
                bool isTrue = false;
                // Accepts the value on the node itself or, failing that, on its first child, which
                // is where GetSavedPropertyNode writes it. If both are unreadable the result is
                // false.
                if (!bool.TryParse(logicNode.Value, out isTrue) && logicNode.NestedProperties != null && logicNode.NestedProperties.Count > 0)
                {
                    bool.TryParse(logicNode.NestedProperties[0].Value, out isTrue);
                }

                returnComponent = new ConstantLogicComponent(isTrue);
            }


            return returnComponent;
        }

        /// <summary>
        /// Search the logic tree SourceTree and see if the specified Target is a child of one of the comparisions.
        /// </summary>
        /// <param name="SourceTree">The Tree to search</param>
        /// <param name="Target">The child to search for</param>
        /// <param name="foundNode">The first parent of the Target object if found, otherwise null</param>
        /// <returns>True if the Target was found</returns>
        public static bool TryFindParentComparer(ILogicComponent SourceTree, ILogicComponent Target, out LogicComparision foundNode)
        {
            foundNode = null;
            if (SourceTree is LogicComparision)
            {
                if ((SourceTree as LogicComparision).LeftObj == Target)
                {
                    foundNode = SourceTree as LogicComparision;
                    return true;
                }
                else if ((SourceTree as LogicComparision).RightObj == Target)
                {
                    foundNode = SourceTree as LogicComparision;
                    return true;
                }
                else
                {
                    if((SourceTree as LogicComparision).LeftObj is LogicComparision)
                    {
                        if(TryFindParentComparer((SourceTree as LogicComparision).LeftObj, Target, out foundNode))
                        {
                            return true;
                        }
                    }
                    if((SourceTree as LogicComparision).RightObj is LogicComparision)
                    {
                        if(TryFindParentComparer((SourceTree as LogicComparision).RightObj, Target, out foundNode))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }

}
