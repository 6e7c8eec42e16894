/*
 * Orders raycast hits so higher sortingOrder comes first, with ties broken by greater depth; the
 * LINQ query runs lazily when enumerated.
 */
using System.Collections.Generic;
using CYDAVIK.UIServices.V1.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;

namespace CYDAVIK.UIServices.V1.Core
{
	public class CursorSortingStrategy : ICursorSortingStrategy
	{
	    public IEnumerable<RaycastResult> Sort(IEnumerable<RaycastResult> source)
	    {
	        return from result in source
	              orderby result.sortingOrder descending, result.depth descending
	              select result;
	    }
	}
}
