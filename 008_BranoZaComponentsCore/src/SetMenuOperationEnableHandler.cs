/*
 * Declares callbacks for enabling menu operations and for requesting an operation cancel.
 */
namespace BranoZa.Components.Core
{
    public delegate void SetMenuOperationEnableHandler(bool enable);
    public delegate void OperationCancelRequestHandler();
}
