/*
 * Maps each CommandType member, through an attribute on its enum field, to the command byte that
 * is sent and the byte the device answers with. GetCommandByteAttribute finds that attribute by
 * reflection. GetInputCommandType scans the enum in reverse, from an answer byte back to its
 * member. DeviceOutput uses the first mapping and DeviceInput.TryParse uses the second.
 */
using System;
using System.Linq;

namespace DravaRo
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class CommandByteAttribute : Attribute
    {
        public byte Output { get; }
        public byte Input { get; }
        public CommandByteAttribute(byte output, byte input)
        {
            Output = output;
            Input = input;
        }
    }

    public static class CommandTypeExtensions
    {
        public static CommandByteAttribute GetCommandByteAttribute(this CommandType commandType)
        {
            var type = commandType.GetType();
            var name = Enum.GetName(type, commandType);
            // Enum.GetName gives null for a value that names no member, so such values reach the
            // throw below.
            var memInfo = name == null ? null : type.GetField(name);
            if (memInfo != null)
                if (Attribute.GetCustomAttribute(memInfo, typeof(CommandByteAttribute)) is CommandByteAttribute
                    attr)
                    return attr;
            throw new Exception("未找到命令位注解");
        }

        public static CommandType? GetInputCommandType(this byte inputCommandByte)
        {
            foreach (var type in Enum.GetValues(typeof(CommandType)).Cast<CommandType>())
            {
                // The scan returns the first member, in enum value order, whose input byte
                // matches. If any member it reaches lacks the attribute, the whole lookup throws.
                if (type.GetCommandByteAttribute().Input == inputCommandByte) return type;
            }

            return null;
        }
    }
}
