// Stand-in for StrangeIoC's pool api (strange.extensions.pool.api): a pooled instance is restored before reuse.
namespace strange.extensions.pool.api
{
	public interface IPoolable
	{
		void Restore();
	}
}
