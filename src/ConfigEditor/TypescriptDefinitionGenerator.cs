using System;
using System.Linq;
using System.Text;
using Welririx.Core.ConfigurationNew;

namespace ConfigEditor
{
    /// <summary>
    /// Writes a TypeScript interface for an element class from the attributes it declares.
    /// </summary>
    public class TypescriptDefinitionGenerator
    {
        private readonly StringBuilder _Text = new StringBuilder();

        /// <summary>
        /// Appends the interface for an element class: one optional member per
        /// <see cref="ConfigurationEditorAttributeAttribute"/> on the class.
        /// </summary>
        /// <param name="type">The element class.</param>
        public void Convert(Type type)
        {
            _Text.AppendLine("interface " + type.Name + " {");

            foreach (ConfigurationEditorAttributeAttribute attribute in type.GetCustomAttributes(typeof(ConfigurationEditorAttributeAttribute), true))
            {
                _Text.AppendLine("    " + attribute.AttributeName + "?: " + GetTypeName(attribute.Type) + ";");
            }

            _Text.AppendLine("}");
        }

        /// <summary>
        /// Returns the definitions written so far.
        /// </summary>
        public override string ToString()
        {
            return _Text.ToString();
        }

        private static string GetTypeName(Type type)
        {
            if (type == null)
            {
                return "string";
            }

            type = Nullable.GetUnderlyingType(type) ?? type;

            // Checked before the type code, which for an enum is that of its underlying integer.
            if (type.IsEnum)
            {
                return string.Join(" | ", Enum.GetNames(type).Select(name => "'" + name + "'"));
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return "boolean";
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return "number";
                default:
                    return "string";
            }
        }
    }
}
