namespace RalnoVan.Cloud.Constants
{
    public static class GeneralConstants
    {
        /// <summary>
        /// The alias url ({0}) with the id of one alias ({1}) as its last path segment.
        /// </summary>
        public const string CloudServiceAliasResourceWithId = "{0}/{1}";
    }
}
