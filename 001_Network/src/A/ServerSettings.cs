/*
 * Holds the client's static server configuration. The static constructor fills name and key
 * strings from Network.EncodedStrings, builds sixteen ServerEntry values, and keeps the ones that
 * pass HasAddress in AvailableServers. A current entry is set through the private CurrentServer
 * setter. That setter updates BaseUrl and ApiUrl together, and the kind checks and flag read from
 * the same entry. Version, OS type and timeout values sit beside it, and AppVersionCode is loaded
 * lazily on first read. The constructor must assign names and keys before the entries that use
 * them, and build all entries before the array.
 */
using System;
using System.Linq;
using DataBase;
using UnityEngine;

namespace A
{
    public static partial class ServerSettings
    {
        /// <summary>
        /// Each member carries a label key in its LabelAttribute. Password has the value 0, so it
        /// is also the enum's default value.
        /// </summary>
        public enum InputLabel
        {
            [LabelAttribute("password/password")]
            Password = 0
        }

        /// <summary>
        /// Passed as the key argument of mainServer. SecondServerKey and ThirdServerKey play the
        /// same part for server04 and server05.
        /// </summary>
        public static readonly string MainServerKey;

        public static readonly string ExtraText1;

        public static readonly string SecondServerKey;

        public static readonly string ThirdServerKey;

        public static readonly string ExtraText2;

        /// <summary>
        /// These three names are the first constructor argument of mainServer, server04 and
        /// server05, so the static constructor assigns them before those entries are built.
        /// </summary>
        public static readonly string MainServerName;

        public static readonly string SecondServerName;

        public static readonly string ThirdServerName;

        public static readonly string ExtraText3;

        public static readonly string ExtraText4;

        public static readonly string ExtraText5;

        private static string storedText;

        public static readonly string DefaultText;

        private static readonly ServerEntry mainServer;

        private static readonly ServerEntry server02;

        private static readonly ServerEntry server03;

        private static readonly ServerEntry server04;

        private static readonly ServerEntry server05;

        private static readonly ServerEntry server06;

        private static readonly ServerEntry server07;

        private static readonly ServerEntry server08;

        private static readonly ServerEntry server09;

        private static readonly ServerEntry server10;

        private static readonly ServerEntry server11;

        private static readonly ServerEntry server12;

        private static readonly ServerEntry server13;

        /// <summary>
        /// The only entry exposed publicly. It shares its fourth and fifth arguments with server04,
        /// server15 and server16.
        /// </summary>
        public static readonly ServerEntry PublicServer;

        private static readonly ServerEntry server15;

        private static readonly ServerEntry server16;

        /// <summary>
        /// The array starts with sixteen entries in an order that differs from declaration order.
        /// The filtered copy made at the end of the static constructor then replaces it, so its
        /// length can be below sixteen.
        /// </summary>
        internal static readonly ServerEntry[] AvailableServers;

        public static readonly string CommonText;

        public static readonly TimeSpan LongInterval;

        public static readonly TimeSpan ShortInterval;

        /// <summary>
        /// Backing store for CurrentServer. The static constructor does not assign it, so it keeps
        /// its default value until the setter runs.
        /// </summary>
        private static ServerEntry currentServer;

        private static string baseUrl;

        public static string CustomText;

        private static string apiUrl;

        internal static bx Settings;

        internal static Network.PUBLISHER Publisher;

        internal static Network.APP_URL_SCHEME UrlScheme;

        public static bool IsExternalServer
        {
            get
            {
                // True for any kind other than 0, 1 and 2. Among the entries built here,
                // mainServer (kind 0) and server04 (kind 2) give false, and every kind 4 entry
                // gives true.
                return CurrentServer.kind != (ServerKind)0 && CurrentServer.kind != (ServerKind)1 && CurrentServer.kind != (ServerKind)2;
            }
        }

        public static bool IsSpecialServer
        {
            get
            {
                // Kind 3 already passes the IsExternalServer test, so this is true exactly when
                // kind is 3. No entry built in the static constructor has kind 3.
                return IsExternalServer && CurrentServer.kind == (ServerKind)3;
            }
        }

        private static ServerEntry CurrentServer
        {
            get
            {
                return currentServer;
            }
            set
            {
                currentServer = value;
                // BaseUrl must be set first, because the next line reads BaseUrl back and appends
                // a fixed suffix from the string table. With the steps swapped, ApiUrl would be
                // built on the previous server's base.
                BaseUrl = value.baseUrl;
                ApiUrl = BaseUrl + Network.EncodedStrings.Get(7583);
            }
        }

        public static string BaseUrl
        {
            get
            {
                return baseUrl;
            }
            // The setter is private, so inside this class the URLs change only through
            // CurrentServer, which keeps BaseUrl and ApiUrl in step.
            private set
            {
                baseUrl = value;
            }
        }

