/*
 * Defines the exception raised when a view controller and a view have no category in common. It
 * carries the controller type and both category strings so a handler can report which pair failed
 * to link. The three-argument constructor fills these properties without passing a message to the
 * base class. The other constructors only forward to the base Exception and leave the properties
 * unset.
 */
using System;
using System.Runtime.Serialization;

namespace CYDAVIK.UIServices.V1.Exceptions
{
  /// <summary>
  /// Thrown when a view and view controller do not have linked categories.
  /// </summary>
  public class MissingViewControllerLinkException : Exception
  {
    /// <summary>
    /// The type of the view controller that is missing the link.
    /// </summary>
    /// <value>
    /// The <see cref="System.Type"/> of the view controller that is missing the link.
    /// </value>
    public Type ViewControllerType { get; set; }

    /// <summary>
    /// The category of the view controller that is missing the link.
    /// </summary>
    /// <value>
    /// The category of the view controller that is missing the link.
    /// </value>
    public string ViewControllerCategory { get; set; }

    /// <summary>
    /// The category of the view that is missing the link.
    /// </summary>
    /// <value>
    /// The category of the view that is missing the link.
    /// </value>
    public string ViewCategory { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="MissingViewControllerLinkException"/> class.
    /// </summary>
    /// <param name="viewControllerType">The type of the view controller that is missing the link.</param>
    /// <param name="viewControllerCategory">The category of the view controller that is missing the link.</param>
    /// <param name="viewCategory">The category of the view that is missing the link.</param>
    public MissingViewControllerLinkException(Type viewControllerType, string viewControllerCategory, string viewCategory)
    {
      // The values are stored as given, so null arguments stay null, and the base message is left
      // at its default.
      ViewControllerType = viewControllerType;
      ViewControllerCategory = viewControllerCategory;
      ViewCategory = viewCategory;
    }

    #region Additional Base Constructors

    public MissingViewControllerLinkException(string message) : base(message) {}

    public MissingViewControllerLinkException(string message, Exception innerException) : base(message, innerException) {}

    /// <summary>
    /// The deserialization constructor restores only the base Exception state, so the three
    /// properties come back unset.
    /// </summary>
    protected MissingViewControllerLinkException(SerializationInfo info, StreamingContext context) : base(info, context) {}

    #endregion
  }
}
