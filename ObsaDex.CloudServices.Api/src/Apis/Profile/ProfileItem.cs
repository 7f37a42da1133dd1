using System;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// Wraps a single item in a user profile.
    /// </summary>
    public class ProfileItem
    {
        /// <summary>
        /// Gets or sets the type that should be expected for RawValue
        /// </summary>
        public ProfileItemType Type { get; set; }

        /// <summary>
        /// The value of the profile item in JSON
        /// </summary>
        public string RawValue { get; set; }

        /// <summary>
        /// Creates a ProfileItem
        /// </summary>
        /// <param name="value">The JSON value of the profile</param>
        /// <param name="type">The type the item is expected to convert to during deserialzation - String or Array</param>
        public ProfileItem(string value, ProfileItemType type)
        {
            // For String items RawValue is the plain text; for Array items it is the JSON text of
            // the array.
            RawValue = value;
            Type = type;
        }

        /// <summary>
        /// Creates a profile item.  Assume the item value is just a string
        /// </summary>
        /// <param name="value">The JSON value of the profile</param>
        public ProfileItem(string value)
        {
            RawValue = value;
            Type = ProfileItemType.String;
        }

        /// <summary>
        /// Converts the ProfileItem's JSON value to the specified type
        /// </summary>
        /// <typeparam name="T">The type to convert to. If string, the raw JSON value will be returned. If not string, the method assumes the JSON value can be converted to an instance of the provided type</typeparam>
        /// <returns>The ProfileItems JSON value converted to the specified  type</returns>
        public T AsType<T>() where T : class
        {
            // A string type returns RawValue unparsed, because String items hold plain text rather
            // than JSON; deserializing them would fail on unquoted text.
            if (typeof(T) == typeof(string))
            {
                return RawValue as T;
            }

            // Any other type is deserialized from RawValue, which must therefore be valid JSON for
            // T.
            return JsonConvert.DeserializeObject<T>(RawValue);
        }
    }
}
