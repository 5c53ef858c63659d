/*
 * Pattern control host exposing expand-levels checkbox, current pattern, window type, gamut
 * options and an ICC flag, with change notification.
 */
using System;
using Cal.CalIO;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public interface IPatternControlContainer: INotifyPropertyChanged
    {
        CheckBoxProperty ExpandLevelsProp { get; }

        ISourcePattern CurrentPattern { get; }

        PatternWindowTypes PatternWindowType { get; }

        IOptions GamutOptions { get; }

        Boolean UseICC { get; }
    }
}
