// Stand-in for UniRx: only its namespace, since GameSaveData imports it and calls nothing from it.
// A namespace exists for the compiler only while it holds a type, hence the empty marker class.
namespace UniRx
{
    internal static class Namespace
    {
    }
}
