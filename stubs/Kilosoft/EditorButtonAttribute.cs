// Stand-in for Kilosoft.Tools' EditorButton: marks a method as an inspector button (optionally named).
using System;

namespace Kilosoft.Tools
{
    [AttributeUsage(AttributeTargets.Method)]
    public class EditorButtonAttribute : Attribute
    {
        public readonly string Name;
        public EditorButtonAttribute(string name = null) => Name = name;
    }
}
