/*
 * Handler signature pairing a sender with InputFieldValueSubmittedEventArgs for submitted input.
 */
namespace CYDAVIK.UIServices.V1.Events
{
    public delegate void InputFieldValueSubmittedHandler(object sender, InputFieldValueSubmittedEventArgs e);
}
