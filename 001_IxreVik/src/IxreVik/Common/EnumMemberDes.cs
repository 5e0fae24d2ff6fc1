/*
 * Attribute that puts one description on an enum field; EnumItem reads it before any
 * DescriptionAttribute on the same field.
 */
using System;

namespace IxreVik.Common
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class EnumMemberDes : System.Attribute
    {
        public string Description { get; set; }
        public EnumMemberDes(string descrition)
        {
            this.Description = descrition;
        }
    }
}
