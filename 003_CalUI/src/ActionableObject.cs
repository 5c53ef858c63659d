using System;
using System.Linq;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// An action agent (the text before the dot in "AGENT.COMMAND") with the actions the application's
    /// action queue runs for it.
    /// </summary>
    public class ActionableObject
    {
        public ActionableObject(ActionAgents agent, Type actionsEnum)
        {
            Command = agent.ToString();
            ObjectActions = Enum.GetNames(actionsEnum).Select(name => new aoAction(name)).ToArray();
        }

        public string Command { get; private set; }

        public aoAction[] ObjectActions { get; private set; }

        public override string ToString()
        {
            return Command;
        }

        /// <summary>
        /// The agents the action queue runs, each with its actions.
        /// </summary>
        public static ActionableObject[] GetActions()
        {
            return new ActionableObject[]
            {
                new ActionableObject(ActionAgents.METER, typeof(MeterActions)),
                new ActionableObject(ActionAgents.SOURCE, typeof(SourceActions)),
                new ActionableObject(ActionAgents.DISPLAYACTION, typeof(DisplayActions)),
                new ActionableObject(ActionAgents.DATASET, typeof(DataSetActions)),
                new ActionableObject(ActionAgents.WORKFLOW, typeof(WorkflowActions)),
                new ActionableObject(ActionAgents.OPTIONS, typeof(OptionActions)),
                new ActionableObject(ActionAgents.APPLICATION_SHELL, typeof(ApplicationShellActions)),
                new ActionableObject(ActionAgents.LINK, typeof(LinkActions)),
            };
        }
    }
}
