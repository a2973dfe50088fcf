/*
 * Empty marker attribute, allowed once per class and inherited by subclasses.
 */
using System;

namespace NUnitAddinAttributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SuiteBuilderAttribute : Attribute
    {
        public SuiteBuilderAttribute()
        {
        }
    }
}
