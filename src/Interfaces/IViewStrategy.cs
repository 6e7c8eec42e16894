/*
 * Pluggable view creation: CanCreate checks a type and category, and Create builds the GameObject.
 */
using System;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface IViewStrategy
	{
		GameObject Create(Type viewType, string viewCategory);

		bool CanCreate(Type viewType, string viewCategory);
	}
}
