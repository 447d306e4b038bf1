/*
 * Attribute that tags a class with a CreateInstanceType value, readable and writable through Type;
 * Component carries it with System.
 */
using System;

namespace BranoZa.Components.Core
{
    public sealed class CreateInstanceAttribute : Attribute
    {
        private CreateInstanceType type;

        public CreateInstanceAttribute(CreateInstanceType type)
        {
            this.type = type;
        }

        public CreateInstanceType Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
