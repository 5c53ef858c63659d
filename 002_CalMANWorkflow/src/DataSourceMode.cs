/*
 * Three source selection modes, passed as selectMode to IUI_Provider.NewSourceSelector; Single is
 * zero and the default.
 */
using System;

namespace CalMAN_Workflow
{
    public enum DataSourceMode
    {
        Single,
        Layout,
        Multiple
    }
}
