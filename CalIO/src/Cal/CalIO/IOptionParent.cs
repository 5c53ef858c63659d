using System.Collections.Generic;
using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// Options that hand out child options: a child sets the listed properties for itself and
    /// reads the others from its parent.
    /// </summary>
    public interface IOptionParent : IOptions
    {
        IOptionParent GetChildOptions(string name, IEnumerable<PropertyInfo> settableProperties, IEnumerable<PropertyInfo> isolatedProperties);
    }
}
