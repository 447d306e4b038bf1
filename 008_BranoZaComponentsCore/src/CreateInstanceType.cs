/*
 * Names three kinds of instance creation: System, User and Singleton.
 */
namespace BranoZa.Components.Core
{
    public enum CreateInstanceType
    {
        System,
        User,
        Singleton
    }
}
