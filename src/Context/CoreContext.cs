using System;
using System.Collections;
using Game.Context.DataCommunication;
using Game.Context.Friend;
using Game.Extension.Utils;

namespace Game.Context
{
    /// <summary>
    /// The game's state shared across screens and levels.
    /// </summary>
    public class CoreContext : TSingleton<CoreContext>
    {
        public Recorder _Recorder = new Recorder();

        /// <summary>
        /// The level last entered, and that level when the unlocks were last shown.
        /// </summary>
        public uint _CurrentLevelID;
        public uint _PrevLevelID;

        /// <summary>
        /// Enters the level with the id; LevelManager creates the controller that runs it.
        /// </summary>
        public void EnterLevel(uint levelId)
        {
            _CurrentLevelID = levelId;
            LevelManager.CreateLevel(levelId);
        }

        /// <summary>
        /// Leaves the level, for the lobby ("LOBBY") or for the account sign-in ("LAUNCH", the screens hidden).
        /// </summary>
        public void ExitLevel(HashParameters parameters)
        {
            LevelManager.DestroyLevel();
            if (parameters.Get("state", "") == "LOBBY")
            {
                InterfaceManager.PopInterface<LobbyInterface>();
                return;
            }
            InterfaceManager.PopInterface<LobbyInterface>().Show(false);
            GlobalMonoSingleton<AppManager>._Get.Login();
        }

        /// <summary>
        /// Signs the platform account in to the game server, reads the player's first pages of data afresh and
        /// shows the lobby.
        /// </summary>
        public void SignIn(string platformAccount, string token)
        {
            GlobalMonoSingleton<AppManager>._Get.WriteLog("Sign in " + platformAccount);
            GlobalMonoSingleton<FriendManager>._Get.userData = new UserData();
            TSingleton<DataCommunicationManager>._Get.SendLogin(HashParameters.Build(
                "account", platformAccount,
                "token", token,
                "onSuccess", new Action<Hashtable>(message =>
                {
                    UserData user = GlobalMonoSingleton<FriendManager>._Get.userData;
                    Hashtable baseInfo = message.Get<Hashtable>("data");
                    user._MyHeros.ReadBaseInfo(baseInfo);
                    user._MyEquipments.ReadBaseInfo(baseInfo);
                    user._MyHeros.RequestHeroInfo(0, heroes => user._MyEquipments.RequestEquipmentInfo(equipments =>
                        user._MyFragments.RequestFragments(() => InterfaceManager.ToggleInterface<LobbyInterface>(true))));
                })));
        }

        public void SwitchAccount(string platformAccount, string token)
        {
            SignIn(platformAccount, token);
        }

        /// <summary>
        /// Whether the dungeon's level (id chapter * 1000 + dungeon) was reached since _PrevLevelID.
        /// </summary>
        public bool IsDungeonFirstUnlocked(int chapter, int dungeon)
        {
            uint levelID = (uint)(chapter * 1000 + dungeon);
            return _PrevLevelID < levelID && levelID <= _CurrentLevelID;
        }
    }
}
