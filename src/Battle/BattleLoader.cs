/*
 * Keeps one shared loader that remembers the battle being played. StartBattle shows the waiting
 * indicator while the Battle bundle loads. It then swaps any earlier battle scene for a new
 * instance of the bundle's main asset under the stretch anchor, and sends that instance
 * OnBattleStart with the battle.
 */
using Common;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// Loads the battle scene bundle and hands the scene the battle to play.
    /// </summary>
    public class BattleLoader
    {
        private const string SceneBundle = "Battle";

        public static readonly BattleLoader Instance = new BattleLoader();

        public DataObj.BattleResultObj CurrentBattle { get; private set; }

        public GameObject Scene { get; private set; }

        public void StartBattle(DataObj.BattleResultObj battle)
        {
            // CurrentBattle is set before the load starts, so it holds this battle even when the
            // bundle fails to load and no scene appears.
            CurrentBattle = battle;
            Waiting.Display(-1f);
            ResourceLoader.LoadSceneAsync(SceneBundle, bundle =>
            {
                Waiting.RemoveAll();
                if (bundle == null)
                    return;
                // Destroying the previous scene first keeps at most one battle scene under the
                // anchor.
                if (Scene != null)
                    Object.Destroy(Scene);
                Scene = (GameObject)Object.Instantiate(bundle.mainAsset);
                GlobalUtils.AddGameObjectChild(Scene, GlobalUtils.GetStretchGameObject(), true);
                Scene.SendMessage("OnBattleStart", battle, SendMessageOptions.DontRequireReceiver);
            });
        }
    }
}
