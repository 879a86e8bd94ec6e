using System.Linq;
using Newtonsoft.Json.Serialization;

namespace EVRALIX.Common.Extensions
{
    /// <summary>
    /// Snake-case naming that keeps names made only of capitals and digits. For example "ID" and
    /// "XY2" stay as they are, and "MaxLoad" becomes "max_load".
    /// </summary>
    public class SnakeCaseExceptUppercaseNamingStrategy : SnakeCaseNamingStrategy
    {

        public SnakeCaseExceptUppercaseNamingStrategy(bool processDictionaryKeys = false,
                                                      bool overrideSpecifiedNames = false) : base(processDictionaryKeys,
                                                                                                  overrideSpecifiedNames)
        {
        }

        /// <summary>
        ///     Our custom property naming resolution
        /// </summary>
        /// <param name="name">Property name</param>
        protected override string ResolvePropertyName(string name)
        {

            // "All uppercase property names do not get converted, because they are likely already verbose"
            if (name.Length > 0)
                if (name.All(c => char.IsUpper(c) || char.IsDigit(c)))
                    return name;

            // Use default SnakeCaseNamingStrategy
            return base.ResolvePropertyName(name);

        }

    }
}
