// Stand-in for the Ozeki camera SDK: the IP camera type, which the program holds in a field only.
namespace Ozeki.Media.IPCamera
{
    public interface IIPCamera
    {
    }
}
