/*
 * Turns a cursor input service on or off with a single flag.
 */
namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface ICursorInputService
	{
		void SetEnabled(bool enabled);
	}
}
