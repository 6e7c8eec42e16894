using CYDAVIK.KrakenIoc.Core.V1.Interfaces;
using CYDAVIK.UIServices.V1.Core;
using UnityEngine;

namespace CYDAVIK.UIServices.V1.Interfaces
{
	public interface IViewFactory
	{
		#region Public Methods

		/// <summary>
		/// Sets a view's path. This path will have the category suffix appended to it.
		/// </summary>
		/// <param name="key">The view's key</param>
		/// <param name="path">The view's path</param>
		void SetInjectConfig<T>(string key, string path) where T : IView;
		
		/// <summary>
		/// Sets a view's path. This path will have the category suffix appended to it.
		/// </summary>
		/// <param name="key">The view's key</param>
		/// <param name="path">The view's path</param>
		/// <param name="category">The category of the view</param>
		void SetInjectConfig<T>(string key, string path, string category) where T : IView;
		
		/// <summary>
		/// Sets a view's path. This path will have the category suffix appended to it.
		/// </summary>
		/// <param name="type">The view's type</param>
		/// <param name="key">The view's key</param>
		/// <param name="path">The view's path</param>
		/// <param name="category">The category of the view</param>
		void SetInjectConfig(System.Type type,string key, string path, string category);

		/// <summary>
		/// Returns the path to the view. If no view category is configured, the default config will be returned.
		/// </summary>
		/// <param name="key">The key to the view you wish to get the path for</param>
		/// <typeparam name="T">The type of view</typeparam>
		/// <returns>The path to the view</returns>
		string GetInjectConfig<T>(string key) where T : IView;

		/// <summary>
		/// Returns the path to the view. If no view category is configured, the default config will be returned.
		/// </summary>
		/// <param name="key">The key to the view you wish to get the path for</param>
		/// <param name="category">The category of the view</param>
		/// <typeparam name="T">The type of view</typeparam>
		/// <returns>The path to the view</returns>
		string GetInjectConfig<T>(string key, string category) where T : IView;
		
		/// <summary>
		/// Returns the path to the view. If no view category is configured, the default config will be returned.
		/// </summary>
		/// <param name="type">The view type to get the path for</param>
		/// <param name="key">The key to the view you wish to get the path for</param>
		/// <param name="category">The category of the view</param>
		/// <returns>The path to the view</returns>
		string GetInjectConfig(System.Type type, string key, string category);

		bool HasInjectConfig(System.Type type, string key);

		bool HasInjectConfig(System.Type type, string key, string category);

		void AddViewStrategy(IViewStrategy viewStrategy);

		/// <summary>
		/// Links a controller with a view
		/// </summary>
		/// <typeparam name="TController">The type of controller</typeparam>
		/// <typeparam name="TView">The type of view</typeparam>
		/// <returns>The linked view info representing the link</returns>
		LinkedViewInfo Link<TController, TView>()
			where TController : IViewController
			where TView : IView;
		
		/// <summary>
		/// Creates an view controller. Will search for a view with a category matching the controller. If no
		/// category is provided, the method will attempt to find the view using the default Config path. If you would like
		/// to provide a custom view category but have it still search with the link system, you must still provide the
		/// controller category
		/// </summary>
		/// <returns>The constructed view controller</returns>
		object Create(
			System.Type viewControllerType,
			string viewControllerCategory = null,
			string viewCategory = null);

		/// <summary>
		/// Creates an view controller. Will search for a view with a category matching the controller. If no
		/// category is provided, the method will attempt to find the view using the default Config path. If you would like
		/// to provide a custom view category but have it still search with the link system, you must still provide the
		/// controller category
		/// </summary>
		object Create(
			System.Type viewControllerType,
			GameObject targetGameObject,
			string viewControllerCategory = null,
			string viewCategory = null);
		
		/// <summary>
		/// Creates an view controller. Will search for a view with a category matching the controller. If no
		/// category is provided, the method will attempt to find the view using the default Config path. If you would like
		/// to provide a custom view category but have it still search with the link system, you must still provide the
		/// controller category
		/// </summary>
		TController Create<TController>(string viewControllerCategory = null, string viewCategory = null)
			where TController : IViewController;
		
		/// <summary>
		/// Creates an view controller. Will search for a view with a category matching the controller. If no
		/// category is provided, the method will attempt to find the view using the default Config path. If you would like
		/// to provide a custom view category but have it still search with the link system, you must still provide the
		/// controller category
		/// </summary>
		TController Create<TController>(GameObject targetGameObject, string viewControllerCategory = null,
			string viewCategory = null) where TController : IViewController;
		
		/// <summary>
		/// Creates an view controller.
		/// </summary>
		/// <param name="existingView">An already created view</param>
		/// <param name="viewControllerCategory">The category of the view controller. If null and the controller is linked
		/// to a view, it will use its linked view.</param>
		/// <typeparam name="TController">The type of view conteoller to create</typeparam>
		/// <typeparam name="TView">The type of view</typeparam>
		/// <returns>The created view controller</returns>
		TController Create<TController, TView>(TView existingView, string viewControllerCategory = null)
			where TController : IViewController
			where TView : IView;

		#endregion
	}
}
