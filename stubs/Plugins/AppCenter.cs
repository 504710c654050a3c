// Stand-in for Microsoft.AppCenter (Analytics, Crashes): records the services started and sends
// nothing.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static List<Type> Started { get; } = new List<Type>();

        public static void Start(string appSecret, params Type[] services) => Started.AddRange(services);
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes { }
}
