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
	               select new
	               {
	                   result,
	               } into e
	              orderby e.result.sortingOrder descending, e.result.depth descending
	              select e.result;
	    }
	}
}
