using System;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// The Tag of a navigation group: the name of its module, the module's type and, once the
    /// group has been shown, the module created for it.
    /// </summary>
    public class NavBarGroupTagObject
    {
        public NavBarGroupTagObject(string name, Type moduleType)
        {
            Name = name;
            ModuleType = moduleType;
        }

        public string Name { get; private set; }

        public Type ModuleType { get; private set; }

        public BaseModule Module { get; set; }
    }
}
