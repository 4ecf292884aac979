/*
 * An amount of one virtual resource type, held as a float.
 */
using System;

namespace Modules.App.Data.Resources
{
    public class VirtualResource
    {
        public float Amount;
        public VirtualResourceType Type;
    }
}
