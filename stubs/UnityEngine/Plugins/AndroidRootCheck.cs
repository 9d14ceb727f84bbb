// Stand-in for the device's Java class com.aldagames.c.d, the root check in the maker's Android plug-in, which CAndroidRoot
// calls through AndroidJavaClass: the static methods a, b, c and d are its four checks and e is any of them. It checks the
// machine it runs on as the plug-in checks a device: a su binary on the usual system paths, su in a folder of the PATH,
// the file of a superuser app, and a build signed with test keys in the system's build.prop where there is one.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    internal static class AndroidRootCheck
    {
        /// <summary>The Java class this stands in for, as its callers name it.</summary>
        internal const string JavaClass = "com.aldagames.c.d";

        private static readonly string[] suPaths = { "/sbin/su", "/system/bin/su", "/system/xbin/su", "/system/sd/xbin/su", "/system/bin/failsafe/su", "/data/local/su", "/data/local/bin/su", "/data/local/xbin/su", "/su/bin/su" };
        private static readonly string[] superuserApps = { "/system/app/Superuser.apk", "/system/app/SuperSU.apk", "/system/app/SuperSU/SuperSU.apk", "/system/app/Superuser/Superuser.apk" };
        private const string buildProp = "/system/build.prop";

        /// <summary>Root check 1: a su binary on one of the usual system paths.</summary>
        public static bool a() { return suPaths.Any(File.Exists); }

        /// <summary>Root check 2: su in a folder of the PATH.</summary>
        public static bool b()
        {
            return (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator).Any(p => p.Length > 0 && File.Exists(Path.Combine(p, "su")));
        }

        /// <summary>Root check 3: the file of a superuser app.</summary>
        public static bool c() { return superuserApps.Any(File.Exists); }

        /// <summary>Root check 4: the build's tags (ro.build.tags) hold test-keys.</summary>
        public static bool d()
        {
            return File.Exists(buildProp) && File.ReadLines(buildProp).Any(l => l.StartsWith("ro.build.tags=") && l.Contains("test-keys"));
        }

        /// <summary>Any of the four checks.</summary>
        public static bool e() { return a() || b() || c() || d(); }
    }
}
