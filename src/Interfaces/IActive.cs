/*
 * Something with an active flag that raises ActiveChanged when the flag changes.
 */
using CYDAVIK.UIServices.V1.Events;

namespace CYDAVIK.UIServices.V1.Interfaces
{
    public interface IActive
    {
        event ActiveChangedHandler ActiveChanged;

        bool IsActive { get; }
    }
}
