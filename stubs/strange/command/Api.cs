// Stand-in for StrangeIoC's command api (strange.extensions.command.api): the command binder and its bindings.
using strange.framework.api;

namespace strange.extensions.command.api
{
	public enum CommandExceptionType
	{
	}

	public interface ICommandBinder
	{
		ICommandBinding Bind<T>();
		ICommandBinding Bind(object key);
		ICommandBinding GetBinding<T>();
		void Unbind(object key);
	}

	public interface ICommandBinding : IBinding
	{
		ICommandBinding To<T>();
		ICommandBinding InSequence();
		ICommandBinding Once();
		ICommandBinding Pooled();
	}
}
