using System;
using Newtonsoft.Json;

namespace Telvibex.Common
{
    /// <summary>
    /// Klasse zur Verwendung von Json seriaization and Cloning.
    /// </summary>
    public abstract class JsonHelper
    {
        /// <summary>
        /// generische Clone-Methode.
        /// </summary>
        /// <typeparam name="T">type to clone</typeparam>
        /// <param name="instance">instance to clone.</param>
        /// <param name="settings">The settings.</param>
        /// <returns>default(T)</returns>
        public static T Clone<T>(T instance, JsonSerializerSettings settings = null)
        {
            T t;
            try
            {
                if (instance == null)
                {
                    t = default(T);
                    return t;
                }

                string str = JsonConvert.SerializeObject(instance, settings);
                t = JsonConvert.DeserializeObject<T>(str, settings);
            }
            catch (Exception)
            {
                t = default(T);
                throw;
            }

            return t;
        }

        /// <summary>
        /// generide clone methode.
        /// </summary>
        /// <param name="obj">obj to clone</param>
        /// <param name="type">what kind of isnatnce of the object?</param>
        /// <param name="settings">The settings.</param>
        /// <returns>
        /// object
        /// </returns>
        public static object Clone(object obj, Type type, JsonSerializerSettings settings = null)
        {
            try
            {
                if (obj == null || type == null)
                {
                    return null;
                }

                string serialisierteRepersentation = JsonConvert.SerializeObject(obj, type, settings);
                object clonedObject = JsonConvert.DeserializeObject(serialisierteRepersentation, type, settings);

                return clonedObject;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