        public static string ApiUrl
        {
            get
            {
                return apiUrl;
            }
            private set
            {
                apiUrl = value;
            }
        }

        public static int OsType
        {
            get
            {
                // Each read calls DataBasis.GetOsType and casts the result to int; nothing is
                // cached.
                return (int)DataBasis.GetOsType();
            }
        }

        private static int apiVersion;

        public static int ApiVersion
        {
            get
            {
                // Each read stores 43 and returns it, so the value 1 assigned in the static
                // constructor is never returned.
                apiVersion = 43;
                return apiVersion;
            }
        }

        private static int appVersionCode;

        public static int AppVersionCode
        {
            get
            {
                // Zero means not yet loaded. The first read calls AppVersion.GetAppVersionCode and
                // caches the result. If that call returns 0, nothing is cached, and the next read
                // calls it again.
                if (appVersionCode == 0)
                {
                    appVersionCode = AppVersion.GetAppVersionCode();
                }
                return appVersionCode;
            }
        }

        /// <summary>
        /// The static constructor sets 30000 ms (30 s) here and 10000 ms (10 s) for ShortTimeoutMs.
        /// Both fields are public and writable, so they can change at run time.
        /// </summary>
        public static int LongTimeoutMs;

        public static int ShortTimeoutMs;

        private static int counterA;

        private static int counterB;

        public static bool CurrentServerFlag
        {
            get
            {
                // Reads lbx from the current entry, so the result follows each change of
                // CurrentServer.
                return CurrentServer.lbx;
            }
        }

        private static AndroidJavaObject androidObject;

        internal static ServerKind ServerKind
        {
            get
            {
                // Exposes the raw kind that IsExternalServer and IsSpecialServer test.
                return CurrentServer.kind;
            }
        }

        private sealed class TextHolder
        {
            internal string text;
        }

