/*
 * Global message component for the end-user application, with no added behaviour.
 */
using BranoZa.Components.Core.GlobalMessages;

namespace BranoZa.EndUser.GlobalMessages
{
    class EndUserGlobalMessageComponent : GlobalMessageComponent
    {
    }
}
