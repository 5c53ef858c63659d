/*
 * Name lookup and insertion helpers over a list of saved properties; AddNode uses FindNode to keep
 * names unique among the nodes it adds.
 */
using System;
using System.Collections.Generic;

namespace CalMAN_Workflow
{
    public static class ExtensionMethods
    {
        public static ChildWindowSavedProperty FindNode(this List<ChildWindowSavedProperty> nodeList, string nodeName)
        {
            // List.Find returns the first node whose Name matches by ordinal, case-sensitive
            // comparison, or null when none does.
            return nodeList.Find(ChildWindowSavedProperty => ChildWindowSavedProperty.Name == nodeName);
        }
        public static bool TryFindNode(this List<ChildWindowSavedProperty> nodeList, string nodeName,out ChildWindowSavedProperty node)
        {
            node= nodeList.Find(ChildWindowSavedProperty => ChildWindowSavedProperty.Name == nodeName);
            return node!=null;
        }
        
        
        /// <summary>
        /// Throws ArgumentException rather than add a second node with an existing name. On success
        /// the new node is appended and returned, so callers can fill its NestedProperties.
        /// </summary>
        public static ChildWindowSavedProperty AddNode(this List<ChildWindowSavedProperty> nodeList, string nodeName, string nodeValue)
        {
            if (FindNode(nodeList, nodeName) == null)
            {
                ChildWindowSavedProperty node = new ChildWindowSavedProperty(nodeName, nodeValue);
                nodeList.Add(node);
                return node;
            }else
			{
				throw new ArgumentException(nodeName + " Already exists in thhe ChildWindowSavedProperty");
			}
                
        }
    }
}
