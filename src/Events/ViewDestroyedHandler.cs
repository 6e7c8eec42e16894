/*
 * Handler for the Destroyed events declared by IView and IDestructable.
 */
namespace CYDAVIK.UIServices.V1.Events
{
	public delegate void ViewDestroyedHandler(object sender, ViewDestroyedEventArgs e);
}
