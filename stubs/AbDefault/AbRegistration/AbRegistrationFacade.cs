// Stand-in for the outside sign-in service AbRegistration (AbRegistration.AbRegistrationFacade): not rebuilt, no user is registered.
namespace AbRegistration
{
    public static class AbRegistrationFacade
    {
        /// <summary>The registered user's e-mail: there is no registered user, so it is empty.</summary>
        public static string GetUserEmail() => string.Empty;
    }
}
