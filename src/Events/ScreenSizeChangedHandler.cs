/*
 * Handler signature pairing a sender with ScreenSizeChangedEventArgs for screen-size changes.
 */
namespace CYDAVIK.UIServices.V1.Events
{
	public delegate void ScreenSizeChangedHandler(object sender, ScreenSizeChangedEventArgs e);
}
