using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace Fenriria.Shared.Core {
    /// <summary>
    /// These helpers walk dot-separated property paths one segment at a time through
    /// ObjectNavigator. Names are matched exactly against public properties. A null value partway
    /// along a path gives null or false, not an exception.
    /// </summary>
    public static class SharedExtensionMethods {

        #region Xml

        /// <summary>
        /// Converts our XML document into the simpler to use XmlDocument reference type.
        /// </summary>
        public static XmlDocument ToXmlDocument(this XDocument xDocument) {
        var xmlDocument = new XmlDocument();
            using(var xmlReader = xDocument.CreateReader()) {
                // The tree is copied into the new document, so later edits to either document do
                // not show in the other.
                xmlDocument.Load(xmlReader);
            }
            return xmlDocument;
        }

        /// <summary>
        /// Converts an XmlDocument into an XDocument.
        /// </summary>
        public static XDocument ToXDocument(this XmlDocument xmlDocument) {
            using (XmlNodeReader xmlReader = new XmlNodeReader(xmlDocument)) {
                // MoveToContent skips leading comments, processing instructions and the document
                // type before the root element, so those are not carried into the XDocument.
                xmlReader.MoveToContent();
                return XDocument.Load(xmlReader);
            }
        }
        #endregion Xml

        #region Binding

        /// <summary>
        /// Iterates through all the properties of an object, extracting any keys
        /// containing {PropertyName} and replacing it with the value of the string
        /// </summary>
        /// <param name="obj">any object to extra property values</param>
        /// <param name="value">a value where properties..identified by braces can be replaced</param>
        /// <param name="continueOnNull">set to true, leaves the key in place on null or empty match</param>
        /// <param name="types">static types to replace i.e. typeof(System.Configuration.ConfigurationManager)</param>
        /// <returns>new string with all properties extracted and replaced by its object value pair</returns>
        public static string ExtractAndReplace(this object obj, string value, bool continueOnNull, params Type[] types) {
            return ExtractAndReplace(obj, value, null, null, types, continueOnNull);
        }

        /// <summary>
        /// Iterates through all the properties of an object, extracting any keys
        /// containing {PropertyName} and replacing it with the value of the string
        /// </summary>
        /// <param name="obj">any object to extra property values</param>
        /// <param name="value">a value where properties..identified by braces can be replaced</param>
        /// <param name="continueOnNull">set to true, leaves the key in place on null or empty match</param>
        /// <returns>new string with all properties extracted and replaced by its object value pair</returns>
        public static string ExtractAndReplace(this object obj, string value, bool continueOnNull) {
            return ExtractAndReplace(obj, value, null, null, null, continueOnNull);
        }

        /// <summary>
        /// Iterates through all the properties of an object, extracting any keys
        /// containing {PropertyName} and replacing it with the value of the string
        /// </summary>
        /// <param name="obj">any object to extra property values</param>
        /// <param name="value">a value where properties..identified by braces can be replaced</param>
        /// <returns>new string with all properties extracted and replaced by its object value pair</returns>
        public static string ExtractAndReplace(this object obj, string value) {
            return ExtractAndReplace(obj, value, null, null, null, false);
        }

        /// <summary>
        /// Iterates through all the properties of an object, extracting any keys
        /// containing {PropertyName} and replacing it with the value of the string
        /// </summary>
        /// <param name="obj">any object to extra property values</param>
        /// <param name="value">a value where properties..identified by braces can be replaced</param>
        /// <param name="types">static types to replace i.e. typeof(System.Configuration.ConfigurationManager)</param>
        /// <returns>new string with all properties extracted and replaced by its object value pair</returns>
        public static string ExtractAndReplace(this object obj, string value, params Type[] types) {
            return ExtractAndReplace(obj, value, null, null, types, false);
        }
        /// <summary>
        /// Iterates through all the properties of an object, extracting any keys
        /// containing {PropertyName} and replacing it with the value of the string
        /// </summary>
        /// <param name="obj">any object to extra property values</param>
        /// <param name="value">a value where properties..identified by braces can be replaced</param>
        /// <param name="encoders">one or more actions to process the value before replacing value with match</param>
        /// <returns>new string with all properties extracted and replaced by its object value pair</returns>
        public static string ExtractAndReplace(this object obj, string value, params Action<StringBuilder>[] encoders) {
            // Encoders run in array order on each looked-up value before it is inserted.
            return ExtractAndReplace(obj, value, null, encoders, null, false);
        }


        /// <summary>
        /// Iterates through all the properties of an object, extracting any keys
        /// containing {PropertyName} and replacing it with the value of the string
        /// </summary>
        /// <param name="obj">any object to extra property values</param>
        /// <param name="value">a value where properties..identified by braces can be replaced</param>
        /// <param name="continueOnNull">set to true, leaves the key in place on null or empty match</param>
        /// <param name="prefix">will match any key that begins with the prefix followed by a dot</param>
        /// <returns>new string with all properties extracted and replaced by its object value pair</returns>
        public static string ExtractAndReplace(this object obj, string value, string prefix, bool continueOnNull) {
            return ExtractAndReplace(obj, value, prefix, null, null, continueOnNull);
        }

        /// <summary>
        /// Iterates through all the properties of an object, extracting any keys
        /// containing {PropertyName} and replacing it with the value of the string
        /// </summary>
        /// <param name="obj">any object to extra property values</param>
        /// <param name="value">a value where properties..identified by braces can be replaced</param>
        /// <param name="prefix">will match any key that begins with the prefix followed by a dot</param>
        /// <returns>new string with all properties extracted and replaced by its object value pair</returns>
        public static string ExtractAndReplace(this object obj, string value, string prefix) {
            // A string second argument binds here rather than to the params overloads, so
            // ExtractAndReplace(text, "m") treats "m" as a prefix.
            return ExtractAndReplace(obj, value, prefix, null, null, false);
        }

        /// <summary>
        /// Iterates through all the properties of an object, extracting any keys
        /// containing {PropertyName} and replacing it with the value of the string
        /// </summary>
        /// <param name="obj">any object to extra property values</param>
        /// <param name="value">a value where properties..identified by braces can be replaced</param>
        /// <param name="prefix">will match any key that begins with the prefix followed by a dot</param>
        /// <param name="staticTypes">static types to replace i.e. typeof(System.Configuration.ConfigurationManager)</param>
        /// <returns>new string with all properties extracted and replaced by its object value pair</returns>
        public static string ExtractAndReplace(this object obj, string value, string prefix, params Type[] staticTypes) {
            return ExtractAndReplace(obj, value, prefix, null, staticTypes, false);
        }

        /// <summary>
        /// Iterates through all the properties of an object, extracting any keys
        /// containing {PropertyName} and replacing it with the value of the string
        /// </summary>
        /// <param name="obj">any object to extra property values</param>
        /// <param name="value">a value where properties..identified by braces can be replaced</param>
        /// <param name="prefix">will match any key that begins with the prefix followed by a dot</param>
        /// <param name="encoders">one or more actions to process the value before replacing value with match</param>
        /// <param name="staticTypes">static types to replace i.e. typeof(System.Configuration.ConfigurationManager)</param>
        /// <param name="continueOnNull">set to true, leaves the key in place on null or empty match</param>
        /// <returns>new string with all properties extracted and replaced by its object value pair</returns>
        public static string ExtractAndReplace(this object obj, string value, string prefix, Action<StringBuilder>[] encoders, Type[] staticTypes, bool continueOnNull) {
            // A null object, or null or empty text, returns the text unchanged.
            if(obj == null || String.IsNullOrEmpty(value)) return value;

            var builder = new StringBuilder(value);
            // Static types must be handled first. The instance pass below also matches two-part
            // keys such as {Cfg.Version}, finds no such property on obj, and would blank them out.
            if(staticTypes != null) {
                //extract and replace static types first!
                foreach(var type in staticTypes) {
                    // Keys are found in the original text, and replacements go into the builder.
                    // The type is matched by its short Name. One name may follow it:
                    // {Cfg.Version}, or {m.Cfg.Version} with prefix "m".
                    foreach(var match in System.Text.RegularExpressions.Regex.Matches(value,
                       @"\{(" + (!String.IsNullOrEmpty(prefix) ? prefix + "." : "") + type.Name + @"\.\w+)\}")) {
                        var prop = match.ToString().TrimStart('{').TrimEnd('}');
                        // Drops the prefix and its dot, so "m.Cfg.Version" becomes "Cfg.Version".
                        if(!String.IsNullOrEmpty(prefix)) prop = prop.Remove(0, prefix.Length + 1);
                        // Everything after the first dot is the static property name, for example
                        // "Version".
                        var name = prop.Substring(prop.IndexOf(".") + 1);
                        //create a holder of our replacement value
                        var propValue = new StringBuilder(Convert.ToString(type.GetStaticPropertyValue(name)));
                        if(encoders != null) encoders.ForEach((enc) => enc(propValue));
                        // Only a value that is still empty after the encoders counts as missing.
                        // An encoder that adds text to an empty value gets the key replaced even
                        // with continueOnNull.
                        if(propValue.Length == 0 && continueOnNull) {
                            continue;
                        }
                        // Replace swaps every copy of the key at once. Later matches of the same
                        // key rerun the lookup but find nothing left to replace.
                        builder.Replace(match.ToString(), propValue.ToString());
                    }
                }
            }
            // This matches against the builder, so text brought in by a static value can itself be
            // expanded here.
            foreach(var match in System.Text.RegularExpressions.Regex.Matches(builder.ToString(),
                @"\{(" + (!String.IsNullOrEmpty(prefix) ? prefix + "." : "") + @"(\w+|(\w+\.\w+)+))\}")) {
                var prop = match.ToString().TrimStart('{').TrimEnd('}');
                if(!String.IsNullOrEmpty(prefix)) prop = prop.Remove(0, prefix.Length + 1);
                //create a holder of our replacement value
                var propValue = new StringBuilder(Convert.ToString(obj.GetPropertyValue(prop)));
                if(encoders != null) encoders.ForEach((enc) => enc(propValue));
                // With continueOnNull false an unresolved key is replaced by nothing, so "{Name}
                // {Brand.Missing}" gives "Tea ".
                if(propValue.Length == 0 && continueOnNull) {
                    continue;
                }
                builder.Replace(match.ToString(), propValue.ToString());
            }
            return builder.ToString();
        }
        #endregion Binding

        #region Reflection

        /// <summary>
        /// Check to see if an object has the specified member `propertyName`
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static bool HasProperty(this object obj, string propertyName) {
            // This checks the current values along the path, so a null link answers false even
            // when the type declares the property.
            if(obj == null || String.IsNullOrEmpty(propertyName)) return false;
            var objectNavigator = new ObjectNavigator(propertyName);
            if(objectNavigator.HasObjectNavigation) {
                return HasProperty(obj.GetPropertyValue(objectNavigator.PropertyName), objectNavigator.ObjectNavigation);
            }
            //otherwise...check 1st level prop
            return (obj.GetType().GetProperty(objectNavigator.PropertyName) != null);
        }

        /// <summary>
        /// Check to see if an object has the specified member `propertyName`
        /// </summary>
        /// <param name="type"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static bool HasProperty(this Type type, string propertyName) {
            // This follows declared property types instead of values. A null link does not stop
            // it, but members found only on a runtime subtype are not seen.
            if(type == null || String.IsNullOrEmpty(propertyName)) return false;
            var objectNavigator = new ObjectNavigator(propertyName);
            if(objectNavigator.HasObjectNavigation) {
                // An unknown segment passes a null type on, which answers false.
                return HasProperty(type.GetProperty(objectNavigator.PropertyName)?.PropertyType, objectNavigator.ObjectNavigation);
            }
            //otherwise...check 1st level prop
            return (type.GetProperty(objectNavigator.PropertyName) != null);
        }

        /// <summary>
        /// Assigns a value to an object property
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool SetPropertyValue(this object obj, string propertyName, object value) {
            if(obj == null || String.IsNullOrEmpty(propertyName)) return false;
            var objectNavigator = new ObjectNavigator(propertyName);
            if(objectNavigator.HasObjectNavigation) {
                // Intermediate objects are read, never created. If Brand is null, "Brand.Name"
                // answers false and nothing is set.
                return obj.GetPropertyValue(objectNavigator.PropertyName).SetPropertyValue(objectNavigator.ObjectNavigation, value);
            }
            else {
                //assign value to our single level prop
                PropertyInfo prop = obj.GetType().GetProperty(objectNavigator.PropertyName);
                // An unknown final property answers false.
                if(prop == null) return false;
                try {
                    // The value is first tried as given. Only an ArgumentException leads to the
                    // conversions below; it comes from a type mismatch or a property without a
                    // setter. Any other exception from the setter propagates.
                    prop.SetValue(obj, value, null);
                }
                catch(ArgumentException) {
                    /*Ex: form posts send "model.IsActive = on" 
                     * causing "System.ArgumentException: Object of type 'System.String' cannot be converted to type 'System.Nullable`1[System.Boolean]'." */
                    //therefore, if property type is boolean, we will assume the value assigned is "on"
                    try {
                        // Only the dashed 36-character form passes IsGuid.
                        if(prop.PropertyType.IsGuidType() && value is String && ((string) value).IsGuid()) 
                            prop.SetValue(obj, new Guid((string)value), null);
                        else if(prop.PropertyType.IsDateType() && value is string) {
                            // This exact text is cut before parsing, so "Wed May 1 00:00:00
                            // UTC+0200 2024" becomes "Wed May 1 2024". DateTime.Parse then uses
                            // the current culture.
                            var d = ((string)value).Replace("00:00:00 UTC+0200 ", "");
                            // An empty string assigns nothing, and the method still answers true.
                            if(!String.IsNullOrEmpty(d)) prop.SetValue(obj, DateTime.Parse(d), null);
                        }
                        else if(prop.PropertyType.IsIntType() && value is string) {
                            // ".00" is removed wherever it appears. "12.00" gives 12 and "" gives
                            // 0, while "1.5" fails conversion and answers false.
                            var i = ((string)value).Replace(".00", "");
                            if(String.IsNullOrEmpty(i)) prop.SetValue(obj, 0, null);
                            else prop.SetValue(obj, Convert.ToInt32(i), null);
                        }
                        else if(prop.PropertyType.IsDecimalType()) {
                            // This branch takes any value, not only strings. Null or DBNull become
                            // 0m, and anything else goes through Convert.ToDecimal in the current
                            // culture.
                            if(value.IsNull()) prop.SetValue(obj, 0m, null);
                            else prop.SetValue(obj, Convert.ToDecimal(value), null);
                        }
                        else if(prop.PropertyType.IsBooleanType() && value is string) {
                            // Empty text and "off" give false, and "on" gives true, ignoring case.
                            // Other text goes to Convert.ToBoolean, so "True" works and anything
                            // unparsable answers false.
                            if(String.IsNullOrEmpty((string)value) || String.Compare(value.ToString(), "off", StringComparison.OrdinalIgnoreCase) == 0)
                                prop.SetValue(obj, false, null);
                            else if(String.Compare(value.ToString(), "on", StringComparison.OrdinalIgnoreCase) == 0)
                                prop.SetValue(obj, true, null);
                            else
                                prop.SetValue(obj, Convert.ToBoolean(value), null);
                        }
                        else if(prop.PropertyType.IsDoubleType()) {
                            if(value.IsNull()) prop.SetValue(obj, 0d, null);
                            else prop.SetValue(obj, Convert.ToDouble(value), null);
                        }   
                        else
                            prop.SetValue(obj, Convert.ChangeType(value, prop.PropertyType, CultureInfo.CurrentCulture),
                                          null);
                    }
                    catch(Exception) {
                        // Debug.Write emits only in DEBUG builds, so callers see nothing but
                        // false.
                        System.Diagnostics.Debug.Write("Warning : unable to assign '" + propertyName + "'");
                        return false;
                    }
                }
            }
            // This is also reached when the date branch skipped an empty string.
            return true;
        }

        /// <summary>
        /// Gets the specified property value from an object
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static object GetPropertyValue(this object obj, string propertyName) {
            // A null object, an empty path, a missing property or a null link all give null, so
            // null also means "not found".
            if(obj == null || String.IsNullOrEmpty(propertyName)) return null;
            var objectNavigator = new ObjectNavigator(propertyName);
            if(objectNavigator.HasObjectNavigation) {
                return obj.GetPropertyValue(objectNavigator.PropertyName).GetPropertyValue(objectNavigator.ObjectNavigation);
            }
            //check 1st level prop
            if(obj.HasProperty(objectNavigator.PropertyName)) {
                PropertyInfo prop = obj.GetType().GetProperty(objectNavigator.PropertyName);
                return prop.GetValue(obj, null);
            }
            return null;
        }


        /// <summary>
        /// The first segment is read as a static property with a null target. Later segments are
        /// read from the returned instance, so "Current.Name" reads Cfg.Current and then its Name.
        /// </summary>
        public static object GetStaticPropertyValue(this System.Type type, string propertyName) {
            if(type == null || String.IsNullOrEmpty(propertyName)) return null;
            var objectNavigator = new ObjectNavigator(propertyName);
            if(objectNavigator.HasObjectNavigation) {
                return type.GetStaticPropertyValue(objectNavigator.PropertyName).GetPropertyValue(objectNavigator.ObjectNavigation);
            }
            //check 1st level prop
            if(type.HasProperty(objectNavigator.PropertyName)) {
                PropertyInfo prop = type.GetProperty(objectNavigator.PropertyName);
                // The first segment must name a static property. GetValue with a null target on an
                // instance property throws.
                return prop.GetValue(null, null);
            }
            return null;
        }


        // generic version, no need to cast as string!
        public static T GetPropertyValue<T>(this object obj, string propertyName) {
            // A missing path gives default(T), such as 0 for int. Non-IConvertible values are cast
            // directly and throw on a mismatch.
            object retval = obj.GetPropertyValue(propertyName);
            if(retval is IConvertible) {
                // Convert.ChangeType cannot target Nullable<T>, so the underlying type is used:
                // Stock 5 gives 5 for int? and "5" for string. A failed conversion throws.
                return (T)Convert.ChangeType(retval, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.CurrentCulture);
            }
            if(retval == null) {
                return default(T);
            }
            return (T)retval;
        }

        /// <summary>
        /// Determines whether the value of a value type or string property equals its specified default value
        /// </summary>
        /// <param name="propInfo"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool IsDefaultValue(this PropertyInfo propInfo, object obj) {
            // Only a property that declares DefaultValueAttribute can answer true.
            var defaultValue = (DefaultValueAttribute)propInfo.GetCustomAttributes(typeof(DefaultValueAttribute), false).FirstOrDefault();

            if(defaultValue != null && propInfo.IsValueTypeOrString()) {
                object actualValue = propInfo.GetValue(obj, null);
                // Values are compared as text, so [DefaultValue("5")] equals an int 5. Null and
                // DBNull count as equal to each other. Reference types other than string always
                // answer false.
                return (defaultValue.Value.IsNull() && actualValue.IsNull()) ||
                    ((defaultValue.Value != null) && (actualValue != null) && (defaultValue.Value.ToString() == actualValue.ToString()));
            }
            return false;
        }

        public static bool IsValueTypeOrString(this PropertyInfo propInfo) {
            return propInfo.PropertyType.IsValueTypeOrString();
        }

        public static bool IsValueTypeOrString(this Type type) {
            // Enums and any struct count, including Nullable<T>.
            return (type.IsPrimitive || type.IsValueType || type == typeof(string));
        }

        #endregion Reflection

        #region Guid

        public static string Stripped(this Guid guid) {
            // The default format without its dashes is 32 characters, the same as ToString("N").
            return guid.ToString().Replace("-", "");
        }

        /// <summary>
        /// This checks shape only. \w accepts any letter, digit or underscore, so the Guid
        /// constructor does the real parsing.
        /// </summary>
        private static Regex guidRX = new Regex(@"^\w{8}-\w{4}-\w{4}-\w{4}-\w{12}$", RegexOptions.Compiled);

        /// <summary>
        /// Determines if a string is a guid. Assumes 36 character guids only (id does not support no brackets or strip chars),
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsGuid(this string value) {
            // Braced or dashless forms fail, and null answers false.
            return (value != null && guidRX.IsMatch(value.ToUpper()));
        }
        #endregion Guid

        #region DateTime

        /// <summary>
        /// Indicates whether the value is of type System.Guid or System.Nullable&lt;System.Guid&gt;
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsGuidType(this Type type) {
            return (type == typeof(Guid) || type == typeof(Guid?));
        }

        /// <summary>
        /// Indicates whether the value is of type System.DateTime or System.Nullable&lt;System.DateTime&gt;
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsDateType(this Type type) {
            return (type == typeof(DateTime) || type == typeof(DateTime?));
        }
        #endregion Date

        #region General

        public static bool IsNullable(this Type type) {
            // Every reference type counts as nullable. Of value types only Nullable<T> does.
            if(!type.IsValueType)
                return true; // ref-type
            if(Nullable.GetUnderlyingType(type) != null)
                return true;
            return false;
        }

        /// <summary>
        /// Indicates whether the value is of type System.Int32 or System.Nullable&lt;System.Int32&gt;
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsIntType(this Type type) {
            // Matches are exact, so long or short are not int here.
            return (type == typeof(int) || type == typeof(int?));
        }

        /// <summary>
        /// Indicates whether the value is of type System.Decimal or System.Nullable&lt;System.Decimal&gt;
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsDecimalType(this Type type) {
            return (type == typeof(decimal) || type == typeof(decimal?));
        }

        /// <summary>
        /// Indicates whether the value is of type System.Boolean or System.Nullable&lt;System.Boolean&gt;
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsBooleanType(this Type type) {
            return (type == typeof(bool) || type == typeof(bool?));
        }

        /// <summary>
        /// Indicates whether the value is of type System.Double or System.Nullable&lt;System.Double&gt;
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsDoubleType(this Type type) {
            return (type == typeof(double) || type == typeof(double?));
        }

        /// <summary>
        /// Determines if a string is a number.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsNumber(this string value) {
            if(String.IsNullOrEmpty(value))
                return false;

            char[] ca = value.ToCharArray();
            // Char.IsNumber accepts any Unicode numeric character. A sign, a decimal point or a
            // space fails, so "-1" and "1.5" answer false.
            return ca.Where(p => !Char.IsNumber(p)).Count() == 0;
        }

        /// <summary>
        /// Determines why the given value is considered null (system DBNull or simply null)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsNull(this object value) {
            // DBNull counts as null. 0 and the empty string do not.
            return value == null || value is DBNull;
        }

        /// <summary>
        /// Determines why the given value is considered null or default (system DBNull or simply null), or none value specified...
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsNullOrDefault(this DateTime? value) {
            // default(DateTime) is DateTime.MinValue, 0001-01-01 00:00:00.
            return value == null || value == default(DateTime);
        }
        #endregion General

        #region Linq

        /// <summary>
        /// Iterates through all the actions for a given list of items
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="actions"></param>
        public static void ForEach<T>(this IEnumerable<T> list, params Action<T>[] actions) {
            // A null list or no actions throws ArgumentException, while an empty list just
            // returns.
            if(list == null)
                throw new ArgumentException("'list' may not be null", "list");
            if(actions == null || actions.Count() == 0)
                throw new ArgumentException("'Actions' may not be null or empty", "actions");
            // Count() walks the sequence once before the loop, so a lazy sequence is enumerated
            // twice.
            if(list.Count() == 0 || actions.Count() == 0)
                return;
            // Each item gets every action in order before the next item. Items 1, 2 with actions
            // a, b run a1, b1, a2, b2.
            foreach(T item in list) {
                foreach(var action in actions) {
                    action(item);
                }
            }
        }

        #endregion Linq
    }
}
