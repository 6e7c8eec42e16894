/*
 * Holds view injection rules, either global or per view type, which can be removed by type or all
 * at once; Inject takes the container, view factory, view type, instance and an optional category.
 */
using CYDAVIK.KrakenIoc.Core.V1.Interfaces;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface IViewInjector
	{
		void AddInjectionRule(IViewInjectionRule rule);
		
		void AddInjectionRule<T>(IViewInjectionRule rule) where T : IView;

		void RemoveInjectionRules<T>();

		void RemoveInjectionRules();
		
		void Inject(IContainer container, IViewFactory viewFactory, System.Type viewType,
			IView viewObject, string viewCategory = null);
	}
}
