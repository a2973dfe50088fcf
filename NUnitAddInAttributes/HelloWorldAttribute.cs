/*
 * Empty marker attribute, allowed once per method and never inherited.
 */
using System;

namespace NUnitAddInAttributes
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=false)]
    public class HelloWorldAttribute : Attribute
    {
        public HelloWorldAttribute()
        {
        }
    }
}
