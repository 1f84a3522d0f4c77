// Stand-in for StrangeIoC's context api (strange.extensions.context.api): the context interface and the names of its core bindings.
using UnityEngine;

namespace strange.extensions.context.api
{
	public enum ContextKeys
	{
		CONTEXT_VIEW,
		CONTEXT_DISPATCHER,
	}

	public interface IContext
	{
		IContext Start();
		void OnRemove();
		IContext AddContext(IContext context);
		IContext RemoveContext(IContext context);
		void AddView(object view);
		void RemoveView(object view);
		GameObject GetContextView();
	}
}
