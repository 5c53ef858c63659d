using CalBinding;
using Xunit;

namespace ClientApps.Tests.CalIO
{
    public class BindingTests
    {
        private class Node : SimpleDependencyObject
        {
            public static readonly SimpleDependencyProperty ChildProperty = SimpleDependencyProperty.Register("Child", typeof(Node), typeof(Node));
            public static readonly SimpleDependencyProperty ValueProperty = SimpleDependencyProperty.Register("Value", typeof(int), typeof(Node));

            public Node Child { get { return (Node)GetValue(ChildProperty); } set { SetValue(ChildProperty, value); } }

            public int Value { get { return (int)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        }

        [Fact]
        public void ABindingFollowsEveryStepOfItsPathAndStopsWhenCleared()
        {
            var root = new Node { Child = new Node { Value = 1 } };
            var target = new Node();
            BindingOperations.SetBinding(target, Node.ValueProperty, new Binding("Child.Value") { Source = root });
            Assert.Equal(1, target.Value);

            root.Child.Value = 2;
            Assert.Equal(2, target.Value);
            root.Child = new Node { Value = 3 };
            Assert.Equal(3, target.Value);

            BindingOperations.ClearBinding(target, Node.ValueProperty);
            root.Child.Value = 4;
            Assert.Equal(3, target.Value);
        }

        [Fact]
        public void AChangedPropertyIsAnnouncedByNameAndAnEqualValueIsNot()
        {
            var node = new Node();
            var names = new System.Collections.Generic.List<string>();
            node.PropertyChanged += (sender, e) => names.Add(e.PropertyName);

            node.Value = 5;
            node.Value = 5;
            node.Child = new Node();

            Assert.Equal(new[] { "Value", "Child" }, names);
        }
    }
}
