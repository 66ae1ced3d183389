using System;

namespace Brarira.Framework
{
  /// <summary>
  /// Implement custom exception type so that client code does not catch
  /// inadvertently anything except an action cancelled exception.
  /// </summary>
  public class ActionCancelledException : ApplicationException
  {
    /// <summary>
    /// The parameterless form supplies the message "Action cancelled". The other forms pass the
    /// caller's message through.
    /// </summary>
    public ActionCancelledException() : base("Action cancelled") {}
    public ActionCancelledException(string Message) : base(Message) {}
    public ActionCancelledException(string Message, Exception Inner) : base(Message, Inner) {}
  }
}
