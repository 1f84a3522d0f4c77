// Stand-in for StrangeIoC's Mediator (strange.extensions.mediation.impl): the MonoBehaviour the mediation binder adds beside a view; gets the context view and OnRegister/OnRemove.
using strange.extensions.context.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	public class Mediator : MonoBehaviour
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public virtual void PreRegister() { }
		public virtual void OnRegister() { }
		public virtual void OnRemove() { }
	}
}
