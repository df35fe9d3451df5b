// Stand-in for the company SDK (com.zw.sdk): Passport (sign-in). Every login type signs in this
// device's guest, whose id is made once and kept under UnityEngine.EngineLoop.DataDir; each login
// gets a new session key. Answers reach the handlers the game added, on a later frame.
using System;
using System.Collections.Generic;

namespace com.zw.sdk
{
    public enum CPSLoginType
    {
        Guest = 0,
        CompleteGuest = 1,
        CompleteGuestPlus = 2,
    }

    public enum CPSPassportHandlerType
    {
        Login,
        Logout,
        BindComplete,
        UnbindComplete,
        SwitchAccount,
        ResetLogout,
    }

    public class CPSUser
    {
        public string UId { get; set; }
        public string SessionKey { get; set; }
    }

    public class CPSPassportResult
    {
        public int Code { get; set; }
        public string Message { get; set; } = string.Empty;
        public CPSUser User { get; set; }
    }

    public class CPSPlayer
    {
        public static CPSPlayer Instance { get; } = new CPSPlayer();

        public string PlayerId { get; set; }
        public string PlayerName { get; set; }
        public string ServerId { get; set; }
        public long CreateTime { get; set; }
        public string Level { get; set; }
        public string VipLevel { get; set; }
    }

    public static class CPSSDK_Passport
    {
        private static readonly List<Action<CPSPassportHandlerType, CPSPassportResult>> s_Handlers =
            new List<Action<CPSPassportHandlerType, CPSPassportResult>>();

        /// <summary>The signed-in user, or null.</summary>
        internal static CPSUser CurrentUser { get; private set; }

        /// <summary>The player last entered through EnterGame, or null.</summary>
        internal static CPSPlayer EnteredPlayer { get; private set; }

        public static void AddPassportHandler(CPSSDK sdk, Action<CPSPassportHandlerType, CPSPassportResult> handler)
        {
            if (handler != null)
            {
                s_Handlers.Add(handler);
            }
        }

        public static void Login(CPSSDK sdk, CPSLoginType loginType)
        {
            SdkRuntime.Log("Passport Login " + loginType);
            SdkRuntime.Post(() =>
            {
                var user = new CPSUser
                {
                    UId = SdkRuntime.StableId("guest_id"),
                    SessionKey = Guid.NewGuid().ToString("N"),
                };
                CurrentUser = user;
                Raise(CPSPassportHandlerType.Login, new CPSPassportResult { Code = 0, Message = "login", User = user });
            });
        }

        public static void Logout(CPSSDK sdk)
        {
            SdkRuntime.Log("Passport Logout");
            SdkRuntime.Post(() =>
            {
                CPSUser user = CurrentUser;
                CurrentUser = null;
                EnteredPlayer = null;
                Raise(CPSPassportHandlerType.Logout, new CPSPassportResult { Code = 0, Message = "logout", User = user });
            });
        }

        public static void EnterGame(CPSSDK sdk, CPSPlayer player)
        {
            EnteredPlayer = player;
            SdkRuntime.Log("Passport EnterGame player=" + player?.PlayerId + " name=" + player?.PlayerName
                + " server=" + player?.ServerId + " level=" + player?.Level);
        }

        internal static void Reset()
        {
            s_Handlers.Clear();
            CurrentUser = null;
            EnteredPlayer = null;
        }

        private static void Raise(CPSPassportHandlerType type, CPSPassportResult result)
        {
            foreach (var handler in s_Handlers.ToArray())
            {
                handler(type, result);
            }
        }
    }
}
