/*
 * Shows and edits the RTF help of whichever element is active, keeping a rich-text box and the
 * active IHelpContent in step in both directions. Setting ActiveElement puts that element's help,
 * or an empty placeholder, into ActiveHelp. The ActiveHelp change callback then moves the
 * PropertyChanged subscription from the old help to the new one and loads the new help's RTF bytes
 * into the box. Edits in the box are saved back as RTF into ActiveHelp.RTF_File. The inLoad and
 * inSave flags, guarded by one lock, stop a load from triggering a save and a save from triggering
 * a reload.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using System.IO;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for HelpControl.xaml
  /// </summary>
  public partial class HelpControl : UserControl, INotifyPropertyChanged
  {
    /// <summary>
    /// Serializes loading into the rich-text box and saving out of it.
    /// </summary>
    private object loadSaveLocker = new object();
    /// <summary>
    /// True while RTF is being loaded into the box. The TextChanged handler checks it so that the
    /// load's own text changes are not written back as an edit.
    /// </summary>
    private bool inLoad = false;
    /// <summary>
    /// True while an edit is written back into ActiveHelp, so the change that the write raises
    /// does not reload the document being edited.
    /// </summary>
    private bool inSave = false;

    public HelpControl()
    {
      InitializeComponent();

      // HelpStack binds against this control itself rather than an inherited DataContext.
      HelpStack.DataContext = this;
    }

    public static readonly DependencyProperty ActiveElementProperty =
            DependencyProperty.Register("ActiveElement", typeof(IActivate),
                typeof(HelpControl), new PropertyMetadata(ActiveElementSet));

    /// <summary>
    /// Shows the help of the new active element (a child window's or a workflow component's); an
    /// element without help shows an empty page.
    /// </summary>
    protected static void ActiveElementSet(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      HelpControl control = d as HelpControl;
      if (control != null)
      {
        IHelpContent help = null;
        if (e.NewValue is ChildWindow)
          help = (e.NewValue as ChildWindow).Help;
        else if (e.NewValue is WorkflowComponent)
          help = (e.NewValue as WorkflowComponent).Help;
        // An element that is neither a ChildWindow nor a WorkflowComponent, or whose help is null,
        // gets a fresh ELEMENT_NAME placeholder, so this callback never sets ActiveHelp to null.
        control.ActiveHelp = help ?? new BasicHelpContent(new HelpContent_ElementBase_XML() { ContentType = HelpContentType.ELEMENT_NAME });
      }
    }

    public IActivate ActiveElement
    {
      get { return (IActivate)GetValue(ActiveElementProperty); }
      set { SetValue(ActiveElementProperty, value); }
    }

    /// <summary>
    /// The default is one BasicHelpContent instance, created at registration and shared by every
    /// HelpControl. WPF does not run the changed callback for a default value, so that default is
    /// neither subscribed nor loaded until ActiveHelp is actually set.
    /// </summary>
    public static readonly DependencyProperty ActiveHelpProperty =
      DependencyProperty.Register("ActiveHelp", typeof(IHelpContent),
      typeof(HelpControl), new FrameworkPropertyMetadata()
      {
        DefaultValue = new BasicHelpContent(new HelpContent_ElementBase_XML() { ContentType = HelpContentType.ELEMENT_NAME }),
        PropertyChangedCallback = new PropertyChangedCallback(ActiveElementPropertyChanged),
        AffectsRender = true,
      }
     );

    public IHelpContent ActiveHelp
    {
      get { return (IHelpContent)GetValue(ActiveHelpProperty); }
      set { SetValue(ActiveHelpProperty, value); }
    }

    protected static void ActiveElementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is HelpControl) (d as HelpControl).ActiveElementChanged(e);
    }

    protected void ActiveElementChanged(DependencyPropertyChangedEventArgs e)
    {
      IHelpContent helpOld = e.OldValue as IHelpContent;
      IHelpContent HelpNew = e.NewValue as IHelpContent;

      if (helpOld != null)
      {
        // Unsubscribing the old help keeps changes to help that is no longer shown from reloading
        // the box.
        helpOld.PropertyChanged -= UpdateFlowDoc;
      }

      if (HelpNew != null)
      {
        HelpNew.PropertyChanged += UpdateFlowDoc;
        // Loads the new help's RTF at once, since subscribing alone would show nothing until its
        // next RTF_File change.
        RichTextBox_DataContextChanged_1(HelpNew);
      }
    }

    protected void UpdateFlowDoc(object sender, PropertyChangedEventArgs e)
    {
      // Reloads only when RTF_File changes from outside. During a save inSave is true and the box
      // already shows that content, so reloading would disturb the edit in progress.
      if (e.PropertyName == "RTF_File" && !inSave)
      {
        RichTextBox_DataContextChanged_1(this.ActiveHelp);
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    private void DoCustomPaste(object sender, ExecutedRoutedEventArgs e)
    {
      e.Command.CanExecute(e.Parameter);
    }

    private void ShowAllHelp(object sender, MouseButtonEventArgs e)
    {
      AppContext.RoboHelp.OpenHelp();
    }

    /// <summary>
    /// Reads the topic from the clicked element's DataContext. Clicks on elements not bound to a
    /// HelpTopic are ignored.
    /// </summary>
    private void ShowHelpTopic(object sender, MouseButtonEventArgs e)
    {
      FrameworkElement element = sender as FrameworkElement;
      if (element != null)
      {
        HelpTopic helpTopic = element.DataContext as HelpTopic;
        if (helpTopic != null)
        {
          AppContext.RoboHelp.OpenHelpTopic(helpTopic.TopicID);
        }
      }
    }

    private void RichTextBox_DataContextChanged_1(IHelpContent data)
    {
      // A null help leaves the current text in place.
      if (data == null) return;

      lock (loadSaveLocker)
      {
        // inLoad is set before clearing, because both clearing and loading raise TextChanged.
        inLoad = true;
        // Selecting all and replacing the selection with empty text empties the document; the RTF
        // is then loaded into that empty selection, replacing the whole content.
        flowDocHelp.SelectAll();
        flowDocHelp.Selection.Text = "";
        // Null or zero-length RTF bytes leave the box empty.
        if (data != null && data.RTF_File != null && data.RTF_File.Length > 0)
        {
          using (MemoryStream ms = new MemoryStream(data.RTF_File))
          {
            flowDocHelp.Selection.Load(ms, DataFormats.Rtf);
          }
        }
        inLoad = false;
      }
    }

    private void RichTextBox_TextChanged_1(object sender, TextChangedEventArgs e)
    {
      if (!inLoad)
      {
        lock (loadSaveLocker)
        {
          // Checked again after taking the lock, in case a load began between the first check and
          // acquiring the lock.
          if (!inLoad)
          {
            var data = ActiveHelp;

            if (data != null)
            {
              using (MemoryStream ms = new MemoryStream())
              {
                // Saves the whole document, not just the current selection, as RTF bytes.
                TextRange range = new TextRange(flowDocHelp.Document.ContentStart, flowDocHelp.Document.ContentEnd);
                range.Save(ms, DataFormats.Rtf);
                // inSave covers only the assignment and is reset in finally, so a throwing setter
                // cannot leave external reloads disabled.
                inSave = true;
                try
                {
                  data.RTF_File = ms.ToArray();
                }
                finally
                {
                  inSave = false;
                }
              }
            }
          }
        }
      }
    }
  }
}
