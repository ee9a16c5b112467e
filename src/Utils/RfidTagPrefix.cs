/*
 * Keeps the tag prefix list received at login in static fields shared by the whole app, and
 * matches tag ids against it. reloadPrefixList replaces both the list and the default in one go.
 * The lookups scan the list in the order received, so it must be loaded before they run.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Storage;
using Newtonsoft.Json.Linq;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Belbeza.Repositories;

namespace Belbeza.Utils
{
    public class RfidTagPrefix
    {
        public string Code;
        public string Name;
        public bool IsDefault;
        public static RfidTagPrefix defaultRfidTagPrefix = null;
        public static List<RfidTagPrefix> rfidPrefixList = null;

        public RfidTagPrefix(string code, string name, bool isDefault){
            Code = code;
            Name = name;
            IsDefault = isDefault;
        }

        // reload Prefix List from api
        public static void reloadPrefixList(JArray prefixes)
        {
            // Rebuilt from scratch each time, so prefixes from an earlier login do not survive.
            rfidPrefixList = new List<RfidTagPrefix>();
            defaultRfidTagPrefix = null;
            int n = prefixes.Count;
            for(int i = 0; i < n; i++)
            {
                JObject json = (JObject) prefixes[i];
                String code = (string)json["prefix"];
                if (Tools.isEmpty(code))
                {
                    continue;
                }
                // Codes are stored in upper case and StartsWith matching is case-sensitive, so a
                // tag id's prefix must be upper case to match.
                code = code.ToUpper();
                String name = (string)json["name"];
                // A missing default field makes this cast throw. If several entries are marked
                // default, the last one wins; if none is, defaultRfidTagPrefix stays null.
                bool isDefault = (bool)json["default"];
                RfidTagPrefix prefix = new RfidTagPrefix(code, name, isDefault);
                rfidPrefixList.Add(prefix);
                if (isDefault)
                {
                    defaultRfidTagPrefix = prefix;
                }
            }
        }

        public static bool isTagIdMatchPrefix(string tagId)
        {
            if (Tools.isEmpty(tagId))
            {
                return false;
            }
            foreach (RfidTagPrefix prefix in rfidPrefixList)
            {
                if (tagId.StartsWith(prefix.Code))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first prefix in list order that starts the id, so with codes "A" then "AB",
        /// tag "AB1" matches "A".
        /// </summary>
        public static RfidTagPrefix findPrefixByTagId(string tagId)
        {
            if (Tools.isEmpty(tagId))
            {
                return null;
            }
            foreach (RfidTagPrefix prefix in rfidPrefixList)
            {
                if (tagId.StartsWith(prefix.Code))
                {
                    return prefix;
                }
            }
            return null;
        }
    }
}
