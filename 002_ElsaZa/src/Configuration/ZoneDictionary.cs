/*
 * Maps zone ids to zone names, choosing one of two hard-coded id sets by
 * Configuration.Instance.IsTest. Both sets use the same four names.
 */
using System.Collections.Generic;

namespace ElsaZa.Configuration
{
    public class ZoneDictionary
    {
        public ZoneDictionary()
        {
        }

        public static Dictionary<long, string> Map
        {
            // Builds a new dictionary on every read, so changes one caller makes never reach other
            // callers, and each read allocates.
            get
            {
                if (Configuration.Instance.IsTest)
                {
                    return new Dictionary<long, string> {
                    {1783, "Noreste"},
                    {1782, "Norte"},
                    {1784, "Occidente"},
                    {1785, "Pacífico"}
                };
                }
                else
                {
                    return new Dictionary<long, string> {
                        {5, "Noreste"},
                        {6, "Norte"},
                        {7, "Occidente"},
                        {8, "Pacífico"}
                    };
                }
            }
        }
    }
}
