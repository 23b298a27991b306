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
        /// Enters the level with the id, the menu screens hidden; LevelManager creates the controller that runs it.
        /// </summary>
        public void EnterLevel(uint levelId)
        {
            InterfaceManager.PopInterface<LobbyInterface>().Show(false);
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
        /// Signs the platform account in to the game server and submits the role to the platform; reads every
        /// page of heroes, then of equipment, then the fragments, builds the teams and shows the lobby.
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
                    GlobalMonoSingleton<AppManager>._Get._PlatformSDK.SubmitRoleInfo(GlobalConfigs._LastServerID.ToString(),
                        baseInfo.Get<string>("ServerName"), baseInfo.Get<string>("RoleID"), baseInfo.Get<string>("RoleName"), baseInfo.Get<string>("RoleLevel"));
                    user._MyHeros.ReadBaseInfo(baseInfo);
                    user._MyEquipments.ReadBaseInfo(baseInfo);
                    user._BountyHunters.ReadBaseInfo(baseInfo);
                    user._ClientTime = baseInfo.Get<uint>("Time");
                    ReadPages(read => user._MyHeros.RequestHeroInfo(0, read), () => ReadPages(user._MyEquipments.RequestEquipmentInfo, () =>
                        user._MyFragments.RequestFragments(() =>
                        {
                            foreach (ArrayList slots in baseInfo.Get<ArrayList>("Teams"))
                            {
                                var team = user._MyTeams.CreateTeam();
                                for (int i = 0; i < slots.Count; i++)
                                {
                                    team[i] = slots.Get<uint>(i);
                                }
                            }
                            user._MyTeams.SetBattleTeam(baseInfo.Get<int>("BattleTeam"));
                            InterfaceManager.ToggleInterface<LobbyInterface>(true);
                        })));
                })));
        }

        /// <summary>
        /// Requests page after page until one brings nothing new, then calls onOver.
        /// </summary>
        static void ReadPages(Action<Action<int>> request, Action onOver)
        {
            request(count =>
            {
                if (count > 0)
                {
                    ReadPages(request, onOver);
                }
                else
                {
                    onOver();
                }
            });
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
