/* Stand-in for the outside library AbCommons (its BaseSettings: settings kept as a JSON file). */
using System.IO;
using System.Text.Json;
using AbCommons.Interfaces;

namespace AbCommons.Models
{
    public class BaseSettings : ISettings
    {
        /*
         * Reads settings of type T from a JSON file
         */
        public static T Load<T>(string filePath) where T : BaseSettings
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(filePath));
        }

        /*
         * Writes the settings with all members of their runtime type
         */
        public void Save(string filePath)
        {
            File.WriteAllText(filePath, JsonSerializer.Serialize(this, GetType(), new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
