/*
 * Base injection context for the client: it replaces the framework's command binder with a
 * signal-driven one, maps bindings in three fixed steps that subclasses override, and fires
 * StartSignal once the framework's own startup has finished.
 */
using UnityEngine;

using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.implicitBind.api;
using strange.extensions.implicitBind.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;

public class BaseContext : MVCSContext 
{
	public BaseContext() : base() {}
	
	public BaseContext( MonoBehaviour view, bool autoStartup ) : base( view, autoStartup ) { }
	
	public override IContext Start()
	{
		base.Start();
		
		// Resolved only after base.Start so the StartSignal-to-StartCommand binding exists;
		// subclasses can append more commands to that same binding.
		var startSignal = injectionBinder.GetInstance<StartSignal>();
		startSignal.Dispatch();
		
		return this;
	}
	
	protected override void addCoreComponents()
	{
		base.addCoreComponents();
		
		// The existing binder is unbound so the signal-based binder takes its place as the single
		// shared instance.
		injectionBinder.Unbind<ICommandBinder>();
		injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
	}
	
	protected override void mapBindings() 
	{
		BindModelsAndServices();
		
		BindSignalsAndCommands();
		
		BindViewsAndMediators();
	}
	
	protected virtual void BindModelsAndServices() { }
	protected virtual void BindSignalsAndCommands()
	{
		commandBinder.Bind<StartSignal>().To<StartCommand>();
		commandBinder.Bind<NavigationSignal>().To<NavigationCommand>().Pooled();
	}
	protected virtual void BindViewsAndMediators() { }
}
