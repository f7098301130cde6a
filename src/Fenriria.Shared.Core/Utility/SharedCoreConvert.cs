using System;

namespace Fenriria.Shared.Core {
    /// <summary>
    /// Converter
    /// </summary>
    public static class SharedCoreConvert {
        /// <summary>
        /// Converts database null values to the default value of the generic type
        /// </summary>
        /// <typeparam name="T">call an actual primitive, ex: SharedCoreConvert.EnsureDefault&lt;decimal&gt;</typeparam>
        /// <param name="value">current value</param>
        /// <returns></returns>
        public static object EnsureDefault<T>(object value) {
            // Non-null values pass through unconverted, never cast to T; for reference-type T,
            // null and DBNull both return null.
            return (value == null || value is DBNull) ? default(T) : value;
        }
        
    }
}
