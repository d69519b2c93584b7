/* Stand-in for the outside library AbCommons (its ISettings: settings the application saves on exit). */
namespace AbCommons.Interfaces
{
    public interface ISettings
    {
        void Save(string filePath);
    }
}
