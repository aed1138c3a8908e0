// Stand-in for Microsoft.WindowsAPICodePack.Taskbar: ItemFlipView imports the namespace and uses
// none of its members, so it holds only this empty placeholder, which gives the namespace a type.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
    internal static class TaskbarNamespace
    {
    }
}
