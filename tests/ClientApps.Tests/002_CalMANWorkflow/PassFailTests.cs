using System.Linq;
using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class PassFailTests
    {
        [Fact]
        public void APassFailStatementOnAMeasuredFieldIsTrueOrFalseByItsComparison()
        {
            TestAppContext app = TestAppContext.Shared;
            Workflow workflow = app.CurrentWorkflow;
            DataHistoryReportPageBase history = workflow.SelectedCategory.SelectedLayout.SelectedHistory;
            app.RunActions((CalContext)history.calContext, "METER.READGRAYSCALE()");

            PassFailDataFieldEvaluator statement = new PassFailDataFieldEvaluator(app, workflow, history, null);
            BaseCalDataSource field = statement.LeftDataProviderProp.MyDataSource;
            field.CurrentPropertyName = field.PropertyNames.First(name => name.Key == "Y");
            statement.UserDefinedTarget = true;
            // Grey readings have positive luminance, so Y > 0 is true and Y < 0 is false.
            statement.TargetValue = "0";
            statement.EvalType = ComparisonOperators.GreaterThan;
            // The second argument shows the field's value if the assert fails.
            Assert.True(statement.IsTrue, statement.LeftSourceValue);
            // The other operand is constant true, so the combined result follows the statement.
            LogicComparision both = new LogicComparision(null, statement, new ConstantLogicComponent(true));
            Assert.True(both.IsTrue);

            statement.EvalType = ComparisonOperators.LessThan;
            Assert.False(statement.IsTrue);
            Assert.False(both.IsTrue);

            statement.EvalType = ComparisonOperators.EqualGreaterThan;
            // The statement is saved with And and rebuilt from the saved node. It must still
            // evaluate true, which shows the field, target and operators survive saving.
            ChildWindowSavedProperty saved = new LogicComparision(null, statement, new ConstantLogicComponent(true), LogicalOperators.And).GetSavedPropertyNode();
            Assert.True(LogicHelper.BuildLogicComponent(saved, new ChildWindowBaseVM(app, workflow, history)).IsTrue);
        }
    }
}
