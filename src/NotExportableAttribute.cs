using System;

namespace Selmelio.Core
{
    /// <summary>
    /// Indicates to classes that consume this that the value should not be
    /// sent externally (ex: to a customer) or downstream. 
    /// 
    /// The only usage is that it is EXPLICITLY placed on a property. 
    /// There is no inheritance; there is no chaining or merging.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class NotExportableAttribute : Attribute
    {
        /// <summary>
        /// This attribute carries no data, so its presence on a property is the whole signal to
        /// consumers.
        /// </summary>
        public NotExportableAttribute() { }

    }
}
