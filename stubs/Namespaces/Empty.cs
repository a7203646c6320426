// Stands in for third-party packages that src/ imports but uses nothing from: DOTween (DG.Tweening),
// GUI Animator (GUIAnimator), Watermark camera (Watermarkcamera.Core) and ImageDownload. A namespace with
// no type in it does not exist for another assembly (src/ is built against this one), so each holds one
// internal marker type, invisible to src/.
namespace DG.Tweening
{
	internal static class NamespaceMarker { }
}

namespace GUIAnimator
{
	internal static class NamespaceMarker { }
}

namespace Watermarkcamera.Core
{
	internal static class NamespaceMarker { }
}

namespace ImageDownload
{
	internal static class NamespaceMarker { }
}
