namespace RenvaZa
{
    /// <summary>
    ///     Social network associated with the social badge
    /// </summary>
    public enum SocialNetwork
    {
        /// <summary>
        ///     Unknown and not-handled social network, do not rely on default values
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The explicit values matter only if the numbers are stored or compared as integers.
        /// </summary>
        Facebook = 1,
        Twitter = 2,
        GooglePlus = 3,
        Tumblr = 4,
        Pinterest = 5
    }
}