        /// <summary>
        /// Runs once, before the class is first used. Steps go in dependency order: strings first,
        /// then entries, then the array, then the scalar defaults, and finally the filter.
        /// </summary>
        static ServerSettings()
        {
            MainServerKey = Network.EncodedStrings.Get(12876);
            ExtraText1 = Network.EncodedStrings.Get(12899);
            SecondServerKey = Network.EncodedStrings.Get(12920);
            ThirdServerKey = Network.EncodedStrings.Get(12945);
            ExtraText2 = Network.EncodedStrings.Get(12970);
            MainServerName = Network.EncodedStrings.Get(12997);
            SecondServerName = Network.EncodedStrings.Get(13052);
            ThirdServerName = Network.EncodedStrings.Get(13117);
            ExtraText3 = Network.EncodedStrings.Get(13178);
            ExtraText4 = Network.EncodedStrings.Get(13285);
            ExtraText5 = Network.EncodedStrings.Get(13392);
            DefaultText = string.Empty;
            // Argument order follows the ServerEntry constructor: name, kind, then the address and key
            // strings. The shared trailing values are common to every entry.
            mainServer = new ServerEntry(MainServerName, (ServerKind)0, Network.EncodedStrings.Get(13475), Network.EncodedStrings.Get(13482), Network.EncodedStrings.Get(13482), Network.EncodedStrings.Get(13535), MainServerKey, Network.EncodedStrings.Get(13624));
            // server02 passes the same lookup as both its fourth and fifth arguments. mainServer
            // does the same, and server03 reuses its name lookup for both.
            server02 = new ServerEntry(Network.EncodedStrings.Get(13667), (ServerKind)4, Network.EncodedStrings.Get(13756), Network.EncodedStrings.Get(13773), Network.EncodedStrings.Get(13773), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(13870), Network.EncodedStrings.Get(13624));
            server03 = new ServerEntry(Network.EncodedStrings.Get(13905), (ServerKind)4, Network.EncodedStrings.Get(13950), Network.EncodedStrings.Get(13905), Network.EncodedStrings.Get(13905), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(13967), Network.EncodedStrings.Get(13624));
            server04 = new ServerEntry(SecondServerName, (ServerKind)2, Network.EncodedStrings.Get(13996), Network.EncodedStrings.Get(14011), Network.EncodedStrings.Get(14088), Network.EncodedStrings.Get(13535), SecondServerKey, Network.EncodedStrings.Get(13624));
            server05 = new ServerEntry(ThirdServerName, (ServerKind)4, Network.EncodedStrings.Get(14161), Network.EncodedStrings.Get(14176), Network.EncodedStrings.Get(14253), Network.EncodedStrings.Get(13535), ThirdServerKey, Network.EncodedStrings.Get(13624));
            // From here through server13, every entry reuses server05's fifth argument and differs
            // in its name, third and fourth arguments and key.
            server06 = new ServerEntry(Network.EncodedStrings.Get(14330), (ServerKind)4, Network.EncodedStrings.Get(14395), Network.EncodedStrings.Get(14406), Network.EncodedStrings.Get(14253), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(14513), Network.EncodedStrings.Get(13624));
            server07 = new ServerEntry(Network.EncodedStrings.Get(14544), (ServerKind)4, Network.EncodedStrings.Get(14609), Network.EncodedStrings.Get(14626), Network.EncodedStrings.Get(14253), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(14733), Network.EncodedStrings.Get(13624));
            server08 = new ServerEntry(Network.EncodedStrings.Get(14764), (ServerKind)4, Network.EncodedStrings.Get(14829), Network.EncodedStrings.Get(14846), Network.EncodedStrings.Get(14253), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(14953), Network.EncodedStrings.Get(13624));
            server09 = new ServerEntry(Network.EncodedStrings.Get(14984), (ServerKind)4, Network.EncodedStrings.Get(15049), Network.EncodedStrings.Get(15064), Network.EncodedStrings.Get(14253), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(15171), Network.EncodedStrings.Get(13624));
            server10 = new ServerEntry(Network.EncodedStrings.Get(15202), (ServerKind)4, Network.EncodedStrings.Get(15267), Network.EncodedStrings.Get(15288), Network.EncodedStrings.Get(14253), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(15395), Network.EncodedStrings.Get(13624));
            server11 = new ServerEntry(Network.EncodedStrings.Get(15426), (ServerKind)4, Network.EncodedStrings.Get(15493), Network.EncodedStrings.Get(15526), Network.EncodedStrings.Get(14253), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(15593), Network.EncodedStrings.Get(13624));
            // server12 differs from server11 only in its name and third argument. Its fourth
            // argument and key are the same lookups.
            server12 = new ServerEntry(Network.EncodedStrings.Get(15632), (ServerKind)4, Network.EncodedStrings.Get(15703), Network.EncodedStrings.Get(15526), Network.EncodedStrings.Get(14253), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(15593), Network.EncodedStrings.Get(13624));
            server13 = new ServerEntry(Network.EncodedStrings.Get(15730), (ServerKind)4, Network.EncodedStrings.Get(15819), Network.EncodedStrings.Get(15846), Network.EncodedStrings.Get(14253), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(15941), Network.EncodedStrings.Get(13624));
            // PublicServer, server15 and server16 share their fourth and fifth arguments, and
            // server15 and server16 also share one key.
            PublicServer = new ServerEntry(Network.EncodedStrings.Get(15986), (ServerKind)4, Network.EncodedStrings.Get(16003), Network.EncodedStrings.Get(14011), Network.EncodedStrings.Get(14088), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(16012), Network.EncodedStrings.Get(13624));
            server15 = new ServerEntry(Network.EncodedStrings.Get(16025), (ServerKind)4, Network.EncodedStrings.Get(16088), Network.EncodedStrings.Get(14011), Network.EncodedStrings.Get(14088), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(16103), Network.EncodedStrings.Get(13624));
            server16 = new ServerEntry(Network.EncodedStrings.Get(16126), (ServerKind)4, Network.EncodedStrings.Get(16199), Network.EncodedStrings.Get(14011), Network.EncodedStrings.Get(14088), Network.EncodedStrings.Get(13535), Network.EncodedStrings.Get(16103), Network.EncodedStrings.Get(13624));
            // mainServer is placed last and PublicServer next to last. The filter keeps this
            // relative order among the entries it retains.
            AvailableServers = new ServerEntry[]
            {
                server05, server04, server15, server16, server02, server13, server03, server11,
                server12, server06, server07, server08, server09, server10, PublicServer, mainServer
            };
            CommonText = Network.EncodedStrings.Get(16232);
            // new TimeSpan(0, 2, 0) is hours, minutes, seconds: two minutes. ShortInterval below
            // is ten seconds.
            LongInterval = new TimeSpan(0, 2, 0);
            ShortInterval = new TimeSpan(0, 0, 10);
            // The ApiVersion getter overwrites this value on its first read.
            apiVersion = 1;
            appVersionCode = 0;
            LongTimeoutMs = 30000;
            ShortTimeoutMs = 10000;
            // These assignments give counterA, counterB and androidObject the same defaults the
            // runtime already sets for static fields.
            counterA = 0;
            counterB = 0;
            androidObject = null;
            // Filtering runs last so that it sees the fully built array. Where keeps the relative
            // order of the kept entries. If HasAddress rejects every entry, the result is an empty array,
            // not null.
            AvailableServers = AvailableServers.Where(HasAddress).ToArray();
        }
    }
}
