// Stand-in for the outside library Shredder: Shredder.Shredder.DeleteMethods.
namespace Shredder
{
    public static class Shredder
    {
        /// <summary>The ways of deleting a file, from 1, in the order WashAndGo's Settings lists them.</summary>
        public enum DeleteMethods
        {
            Fast = 1,
            Gost,
            Dod,
            DodEce,
            BruceSchneier,
            Vsitr,
            PeterGutmann,
            Normal
        }
    }
}
