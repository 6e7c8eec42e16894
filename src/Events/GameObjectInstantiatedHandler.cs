/*
 * Handler for ItemInstantiated; PooledScrollRect passes each new clone's GameObject in the args.
 */
namespace CYDAVIK.UIServices.V1.Events
{
	public delegate void GameObjectInstantiatedHandler(object sender, GameObjectInstantiatedEventArgs e);
}
