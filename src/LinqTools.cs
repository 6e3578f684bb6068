// The LinqTools namespace, which Panel_lottery imports; it takes nothing from it.
namespace LinqTools { }
