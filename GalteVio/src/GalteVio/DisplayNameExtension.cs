/*
 * Reads the DisplayName text from a PropertyDescriptor or a PropertyInfo. It returns null for any
 * other object, including null, and when no usable attribute is found.
 */
using System.ComponentModel;
using System.Reflection;

namespace GalteVio
{
    public static class DisplayNameExtension
    {
        /// <summary>
        /// Get the DisplayName Attribute From Model
        /// </summary>
        public static string GetDisplayName(this object descriptor)
        {
            PropertyDescriptor prop = descriptor as PropertyDescriptor;
            if (prop != null)
            {
                DisplayNameAttribute attr = (DisplayNameAttribute)prop.Attributes[typeof(DisplayNameAttribute)];
                // The shared DisplayNameAttribute.Default instance is skipped, so a property
                // without a real display name falls through to null.
                if (attr != null && attr != DisplayNameAttribute.Default)
                {
                    return attr.DisplayName;
                }
            }
            else
            {
                PropertyInfo pi = descriptor as PropertyInfo;
                if (pi != null)
                {
                    // Passing true lets attributes declared on an inherited property count, and
                    // the first non-default match in the array wins.
                    object[] attrs = pi.GetCustomAttributes(typeof(DisplayNameAttribute), true);
                    for (int i = 0; i < attrs.Length; ++i)
                    {
                        DisplayNameAttribute attr = attrs[i] as DisplayNameAttribute;
                        if (attr != null && attr != DisplayNameAttribute.Default)
                        {
                            return attr.DisplayName;
                        }
                    }
                }
            }
            return null;
        }
    }
}
