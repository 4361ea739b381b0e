/*
 * Keeps one GameOfflineData object persisted as indented JSON in the persistent data area: the
 * first Instance access loads it, and SaveOfflineData writes the current object back.
 */
using Newtonsoft.Json;

namespace Quaterex.ProjectM.Core
{
    public class GameOfflineDataManager
    {
        private static GameOfflineDataManager _instance;
        public static GameOfflineDataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameOfflineDataManager();
                    _instance.LoadOfflineData();
                }
                return _instance;
            }
        }

        public GameOfflineData GameOfflineData { get; set; }

        /// <summary>
        /// Instances made directly with this constructor skip LoadOfflineData, so their data stays
        /// null.
        /// </summary>
        public GameOfflineDataManager()
        {
        }

        private const string _offlineDataPath = "/Offline/OfflineData.json";

        public void SaveOfflineData()
        {
            var json = JsonConvert.SerializeObject(GameOfflineData, Formatting.Indented);
            ResourceManager.instance.SaveTextFileInPersistent(_offlineDataPath, json);
        }

        private void LoadOfflineData()
        {
            var json = ResourceManager.instance.LoadTextFileInPersistent(_offlineDataPath);
            if (json != null)
            {
                GameOfflineData = JsonConvert.DeserializeObject<GameOfflineData>(json);
            }

            // A missing file or JSON that deserializes to null both end with a fresh default
            // object, so data is never null after loading.
            if (GameOfflineData == null)
            {
                GameOfflineData = new GameOfflineData();
            }
        }
    }

    public class GameOfflineData
    {
        public GameOfflineData()
        {
        }

        /// <summary>
        /// Nullable, so no value set is saved as null in the JSON.
        /// </summary>
        public int? NeedUnlockEffectPveInstanceId { get; set; }
    }
}
