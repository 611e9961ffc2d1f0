namespace ConfigEditor
{
    /// <summary>
    /// Describes one database provider: its type, name, connection string and agency id.
    /// DatabaseGrid binds the first three by property name.
    /// </summary>
    public class ServerInformation
    {
        /// <summary>
        ///   Gets or sets the database type, for example ORACLEODP.
        /// </summary>
        public string DbType { get; set; }

        /// <summary>
        ///   Gets or sets the provider name.
        /// </summary>
        public string ProviderName { get; set; }

        /// <summary>
        ///   Gets or sets the connection string.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        ///   Gets or sets the agency id. Zero means none.
        /// </summary>
        public int AgencyID { get; set; }
    }
}
