/*
 * Obsolete view contract: a GameObject and Transform, an Init step, and a Destroyed event.
 */
using System;
using CYDAVIK.UIServices.V1.Events;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	[Obsolete("Use SpruceMVC instead.")]
	public interface IView
	{
		event ViewDestroyedHandler Destroyed;
		GameObject GameObject { get; }
		Transform Transform { get; }
		void Init();
	}
}
