/* Stand-in for the outside library AbCommons (its Purpose: what a build of the program is for). */
namespace AbCommons.Models
{
    public enum Purpose
    {
        Setup
    }
}
