// Stand-in for the engine: the inspector's Header attribute (a marker only).
using System;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
