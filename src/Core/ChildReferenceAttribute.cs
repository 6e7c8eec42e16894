/*
 * Marks a field or property with two optional strings, a transform path or key and a container
 * category, which the attribute stores as given.
 */
using System;


namespace CYDAVIK.UIServices.V1.Core
{

  /// <summary>
  /// Reference a prefab.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public class ChildReferenceAttribute : Attribute
  {
    #region Properties
    /// <summary>Transform path or dictionary key.</summary>
    public string TransformPathOrKey;

    /// <summary>Prefab label.</summary>
    public string ContainerCategory;
    #endregion

    #region Constructors
    /// <summary>
    /// Both arguments default to null, so the attribute can be applied with no arguments at all.
    /// </summary>
    public ChildReferenceAttribute(string transformPathOrKey = null, string containerCategory = null)
    {
      this.TransformPathOrKey = transformPathOrKey;
      this.ContainerCategory = containerCategory;
    }
    #endregion
  }
}
