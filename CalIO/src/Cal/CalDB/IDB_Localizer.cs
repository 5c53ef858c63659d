using System;

namespace Cal.CalDB
{
    /// <summary>
    /// Gives database columns the names of the selected naming definition.
    /// </summary>
    public interface IDB_Localizer
    {
        event EventHandler SelectedDefinitionChanged;
        string Localize(string columnName);
    }
}
