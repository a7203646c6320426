// Own namespaces that first-commit files import but take nothing from; declared empty so those usings compile.
namespace Bellalin.Action { }
namespace UImodules { }
namespace Alnelio.ColouringBook.SceneController { }
namespace Alnelio.Edge.Analytics { }
namespace Alnelio.Edge.EdgeNavigationUI.Components { }
