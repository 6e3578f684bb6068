// The Quarenix.EverydayDW namespace, which three mission scripts import; they take nothing from it.
namespace Quarenix.EverydayDW { }
