namespace PGS325CL
{
    using System;

    public static class Common
    {
        /// <summary>
        /// A new short code without '_', since image names are split on it.
        /// </summary>
        public static string identifier()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
