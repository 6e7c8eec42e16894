/*
 * Internal contract for objects that report and announce their own destruction.
 */
using CYDAVIK.UIServices.V1.Events;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	internal interface IDestructable
	{
		event ViewDestroyedHandler Destroyed;

		bool IsDestroyed { get; }
	}
}
