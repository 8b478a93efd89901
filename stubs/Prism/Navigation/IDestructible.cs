// Stand-in for Prism's Prism.Navigation.IDestructible (Prism is not served here).
namespace Prism.Navigation
{
    public interface IDestructible
    {
        void Destroy();
    }
}
