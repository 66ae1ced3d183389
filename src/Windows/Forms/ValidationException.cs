using System;

namespace Brarira.Windows.Forms
{
  /// <summary>
  /// Implement custom exception type so that client code does not catch
  /// inadvertently anything except a validation exception.
  /// </summary>
  public class ValidationException : ApplicationException
  {

    /// <summary>
    /// Thrown by ComboBox.Validate. IsValid catches ApplicationException, which includes this type.
    /// </summary>
    public ValidationException() {}
    public ValidationException(string Message) : base(Message) {}
    public ValidationException(string Message, Exception Inner) : base(Message, Inner) {}
  }
}
