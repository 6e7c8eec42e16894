using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

using CYDAVIK.UIServices.V1.Interfaces;

using CYDAVIK.LogServices.Interfaces.V1.Interfaces;
using CYDAVIK.LogServices.Interfaces.V1.Arguments;

namespace CYDAVIK.UIServices.V1.Core
{
  /// <summary>Provides a method of querying a cursor based on desired behavior.</summary>
  public class CursorResolver : ICursorResolver
  {
    #region Properties
    /// <summary>Default cursor key.</summary>
    private const string _defaultCursorName = "default";

    /// <summary>Available cursor data.</summary>
    Dictionary<string, ICursorData> _dataMap;

    /// <summary>Map of trigger event maps.</summary>
    Dictionary<EventTriggerType, string> _eventMap;

    /// <summary>Map of default cursors.</summary>
    Dictionary<CursorBindingType, string> _defaultCursorMap;

    ILogService _logService;
    #endregion

    #region Constructors
    /// <summary>
    /// Creates a cursor resolver.
    /// </summary>
    /// <param name="logService">LogService to use.</param>
    public CursorResolver(ILogService logService)
    {
      _dataMap = new Dictionary<string, ICursorData>();
      _eventMap = new Dictionary<EventTriggerType, string>();
      _defaultCursorMap = new Dictionary<CursorBindingType, string>();
      _logService = logService;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Adds cursor data to the resolver.
    /// </summary>
    /// <param name="cursorName">Name of the cursor data.</param>
    /// <param name="cursorData">Cursor data to be added.</param>
    public void AddCursorData(string cursorName, ICursorData cursorData)
    {
      if (this.IsValidCursorName(cursorName) && null != cursorData)
      {
        if (!_dataMap.ContainsKey(cursorName))
        {
          _dataMap.Add(cursorName, cursorData);
        }
        else
        {
          _dataMap[cursorName] = cursorData;
        }
      }
    }

    /// <summary>
    /// Returns first cursor data model for target named cursor.
    /// </summary>
    /// <param name="cursorName">Name of cursor data to be returned.</param>
    /// <returns>Cursor data.</returns>
    public ICursorData GetCursorData(string cursorName)
    {
      if (this.IsValidCursorName(cursorName) && _dataMap.ContainsKey(cursorName))
      {
        return _dataMap[cursorName];
      }
      return null;
    }

    /// <summary>
    /// Removes a cursor data model.
    /// </summary>
    /// <param name="cursorName">Name of cursor data to be removed.</param>
    /// <returns>Cursor data removed.</returns>
    public ICursorData RemoveCursorData(string cursorName)
    {
      ICursorData cursorData = this.GetCursorData(cursorName);
      if (null != cursorData)
      {
        _dataMap.Remove(cursorName);
      }
      return cursorData;
    }

    /// <summary>
    /// Validates a cursor name.
    /// </summary>
    /// <param name="cursorName">Cursor name to be validated.</param>
    /// <returns>True, if the cursor name is valid.</returns>
    private bool IsValidCursorName(string cursorName)
    {
      return !string.IsNullOrEmpty(cursorName);
    }

    /// <summary>
    /// Provides the default cursor name for a given cursor binding type.
    /// </summary>
    /// <param name="cursorBindingType">Query type.</param>
    /// <returns>Cursor name, if one exists.</returns>
    public string GetDefaultCursor(CursorBindingType cursorBindingType)
    {
      if (_defaultCursorMap.ContainsKey(cursorBindingType))
      {
        return _defaultCursorMap[cursorBindingType];
      }
      return null;
    }

    /// <summary>
    /// Sets the default cursor to use for the given cursor binding type.
    /// </summary>
    /// <param name="cursorName">Target cursor name.</param>
    /// <param name="cursorBindingType">Cursor binding type to target.</param>
    public void SetDefaultCursor(string cursorName, CursorBindingType cursorBindingType)
    {
      if (!_defaultCursorMap.ContainsKey(cursorBindingType))
      {
        _defaultCursorMap.Add(cursorBindingType, cursorName);
      }
      else
      {
        _defaultCursorMap[cursorBindingType] = cursorName;
      }
    }
    #endregion
  }
}
