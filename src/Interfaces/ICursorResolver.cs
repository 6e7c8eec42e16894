/*
 * Registry mapping cursor names to ICursorData, with one default cursor name kept for each
 * CursorBindingType: hover, click or drag.
 */
using CYDAVIK.UIServices.V1.Core;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface ICursorResolver
	{
		void AddCursorData(string cursorName, ICursorData cursorData);
		ICursorData GetCursorData(string cursorName);
		ICursorData RemoveCursorData(string cursorName);
		string GetDefaultCursor(CursorBindingType cursorBindingType);
		void SetDefaultCursor(string cursorName, CursorBindingType cursorBindingType);
	}
}
