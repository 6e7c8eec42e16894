/*
 * Delegate for ActiveChanged, passing the IActive whose active state changed.
 */
using CYDAVIK.UIServices.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Events
{
    public delegate void ActiveChangedHandler(IActive sender);
}
