/*
 * A rule that applies an IoC container to a view.
 */
using CYDAVIK.KrakenIoc.Core.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface IViewInjectionRule
	{
		void Execute(IContainer container, IView view);
	}
}
