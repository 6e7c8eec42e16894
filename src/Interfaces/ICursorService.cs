/*
 * Cursor control: sets the active cursor by name or resets it to the default, binds or unbinds
 * GameObjects plainly, and stores custom CursorBinding entries per GameObject, looked up by
 * CursorBindingType; the resolver supplies the named cursor data.
 */
using CYDAVIK.UIServices.V1.Core;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface ICursorService
	{
		string ActiveCursorName { get; }
		ICursorResolver CursorResolver { get; }
		bool HasActiveBinding { get; }
		void SetCursor(string cursorName);
		void SetDefaultCursor();
		bool HasBinding(GameObject gameObject);
		CursorBinding GetCustomBinding(GameObject gameObject,
			CursorBindingType cursorBindingType);
		void BindCustomCursor(GameObject gameObject, CursorBinding cursorBinding);
		void UnbindCustomCursor(GameObject gameObject, CursorBinding cursorBinding);
		void Bind(GameObject gameObject);
		void Unbind(GameObject gameObject);
	}
}
