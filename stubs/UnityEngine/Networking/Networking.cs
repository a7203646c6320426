// Stand-in for UnityEngine.Networking: the scripts import it and use nothing from it. A namespace of another
// assembly exists for the compiler only through a type in it, hence the marker.
namespace UnityEngine.Networking
{
	internal static class NamespaceMarker { }
}
