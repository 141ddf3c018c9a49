/*
 * Holds one instance data value, typed as object, together with its name.
 */
using System;

namespace uDTM.Common
{
    public class InstanceDataParameter
    {
        public string Name { get; set; }

        public Object Value { get; set; }
    }
}
