/*
 * Carries an IsCancled flag in one object that decoded actions can share.
 */
namespace CalMAN_Workflow
{
  public class AppActionContainer
  {
    public bool IsCancled { get; set; }
  }
}
