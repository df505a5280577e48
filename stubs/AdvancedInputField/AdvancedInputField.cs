// Stand-in for the AdvancedInputField plug-in: LocaleManager names its namespace and uses nothing
// in it. A namespace exists for the compiler only through a type, so it holds this one.
namespace AdvancedInputFieldPlugin
{
    internal static class NamespaceMarker
    {
    }
}
