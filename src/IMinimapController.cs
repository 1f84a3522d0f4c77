public interface IMinimapController
{
}
