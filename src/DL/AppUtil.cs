using System;
using UnityEngine;

namespace DL
{
    /// <summary>Facts about the app and the device it runs on.</summary>
    public static class AppUtil
    {
        public static string AppVersion => Application.version;

        /// <summary>A device with fewer than four processor cores counts as low-performance.</summary>
        public static bool IsLowPerformanceDevice()
        {
            return Environment.ProcessorCount < 4;
        }
    }
}
