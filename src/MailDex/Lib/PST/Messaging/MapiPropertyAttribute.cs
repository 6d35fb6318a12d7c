/*
 * Marks a model member with the property id it is loaded from and the state it is read in; an
 * optional second state is the one used when redundant properties are asked for. An ObjectKind
 * holds a property id under another name.
 */
using System;
using Catalog;
using MailDex.Lib.PST.LTP.Structs;

namespace MailDex.Lib.PST.Messaging
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    internal sealed class MapiPropertyAttribute : Attribute
    {
        private readonly PropertyID id;
        private readonly ItemState state;
        private readonly ItemState? redundantState;

        internal MapiPropertyAttribute(PropertyID id, ItemState state)
        {
            this.id = id;
            this.state = state;
        }

        internal MapiPropertyAttribute(PropertyID id, ItemState state, ItemState redundantState)
            : this(id, state)
        {
            this.redundantState = redundantState;
        }

        internal MapiPropertyAttribute(ObjectKind kind, ItemState state)
            : this((PropertyID)(int)kind, state)
        {
        }

        internal PropertyID A() => id;

        internal ItemState a() => state;

        internal ItemState? B() => redundantState;
    }
}
