/*
 * One cursor's texture, hotspot and cursor mode, matching the arguments of Unity's
 * Cursor.SetCursor.
 */
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface ICursorData
	{
		Texture2D Texture { get; }
		Vector2 HotSpot { get; }
		CursorMode CursorMode { get; }
	}
}
