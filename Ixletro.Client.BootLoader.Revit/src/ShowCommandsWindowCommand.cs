/*
 * Ribbon command that opens the commands window through the window handler; Revit finds it by the
 * class name given in AddinPanelFactory, so renaming it breaks that button.
 */
namespace Ixletro.Client.BootLoader.Revit
{
    using Autodesk.Revit.Attributes;

    using Ixletro.Client.BootLoader.Core.Contracts;

    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ShowCommandsWindowCommand : BaseWindowCommand
    {
        protected override void ShowWindow(IWindowHandler windowHandler)
        {
            windowHandler.ShowCommandsWindow();
        }
    }
}
