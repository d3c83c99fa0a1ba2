namespace RalnoVan.LicenseModule.Helpers
{
    public static class LicenseKeyValidator
    {
        public static readonly char LicenseDelimeter = (char) ResourceArrays.GetInt(34);
        public static readonly int LicenseLength = ResourceArrays.GetInt(35);

        public static string Validate(string input)
        {
            input = input.Replace("www.", "");
            input = input.Replace(StringTableLoader.GetString(9760), StringTableLoader.GetString(9816));
            input = input.Replace(StringTableLoader.GetString(9819), StringTableLoader.GetString(9816));
            var result = string.Empty;
            for (var i = 0; i < input.Length; i++)
            {
                // For a 16-character input a delimiter is inserted before index 8 only, which
                // gives 8 + 1 + 8 = 17 characters.
                if ((i % 8 == 0) && (i != 0))
                {
                    result += LicenseDelimeter;
                }

                result += input.Substring(i, 1);
            }

            // A result longer than LicenseLength is cut to LicenseLength - 1 characters, not to
            // LicenseLength.
            if (result.Length > LicenseLength)
            {
                result = result.Substring(0, LicenseLength - 1);
            }

            return result;
        }
    }
}
