/*
 * Component base that, after base initialization, lets a subclass set up its OnsCryptoFile. It
 * then reads and writes that file's RegistryString, turning a null value into an empty string when
 * storing.
 */
using BranoZa.Cryptography;

namespace BranoZa.Components.Core
{
    public abstract class OnsCryptoComponent : Component
    {
        protected abstract void InitializeOnsCryptoFile(BranoZaContext owner);

        public override void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);

            InitializeOnsCryptoFile(owner);
        }

        public virtual string GetRegistryString()
        {
            return OnsCryptoFile.RegistryString;
        }

        protected virtual void SetRegistryString(string registryString)
        {
            if (string.IsNullOrEmpty(registryString))
            {
                registryString = string.Empty;
            }
            OnsCryptoFile.RegistryString = registryString;
        }
    }
}
