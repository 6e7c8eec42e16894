/*
 * Obsolete controller contract, called when its view is set up and destroyed.
 */
using System;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	[Obsolete("Use SpruceMVC instead.")]
	public interface IViewController
	{
		void OnViewSetup(IView view);
		void OnViewDestroy();
	}
}
