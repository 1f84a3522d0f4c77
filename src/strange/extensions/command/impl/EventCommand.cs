/*
 * Base for event-driven commands. The injector supplies the context dispatcher, bound under
 * ContextKeys.CONTEXT_DISPATCHER, and an IEvent through property injection.
 */
using strange.extensions.command.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using strange.extensions.context.api;

namespace strange.extensions.command.impl
{
	public class EventCommand : Command
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set;}
		
		[Inject]
		public IEvent evt { get; set;}   
        
        public EventCommand() : base()
		{
		}
	}
}
