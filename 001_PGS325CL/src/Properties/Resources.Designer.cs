namespace PGS325CL.Properties
{
    /// <summary>
    /// Strongly typed access to the library's resources.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("PGS325CL.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The schema that MigrateDB runs on a new database file.
        /// </summary>
        internal static string schema_sql
        {
            get { return ResourceManager.GetString("schema_sql"); }
        }
    }
}
