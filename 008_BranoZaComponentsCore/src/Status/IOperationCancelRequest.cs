/*
 * Implemented by objects that react when cancelling an operation is requested.
 */
namespace BranoZa.Components.Core.Status
{
    public interface IOperationCancelRequest
    {
        void OperationCancelRequested();
    }
}
