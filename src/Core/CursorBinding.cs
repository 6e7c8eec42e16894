/*
 * Pairs a cursor name with a binding type. Two bindings are equal when both values match, which
 * lets List Contains and Remove find an equal binding that is a different instance.
 */
using System;
using UnityEngine;


namespace CYDAVIK.UIServices.V1.Core
{

  /// <summary>
  /// Cursor Binding structure.
  /// </summary>
  public class CursorBinding : IEquatable<CursorBinding>
  {
    public CursorBindingType Type
    { get; set; }

    public string Name
    { get; set; }

    public CursorBinding(string name, CursorBindingType type)
    {
      this.Name = name;
      this.Type = type;
    }

    /// <summary>
    /// A null other yields false, and names compare case-sensitively.
    /// </summary>
    public bool Equals(CursorBinding other)
    {
      if (null != other)
      {
        return this.Type == other.Type && this.Name == other.Name;
      }
      else
      {
        return false;
      }
    }
  }
}
