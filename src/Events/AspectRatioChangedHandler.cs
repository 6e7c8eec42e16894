/*
 * Handler signature pairing a sender with AspectRatioChangedEventArgs for aspect-ratio changes.
 */
namespace CYDAVIK.UIServices.V1.Events
{
	public delegate void AspectRatioChangedHandler(object sender, AspectRatioChangedEventArgs e);
}
