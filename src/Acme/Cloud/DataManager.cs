/*
 * Loads and saves the game data snapshot through a save-game service, a checker of which save
 * versions exist, and a key-value data service. Commit builds a snapshot, stores it under the
 * GameData key and saves. Load picks a source by fixed priority and falls back to a new snapshot.
 */
using Acme.Cloud.DataService;
using Zenject;

namespace Acme.Cloud
{
public class DataManager
        {
            private readonly SaveGameService saveGameService;
   
            private readonly ISaveGameTypeChecker saveGameTypeChecker;
   
            private readonly IDataService dataService;
   
            [Inject]
            public DataManager(SaveGameService saveGameService, ISaveGameTypeChecker saveGameTypeChecker, IDataService dataService)
            {
                this.saveGameService = saveGameService;
                this.saveGameTypeChecker = saveGameTypeChecker;
                this.dataService = dataService;
            }
   
            public void Commit()
            {
                var gameData = this.saveGameService.BuildSnapshot();
                this.dataService.SetObject("GameData", gameData);
                this.dataService.Save();
            }
   
            public GameData Download()
            {
                return null;
            }
   
            public GameData Recover()
            {
                return null;
            }
   
            public GameData Create()
            {
                return this.saveGameService.BuildSnapshot();
            }
   
            public GameData Load()
            {
                // The priority is cloud, then old version, then locally saved, then new. For
                // example, when both a cloud and a saved version exist, the cloud branch wins.
                if (saveGameTypeChecker.HasCloudVersion)
                {
                    return Download();
                }
                if (saveGameTypeChecker.HasOldVersion)
                {
                    return Recover();
                }
                if (saveGameTypeChecker.HasSavedVersion)
                {
                    return this.dataService.GetObject<GameData>("GameData");
                }
                // A new snapshot is not stored here; it reaches the data service only on the next
                // Commit.
                return Create();
            }
        }
}
