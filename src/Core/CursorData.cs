using UnityEngine;

using CYDAVIK.UIServices.V1.Interfaces;


namespace CYDAVIK.UIServices.V1.Core
{
  /// <summary>
  /// Models a cursor.
  /// </summary>
  public class CursorData : ICursorData
  {
    #region Accessors
    /// <summary>Gets a reference to the cursor texture.</summary>
    public Texture2D Texture
    { get; private set; }

    /// <summary>Gets a reference to the cursor's hot spot.</summary>
    public Vector2 HotSpot
    { get; private set; }

    /// <summary>Gets a reference to the cursor's mode.</summary>
    public CursorMode CursorMode
    { get; private set; }
    #endregion


    #region Constructor
    /// <summary>
    /// Creates a cursor data model.
    /// </summary>
    /// <param name="texture">Texture used for the cursor.</param>
    /// <param name="hotSpot">The cusor location.</param>
    /// <param name="cursorMode">The cursor rendering mode.</param>
    public CursorData(Texture2D texture, Vector2 hotSpot, CursorMode cursorMode)
    {
      this.Texture = texture;
      this.HotSpot = hotSpot;
      this.CursorMode = cursorMode;
    }
    #endregion
  }
}
