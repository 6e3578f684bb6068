// LitJson's namespace, which DataHandle imports; the game takes nothing from it.
namespace LitJson { }
