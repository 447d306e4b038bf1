/*
 * Declares an assembly-level attribute that may be applied several times and takes a path string
 * its constructor does not keep.
 */
using System;

namespace vc.cppcli.attributes.h {
    [AttributeUsage(
        AttributeTargets.Assembly,
        AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute {
        public CppInlineNamespaceAttribute(string path) {
        }
    }
}
