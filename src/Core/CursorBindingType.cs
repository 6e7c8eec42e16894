/*
 * Kinds of pointer interaction a cursor can be bound to.
 */
namespace CYDAVIK.UIServices.V1.Core
{
	public enum CursorBindingType
	{
		Hover,
		Click,
		Drag
	}
}
