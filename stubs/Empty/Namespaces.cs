// Stand-in for namespaces the game imports but never uses (Module.Utils, Module.Logger, TLib.Unit,
// MyGameFrameWork, Coffee.UIEffects). They are declared and hold nothing; TLib.Unit must hold no type named
// Unit, or `Unit` would clash with UniRx.Unit in the files importing both.
namespace Module.Utils { }
namespace Module.Logger { }
namespace TLib.Unit { }
namespace MyGameFrameWork { }
namespace Coffee.UIEffects { }
