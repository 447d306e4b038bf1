/*
 * Tells a plain text label token from a link label token.
 */
namespace BranoZa.Components.Core.Status.GlobalMessages
{
    public enum MessageTokenType
    {
        Label,
        LinkLabel,
    }
}
