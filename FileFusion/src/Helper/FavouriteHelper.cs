/*
 * Saves and loads the favourite folders as a JSON list of path and tick pairs in favourites.json.
 * LoadFavourites rebuilds FusionFolder objects from that list, and UpdateFavourites overwrites the
 * whole file with the current list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using AbCommons.Helper;
using AbDefault;
using FileFusion.Model;

namespace FileFusion.Helper
{
    /// <summary>
    /// Keeps the favourite folders and their ticks as JSON in the program's data folder.
    /// </summary>
    public class FavouriteHelper
    {
        private readonly string path = Path.Combine(ApplicationPathHelper.GetApplicationDataPath(AbstractApplication.AppInformation), "favourites.json");

        public List<FusionFolder> LoadFavourites()
        {
            // Before anything has been saved there is no file, so an empty list is returned
            // instead of an error.
            if (!File.Exists(path)) return new List<FusionFolder>();
            return JsonSerializer.Deserialize<List<KeyValuePair<string, bool>>>(File.ReadAllText(path))
                .Select(f => new FusionFolder() { Info = new DirectoryInfo(f.Key), IsSelected = f.Value }).ToList();
        }

        public void UpdateFavourites(List<FusionFolder> folders)
        {
            File.WriteAllText(path, JsonSerializer.Serialize(folders.Select(f => new KeyValuePair<string, bool>(f.Info.FullName, f.IsSelected)).ToList()));
        }
    }
}
