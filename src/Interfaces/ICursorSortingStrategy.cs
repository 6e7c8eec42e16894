/*
 * Reorders a sequence of EventSystem raycast results for cursor handling.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface ICursorSortingStrategy
	{
		IEnumerable<RaycastResult> Sort(IEnumerable<RaycastResult> source);
	}
}
