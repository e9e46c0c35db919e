/*
 * Finds the resource class by name once, builds a ResourceManager over it, and serves localized
 * strings in BaseReport.CurrentCultureInfo. GlobalizationManager shares the same manager. Both
 * lookups are cached in static fields for the life of the process.
 */
using System;
using System.Resources;

namespace OBRILIA.ReportHelper.Base
{
    /// <summary>
    /// کلاس کمکی برای دسترسی به ریسورس ها
    /// </summary>
    public static class ResourcesHelper
    {
        private static Type _resourceType;
        private static ResourceManager _resourceManager;

        /// <summary>
        /// تایپ ریسورس
        /// </summary>
        private static Type ResourceType
        {
            get
            {
                if (_resourceType != null)
                {
                    return _resourceType;
                }

                // The first lookup has no assembly name, so it only finds the type in the calling
                // assembly or the core library. A null result is not cached, so the next access
                // searches again.
                _resourceType = Type.GetType("OBRILIA.ReportHelper.MyResources");

                if (_resourceType != null)
                {
                    return _resourceType;
                }

                _resourceType = Type.GetType("OBRILIA.ReportHelper.MyResources, OBRILIA.ReportHelper");

                return _resourceType;
            }
        }


        public static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager != null)
                {
                    return _resourceManager;
                }

                // If neither lookup found the type, this constructor throws ArgumentNullException.
                _resourceManager = new ResourceManager(ResourceType);

                return _resourceManager;
            }
        }
        /// <summary>
        /// دریافت یک رسدورس خاص
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        public static string GetMessageFromResource(string resourceId)
        {
            string ret = ResourceManager.GetString(resourceId, BaseReport.CurrentCultureInfo);

            // A missing or empty entry returns the id itself, e.g. an unresolved "Emp_No" displays
            // as Emp_No.
            if (string.IsNullOrEmpty(ret))
            {
                return resourceId;
            }

            return ret;
        }

        
    }
}
