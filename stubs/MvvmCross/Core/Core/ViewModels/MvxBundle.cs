// Stands in for MvvmCross 5's bundles (MvvmCross.Core.ViewModels.IMvxBundle/MvxBundle) and the
// string conversions behind navigation parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>Navigation parameters or saved state as string pairs.</summary>
    public interface IMvxBundle
    {
        /// <summary>The values by name.</summary>
        IDictionary<string, string> Data { get; }
    }

    /// <summary>A bundle over a dictionary.</summary>
    public class MvxBundle : IMvxBundle
    {
        /// <summary>An empty bundle.</summary>
        public MvxBundle()
            : this(null)
        {
        }

        /// <summary>A bundle over <paramref name="data"/> (an empty one when null).</summary>
        public MvxBundle(IDictionary<string, string> data)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        /// <inheritdoc />
        public IDictionary<string, string> Data { get; }
    }

    /// <summary>
    /// Converts navigation objects to string pairs and back: public properties of simple types
    /// (string, numbers, bool, enums by name, Guid, DateTime, and their nullables); others are skipped.
    /// </summary>
    internal static class MvxBundleValues
    {
        public static IDictionary<string, string> FromObject(object values)
        {
            if (values is IMvxBundle bundle)
            {
                return new Dictionary<string, string>(bundle.Data);
            }

            if (values is IDictionary<string, string> dictionary)
            {
                return new Dictionary<string, string>(dictionary);
            }

            var result = new Dictionary<string, string>();
            if (values == null)
            {
                return result;
            }

            foreach (var property in values.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                if (!IsSimple(property.PropertyType))
                {
                    MvxTrace.Trace("Skipping navigation property {0} of type {1}", property.Name, property.PropertyType.Name);
                    continue;
                }

                result[property.Name] = ToText(property.GetValue(values));
            }

            return result;
        }

        public static object ToObject(IDictionary<string, string> data, Type type)
        {
            object result;
            try
            {
                result = Activator.CreateInstance(type);
            }
            catch (Exception exception)
            {
                throw new MvxException(exception, "Cannot create {0} from navigation parameters", type.FullName);
            }

            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanWrite && IsSimple(property.PropertyType) && data.TryGetValue(property.Name, out var text))
                {
                    var value = FromText(text, property.PropertyType);
                    if (value != null || !property.PropertyType.IsValueType || Nullable.GetUnderlyingType(property.PropertyType) != null)
                    {
                        property.SetValue(result, value);
                    }
                }
            }

            return result;
        }

        public static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(Guid) || type == typeof(DateTime);
        }

        public static string ToText(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case DateTime date:
                    return date.ToString("o", CultureInfo.InvariantCulture);
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        public static object FromText(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }

            var underlying = Nullable.GetUnderlyingType(type);
            var target = underlying ?? type;
            if (string.IsNullOrEmpty(text))
            {
                return underlying != null || !type.IsValueType ? null : Activator.CreateInstance(type);
            }

            try
            {
                if (target.IsEnum)
                {
                    return Enum.Parse(target, text, true);
                }

                if (target == typeof(Guid))
                {
                    return Guid.Parse(text);
                }

                if (target == typeof(DateTime))
                {
                    return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }

                return Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            }
            catch (Exception exception) when (exception is FormatException || exception is ArgumentException
                                              || exception is OverflowException || exception is InvalidCastException)
            {
                MvxTrace.Warning("Cannot read '{0}' as {1}: {2}", text, target.Name, exception.Message);
                return underlying != null || !type.IsValueType ? null : Activator.CreateInstance(type);
            }
        }
    }
}
