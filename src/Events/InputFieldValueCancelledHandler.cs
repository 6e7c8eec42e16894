/*
 * Handler signature pairing a sender with InputFieldValueCancelledEventArgs for cancelled input.
 */
namespace CYDAVIK.UIServices.V1.Events
{
    public delegate void InputFieldValueCancelledHandler(object sender, InputFieldValueCancelledEventArgs e);
}
