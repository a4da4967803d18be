// Stand-in for the graphics driver's service library: CGDIBuilder, the driver's profile store.
// Profiles are kept per category (0 display, 1 media) under their names; the system (preset)
// media profiles are built in and can be read but not changed.
using System;
using System.Collections.Generic;

namespace ServiceLibrary
{
    public class CGDIBuilder
    {
        public enum PROFILE_CATEGORY : uint
        {
            PROF_CAT_DISPLAY = 0,
            PROF_CAT_MEDIA = 1
        }

        public enum PROFILE_OPERATIONS : uint
        {
            PROF_OPS_GET = 1,
            PROF_OPS_ADD = 2,
            PROF_OPS_RENAME = 3,
            PROF_OPS_DELETE = 4
        }

        private static Dictionary<uint, SortedDictionary<string, object>> user = new Dictionary<uint, SortedDictionary<string, object>>();
        private static Dictionary<uint, SortedDictionary<string, object>> system = SystemProfiles();

        private static SortedDictionary<string, object> Category(Dictionary<uint, SortedDictionary<string, object>> store, uint category)
        {
            if (!store.ContainsKey(category))
            {
                store[category] = new SortedDictionary<string, object>(StringComparer.Ordinal);
            }
            return store[category];
        }

        /// <summary>
        /// Stores (or replaces) a user profile. The store keeps the object it is given; a system
        /// profile's name cannot be taken.
        /// </summary>
        public static bool AddProfile(uint category, string name, object data)
        {
            if (string.IsNullOrEmpty(name) || data == null || Category(system, category).ContainsKey(name))
            {
                return false;
            }
            Category(user, category)[name] = data;
            return true;
        }

        /// <summary>
        /// A user or system profile of the category; null when there is none of that name.
        /// </summary>
        public static object GetProfile(uint category, string name)
        {
            object data = null;
            if (name != null && !Category(user, category).TryGetValue(name, out data))
            {
                Category(system, category).TryGetValue(name, out data);
            }
            return data;
        }

        public static bool RenameProfile(uint category, string oldName, string newName)
        {
            SortedDictionary<string, object> profiles = Category(user, category);
            if (oldName == null || string.IsNullOrEmpty(newName) || !profiles.ContainsKey(oldName) || profiles.ContainsKey(newName) || Category(system, category).ContainsKey(newName))
            {
                return false;
            }
            profiles[newName] = profiles[oldName];
            profiles.Remove(oldName);
            return true;
        }

        public static bool DeleteProfile(uint category, string name)
        {
            return name != null && Category(user, category).Remove(name);
        }

        /// <summary>
        /// Names of the category's system (preset) or user profiles, in order.
        /// </summary>
        public static string[] GetProfileNames(uint category, bool systemProfiles)
        {
            return new List<string>(Category(systemProfiles ? system : user, category).Keys).ToArray();
        }

        private static Dictionary<uint, SortedDictionary<string, object>> SystemProfiles()
        {
            Dictionary<uint, SortedDictionary<string, object>> store = new Dictionary<uint, SortedDictionary<string, object>>();
            SortedDictionary<string, object> media = Category(store, (uint)PROFILE_CATEGORY.PROF_CAT_MEDIA);
            media["Default Profile"] = SrvMediaData.Defaults();
            SrvMediaData brighten = SrvMediaData.Defaults();
            brighten.cColor.cbVideoColor.bEnabled = true;
            brighten.cColor.sdBrightness.fValue = 20;
            media["Brighten Movie"] = brighten;
            SrvMediaData darken = SrvMediaData.Defaults();
            darken.cColor.cbVideoColor.bEnabled = true;
            darken.cColor.sdBrightness.fValue = -20;
            media["Darken Movie"] = darken;
            SrvMediaData vivid = SrvMediaData.Defaults();
            vivid.cColor.cbVideoColor.bEnabled = true;
            vivid.cColor.sdSaturation.fValue = 1.5;
            media["Vivid Colors"] = vivid;
            return store;
        }
    }
}
